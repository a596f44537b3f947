// The start: does the engine's part of building the Title and Game scenes as the editor laid them
// out, then plays them from commands typed one a line: tap X Y, key escape, run SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Print looks names up by Application.loadedLevel, so their order must match the order Open
/// registers the scenes in.
/// </summary>
public static class Scenes
{
	public static readonly string[] names = { "Title", "Game" };

	// Resets the engine, registers both scenes and opens one of them for a first frame.
	public static void Open (string level)
	{
		Host.Reset();
		Host.Register(names[0], Title);
		Host.Register(names[1], Game);
		Host.Load(level);
		Host.Frame();
	}

	/// <summary>
	/// The x and y are offsets from the parent's world position and the scale is local: the
	/// ArrowSpawner under the Follower at x 2.5 starts at x 15.5, y -2.5.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float w = 1, float h = 1, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.position = (parent ? parent.position : new Vector3()) + new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(w, h, 1);
		return go;
	}

	// Fills a script's art, sound and skin fields with blank placeholders named after the fields.
	static T Blanks<T> (T script) where T : Component
	{
		// GameObject and Component fields are skipped and left for the caller. Every other asset
		// field is overwritten, so set those only after this call.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.FieldType.IsSubclassOf(typeof(UnityEngine.Object)) && f.FieldType != typeof(GameObject) && !f.FieldType.IsSubclassOf(typeof(Component)))
			{
				UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
				blank.name = f.Name;
				f.SetValue(script, blank);
			}
		return script;
	}

	static GameObject Box (GameObject go, bool trigger)
	{
		go.AddComponent<Collider2D>().isTrigger = trigger;
		return go;
	}

	static GameObject Text (string name, Transform parent, string text, bool active = true)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<GUIText>().text = text;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The Renderer is needed because ShowDeadMessage sets sortingOrder on the Final labels through
	/// it.
	/// </summary>
	static TextMesh Label (string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Renderer>();
		return go.AddComponent<TextMesh>();
	}

	public static void Title ()
	{
		Make("Main Camera").AddComponent<Camera>();
		Initialization init = Blanks(Make("Initialization").AddComponent<Initialization>());
		init.credits = Text("credits", null, "Credits", false);
		init.gameObject.AddComponent<ConfirmDialogue>();
		Blanks(Make("Loading").AddComponent<LoadingScene>());
		Make("Music").AddComponent<DontDestroy>();
	}

	// A ground piece: the floor and a row of one kind of pickup or hazard, kept as an inactive prefab.
	static GameObject Piece (string tag, int count)
	{
		GameObject piece = Make(tag + " ground");
		Box(Make("floor", piece.transform, 0, 0, 20, 1), false);
		for (int i = 0; i < count; i++)
		{
			float size = count == 1 ? 1 : 0.6f;
			// Items sit 4 apart around the piece's centre: four give x -6, -2, 2, 6, and one gives
			// 0.
			GameObject item = Box(Make(tag, piece.transform, 4 * i - 2 * (count - 1), 1, size, size, tag), true);
			if (tag == "Coins")
				item.AddComponent<Float>();
			// GameManager's fruit pickup switches off the Renderer and turns on the
			// ParticleEmitter, so both must be present.
			if (tag == "Fruit")
			{
				item.AddComponent<Renderer>();
				item.AddComponent<ParticleEmitter>();
			}
		}
		piece.SetActive(false);
		return piece;
	}

	public static void Game ()
	{
		// GameManager's Awake reads black, tap, DieBox, the camera's PTShare and TestInterface,
		// and the Follower tag, so all of these must exist before it runs.
		GameObject player = Make("Player", null, 0, -2.8f, 1, 2, "Player");

		GameObject cam = Make("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraController>().cameraTarget = player;
		GameObject panel = Make("pause panel", cam.transform);
		// The buttons are 3 apart and 2.5 wide, which leaves 0.5 gaps between them.
		Box(Make("Continue", panel.transform, -4.5f, 1, 2.5f, 1.5f), false).AddComponent<Continue>();
		Box(Make("Restart", panel.transform, -1.5f, 1, 2.5f, 1.5f), false).AddComponent<Restart>();
		Box(Make("Main", panel.transform, 1.5f, 1, 2.5f, 1.5f), false).AddComponent<Main>();
		Box(Make("Exit", panel.transform, 4.5f, 1, 2.5f, 1.5f), false).AddComponent<Exit>();
		panel.SetActive(false);
		Blanks(cam.AddComponent<PauseMenu>()).pausePanel = panel;
		cam.AddComponent<CameraShake>();
		Blanks(cam.AddComponent<PTShare>());
		cam.AddComponent<TestInterface>();
		Make("background", cam.transform, 0, 0, 18, 10).AddComponent<FreezeMovement>().FreezeY = true;

		GameObject arrow = Box(Make("Arrow", null, 0, 0, 1, 0.3f, "Arrow"), true);
		// Gravity scale 0 keeps the arrow level under the push from Arrow.Shoot, which needs this
		// Rigidbody2D.
		arrow.AddComponent<Rigidbody2D>().gravityScale = 0;
		TextMesh sign = Label("sign", arrow.transform);
		sign.text = "!";
		arrow.AddComponent<Locator>().sign = sign.gameObject;
		arrow.SetActive(false);

		GameObject follower = Make("Follower", null, 2.5f, 0, 1, 1, "Follower");
		follower.AddComponent<FollowChar>().player = player.transform;
		Make("ArrowSpawner", follower.transform, 13, -2.5f).AddComponent<Arrow>().obj = new GameObject[] { arrow };
		Box(Make("Detector", follower.transform, 9.9f, 0, 0.5f, 20), true).AddComponent<Detector>();
		Box(Make("Destroyer", follower.transform, -15, 0, 1, 20), true).AddComponent<Destroyer>();

		GameObject first = Piece("Coins", 4);
		GeneratorScript generator = player.AddComponent<GeneratorScript>();
		generator.Ground = new GameObject[] { first, Piece("Fruit", 4), Piece("Obstacle", 1), Piece("Fire", 1) };
		// The starting copy spans x -10 to 10 at the same y of -4.3 that AddGround uses, so the
		// first added piece centres at x 20.
		generator.currGround = new List<GameObject> { UnityEngine.Object.Instantiate(first, new Vector3(0, -4.3f, 0), Quaternion.identity) };

		player.AddComponent<Rigidbody2D>().gravityScale = 2.1f;
		Box(player, false);
		player.AddComponent<Animator>();
		player.AddComponent<extra_PlatformerCharacter2D>();
		GameManager game = Blanks(player.AddComponent<GameManager>());
		game.boom = Make("boom");
		game.boom.SetActive(false);
		game.black = Make("black");
		game.tap = Text("tap", null, "TAP TO START");
		game.dispStats = Make("dispStats");
		game.Stats = new GUIText[4];
		string[] stats = { "distance", "coins", "health", "fruit" };
		for (int i = 0; i < 4; i++)
			game.Stats[i] = Text(stats[i], game.dispStats.transform, "").GetComponent<GUIText>();
		game.DieBox = Make("DieBox");
		Blanks(game.DieBox.AddComponent<Die>());
		// Final runs distance, fruit, coins, unlike Stats, to match the indexes ShowDeadMessage
		// writes to.
		game.Final = new TextMesh[] { Label("final distance", game.DieBox.transform), Label("final fruit", game.DieBox.transform), Label("final coins", game.DieBox.transform) };
		game.reviveme = Text("reviveme", null, "SAVE ME?", false);
		game.txtcoins = Text("txtcoins", null, "", false).GetComponent<GUIText>();
		game.timeOutBar = Make("timeOutBar");
		game.timeOutBar.AddComponent<GUITexture>().pixelInset = new Rect(540, 200, 200, 20);
		game.timeOutBar.AddComponent<TimeOutBar>();
		game.timeOutBar.SetActive(false);
	}
}

public static class Program
{
	public static void Main ()
	{
		// Invariant culture makes float.Parse take "." decimals and makes the output print "."
		// whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Open("Title");
		Print("loaded Title");
		string line;
		while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int loads = Host.loads;
			if (w.Length == 3 && w[0] == "tap")
			{
				// A malformed number throws and nothing catches it, so the program ends.
				Host.Tap(float.Parse(w[1]), float.Parse(w[2]));
				Host.Frame();
			}
			else if (w.Length == 2 && w[0] == "key" && w[1] == "escape")
			{
				Host.Key(KeyCode.Escape);
				Host.Frame();
			}
			else if (w.Length == 2 && w[0] == "run")
				Host.Run(float.Parse(w[1]));
			else
			{
				Console.WriteLine("commands: tap X Y | key escape | run SECONDS");
				continue;
			}
			Print(Host.loads > loads ? "loaded " + Scenes.names[Application.loadedLevel] : "");
		}
	}

	// The texts of the active GUIText and TextMesh objects that show something, by object name.
	public static Dictionary<string, string> Texts ()
	{
		Dictionary<string, string> texts = new Dictionary<string, string>();
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>())
			if (t.enabled && t.text.Trim() != "")
				texts[t.gameObject.name] = t.text.Trim();
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (t.text != "")
				texts[t.gameObject.name] = t.text;
		return texts;
	}

	// The active touch buttons, by name, with the screen point at their centre.
	public static Dictionary<string, Vector3> TouchButtons ()
	{
		Dictionary<string, Vector3> found = new Dictionary<string, Vector3>();
		foreach (Collider2D c in UnityEngine.Object.FindObjectsOfType<Collider2D>())
			if (c.GetComponent<Continue>() || c.GetComponent<Restart>() || c.GetComponent<global::Main>() || c.GetComponent<Exit>())
				found[c.gameObject.name] = Camera.main.WorldToScreenPoint(c.transform.position);
		return found;
	}

	static void Print (string happened)
	{
		List<string> texts = new List<string>();
		foreach (KeyValuePair<string, string> t in Texts())
			texts.Add(t.Key + ": " + t.Value);
		List<string> buttons = new List<string>();
		foreach (KeyValuePair<string, Rect> b in Host.buttons)
			buttons.Add(b.Key + " " + b.Value);
		foreach (KeyValuePair<string, Vector3> b in TouchButtons())
			buttons.Add(b.Key + " (tap " + Math.Round(b.Value.x) + " " + Math.Round(b.Value.y) + ")");
		if (PauseMenu.myInstance && PauseMenu.myInstance.pausePanel.activeSelf)
			happened += " paused";
		if (Host.QuitCalled)
			happened += " quit";
		Console.WriteLine("level " + Scenes.names[Application.loadedLevel] + ", time scale " + Math.Round(Time.timeScale, 3) + (happened.Trim() != "" ? ", " + happened.Trim() : ""));
		Console.WriteLine("  texts: " + string.Join(" | ", texts));
		Console.WriteLine("  buttons: " + string.Join(" | ", buttons));
	}
}
