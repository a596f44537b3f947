// One test a job of the game, through the scenes that the start builds, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using Facebook;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (Host, GameManager.myInstance, PlayerPrefs, Time.timeScale and
/// AudioListener.volume), so each test opens its own scene first and the assembly runs them one at
/// a time.
/// </summary>
public class GameTests
{
	static void Tap (float x, float y)
	{
		Host.Tap(x, y);
		// One frame runs after each tap, so an assert that comes straight after Tap already sees
		// the tap's effect.
		Host.Frame();
	}

	static bool Drawn (string button)
	{
		return Host.buttons.Any(b => b.Key == button);
	}

	static GameManager StartGame ()
	{
		// The game scene opens frozen until the first tap; this tap starts the run, so callers get
		// a moving player.
		Scenes.Open("Game");
		Tap(640, 360);
		return GameManager.myInstance;
	}

	// A pickup or hazard where the player stands.
	static GameObject Put (string tag)
	{
		// The object's name and tag are both the given string; the tag is what the game tests when
		// the player touches it.
		GameObject go = new GameObject(tag) { tag = tag };
		go.transform.position = GameManager.myInstance.transform.position;
		// The collider is a trigger, so the player passes into the pickup or hazard instead of
		// being stopped by it.
		go.AddComponent<Collider2D>().isTrigger = true;
		// Only fruit gets a Renderer and a ParticleEmitter, because the fruit test checks that
		// pickup hides the renderer and turns on emission.
		if (tag == "Fruit")
		{
			go.AddComponent<Renderer>();
			go.AddComponent<ParticleEmitter>();
		}
		return go;
	}

	static void Kill (GameManager game)
	{
		// This loop runs frames until the game reports death, with no frame limit of its own.
		for (int i = 0; !game.dead; i++)
		{
			// An obstacle appears on frame 0 and then on every 45th frame, so each hit falls after
			// the previous hit's damage window.
			if (i % 45 == 0)
				Put("Obstacle");
			Host.Frame();
		}
	}

	[Fact]
	public void TitlePlayShowsLoadingAndLoadsGameAndCreditsOpenAndClose ()
	{
		Scenes.Open("Title");
		Assert.True(Drawn("play") && Drawn("credittex"));
		Tap(1200, 50);
		// Tapping at (1200, 50) opens the credits text, and tapping at (1230, 680) closes it
		// again.
		Assert.Equal("Credits", Program.Texts()["credits"]);
		Tap(1230, 680);
		Assert.False(Program.Texts().ContainsKey("credits"));
		Tap(620, 80);
		Assert.Equal(1, Application.loadedLevel);
		GUITexture overlay = Object.FindObjectsOfType<LoadingScene>()[0].GetComponent<GUITexture>();
		// The loading overlay is on in the frame the level loads and off one frame later.
		Assert.True(overlay.enabled);
		Host.Frame();
		Assert.False(overlay.enabled);
	}

	[Fact]
	public void SoundChoiceIsRememberedForTheNextTitleVisit ()
	{
		Scenes.Open("Title");
		Tap(40, 40);
		Assert.Equal(0, AudioListener.volume);
		Tap(620, 80);
		// The sound choice is written to "audio" when play is tapped, so the Title reload reads it
		// and draws audioOff.
		Assert.Equal(0, PlayerPrefs.GetInt("audio"));
		Host.Load("Title");
		Host.Frame();
		Assert.True(Drawn("audioOff"));
		Tap(40, 40);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void TitleServicesBannerFacebookAndEscapeQuits ()
	{
		// The flag is reset first, so the assert below shows that opening Title is what starts
		// Facebook.
		FB.IsInitialized = false;
		Scenes.Open("Title");
		Assert.True(FB.IsInitialized);
		BannerView banner = BannerView.last;
		Assert.True(banner.requested && banner.shown);
		Tap(620, 80);
		Assert.False(banner.shown);

		Scenes.Open("Title");
		Host.Key(KeyCode.Escape);
		Host.Frame();
		// Escape destroys the banner at once, but quitting waits: it has not happened after 0.06 s
		// and has after 0.12 s.
		Assert.True(BannerView.last.destroyed);
		Host.Run(0.06f);
		Assert.False(Host.QuitCalled);
		Host.Run(0.06f);
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void GameOpensFrozenUntilTheFirstTap ()
	{
		Scenes.Open("Game");
		Host.Run(0.5f);
		Assert.Equal(0, Time.timeScale);
		// With timeScale 0, the player is still at x 0 after half a second.
		Assert.Equal(0, GameManager.myInstance.transform.position.x);
		Assert.Equal("TAP TO START", Program.Texts()["tap"]);
		Tap(640, 360);
		Assert.Equal(1.08f, Time.timeScale);
		Assert.False(Program.Texts().ContainsKey("tap"));
	}

	[Fact]
	public void PlayerRunsAndJumpsOnEndlessGroundFollowedByCameraAndRig ()
	{
		Scenes.Open("Game");
		Host.Run(1);
		// The camera reaches x 3.5 while the game is still frozen.
		Assert.Equal(3.5f, Camera.main.transform.position.x, 2);
		Tap(640, 360);
		Host.Run(1.5f);
		Transform player = GameManager.myInstance.transform;
		Assert.True(player.position.x > 12);
		Assert.Equal(GameManager.score + " m", Program.Texts()["distance"]);
		Assert.Equal(GameManager.myInstance.coincount.ToString(), Program.Texts()["coins"]);
		Assert.True(player.GetComponent<GeneratorScript>().currGround.Count > 1);
		// The follower stays 2.5 units ahead of the player, and the camera leads by 2 to 3.5
		// units.
		Assert.Equal(player.position.x + 2.5f, GameObject.FindGameObjectWithTag("Follower").transform.position.x, 1);
		Assert.InRange(Camera.main.transform.position.x - player.position.x, 2, 3.5f);
		float y = player.position.y;
		Tap(640, 360);
		Host.Run(0.2f);
		// A tap during the run is a jump that lifts the player more than one unit within 0.2 s.
		Assert.True(player.position.y > y + 1);
	}

	[Fact]
	public void CoinsAndFruitCountAndFiveFruitGiveHealth ()
	{
		GameManager game = StartGame();
		Float bob = Object.FindObjectsOfType<Float>()[0];
		Assert.NotEqual(bob.originalPosition, bob.transform.position.y);
		// The floating item bobs within 0.1 of its start height but has left that height.
		Assert.InRange(bob.transform.position.y - bob.originalPosition, -0.1f, 0.1f);
		int coins = game.coincount;
		GameObject coin = Put("Coins");
		Host.Run(0.06f);
		Assert.Equal(coins + 1, game.coincount);
		Assert.False(coin.activeSelf);
		GameObject fruit = Put("Fruit");
		Host.Run(0.06f);
		Assert.Equal("1", Program.Texts()["fruit"]);
		Assert.True(fruit.GetComponent<ParticleEmitter>().emit && !fruit.GetComponent<Renderer>().enabled);
		Host.Run(5);
		// A destroyed Unity object converts to false, so this shows the fruit is gone within 5 s.
		Assert.False(fruit);

		game = StartGame();
		for (int i = 0; i < 5; i++)
			Put("Fruit");
		Host.Run(0.1f);
		// Five fruit are traded for one health point and the fruit count goes back to 0; the run's
		// total of 5 fruit still shows on the death box.
		Assert.Equal("4", Program.Texts()["health"]);
		Assert.Equal("0", Program.Texts()["fruit"]);
		Put("Fire");
		Host.Run(1);
		Assert.Equal("5", Program.Texts()["final fruit"]);
	}

	[Fact]
	public void ObstacleCostsHealthOnceAWindowWithShakeAndFireKillsWithoutHop ()
	{
		GameManager game = StartGame();
		Host.Run(0.5f);
		float y = Camera.main.transform.position.y;
		bool shook = false;
		Put("Obstacle");
		for (int i = 0; i < 10; i++)
		{
			Host.Frame();
			// A frame counts as a shake when the camera's y rises above the previous frame's y.
			shook |= Camera.main.transform.position.y > y;
			y = Camera.main.transform.position.y;
		}
		Assert.True(shook);
		Assert.True(game.boom.activeSelf);
		Put("Obstacle");
		Host.Run(0.1f);
		// The second obstacle, about 10 frames after the first, costs nothing: health is 2 after
		// both. One second later the third costs one more point.
		Assert.Equal("2", Program.Texts()["health"]);
		Host.Run(1);
		Put("Obstacle");
		Host.Run(0.1f);
		Assert.Equal("1", Program.Texts()["health"]);

		game = StartGame();
		float ground = game.transform.position.y;
		Put("Fire");
		Host.Run(1);
		Assert.True(game.dead);
		// Death by fire keeps the player at ground height, unlike the hop after obstacle deaths.
		Assert.Equal(ground, game.transform.position.y, 2);
	}

	[Fact]
	public void ArrowsAreShotWarnedDetectedAndDestroyed ()
	{
		GameManager game = StartGame();
		game.GetComponent<extra_PlatformerCharacter2D>().hurt = true;
		GameObject arrow = GameObject.FindGameObjectWithTag("Arrow");
		Locator locator = arrow.GetComponent<Locator>();
		Assert.True(locator.sign.activeSelf);
		Host.Run(0.5f);
		Assert.True(locator.isVisible);
		// The warning sign is shown until the arrow becomes visible.
		Assert.False(locator.sign.activeSelf);
		HashSet<GameObject> shot = new HashSet<GameObject>();
		// Over 450 frames the first arrow is destroyed, and more than one distinct arrow object
		// appears.
		for (int i = 0; i < 450; i++)
		{
			Host.Frame();
			shot.UnionWith(GameObject.FindGameObjectsWithTag("Arrow"));
		}
		Assert.False(arrow);
		Assert.True(shot.Count > 1);
	}

	[Fact]
	public void SpeedRisesOnceRunningAndStopsAtOnePointSix ()
	{
		StartGame();
		Host.Run(0.04f);
		Assert.True(Time.timeScale > 1.08f);
		Time.timeScale = 1.598f;
		Host.Run(0.1f);
		Assert.Equal(1.6f, Time.timeScale);
	}

	[Fact]
	public void DeathHopsShowsTheDeathBoxAndShareAndEscapeSavesToTitle ()
	{
		GameManager game = StartGame();
		Host.Run(0.5f);
		Kill(game);
		float y = game.transform.position.y, top = y;
		for (int i = 0; i < 25; i++)
		{
			Host.Frame();
			top = Mathf.Max(top, game.transform.position.y);
		}
		// Within 25 frames of dying, the player rises more than one unit.
		Assert.True(top > y + 1);
		Assert.Equal(GameManager.score + " m", Program.Texts()["final distance"]);
		Assert.Equal(game.coincount.ToString(), Program.Texts()["final coins"]);
		Assert.False(Program.Texts().ContainsKey("distance"));
		// Arrows and the running distance text are cleared on death.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Arrow"));
		Assert.True(Drawn("share") && Drawn("restart") && Drawn("main"));
		Tap(1170, 50);
		// The share button posts the score and coin count.
		Assert.Contains(GameManager.score + " m and collected " + game.coincount + " coins", FB.lastPost);
		int coins = game.coincount;
		Host.Key(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0, Application.loadedLevel);
		// Leaving with Escape after death saves both coins and score.
		Assert.Equal(coins, PlayerPrefs.GetInt("coins"));
		Assert.Equal(GameManager.score, PlayerPrefs.GetInt("score"));
	}

	[Fact]
	public void ReviveOfferDrainsIsWithdrawnAfterItsTimeAndDoublesItsPrice ()
	{
		GameManager game = StartGame();
		game.coincount = 500;
		Kill(game);
		Host.Run(1);
		// The first revive costs 100 coins, and the price doubles to 200 for the next death in the
		// same run.
		Assert.Equal("for    100", Program.Texts()["txtcoins"]);
		Assert.True(Drawn("saveMe"));
		// After one second the timeout bar has shrunk below 150 pixels; it is refilled above 150
		// when the next offer starts.
		Assert.True(game.timeOutBar.GetComponent<GUITexture>().pixelInset.width < 150);
		int coins = game.coincount;
		Tap(640, 360);
		Assert.False(game.dead);
		Assert.Equal(coins - 100, game.coincount);
		Host.Run(1);
		Kill(game);
		Host.Run(0.1f);
		Assert.Equal("for    200", Program.Texts()["txtcoins"]);
		Assert.True(game.timeOutBar.GetComponent<GUITexture>().pixelInset.width > 150);
		Host.Run(4.6f);
		Assert.Equal(game.coincount.ToString(), Program.Texts()["final coins"]);

		game = StartGame();
		game.coincount = 500;
		Kill(game);
		Host.Run(4.6f);
		// If nobody taps for 4.6 s, the offer is withdrawn and the final coin total is shown
		// unchanged.
		Assert.False(Program.Texts().ContainsKey("txtcoins"));
		Assert.Equal(game.coincount.ToString(), Program.Texts()["final coins"]);
	}

	[Fact]
	public void PauseAndMenuButtons ()
	{
		StartGame();
		Host.Run(0.1f);
		float speed = Time.timeScale;
		Tap(1230, 680);
		Assert.Equal(0, Time.timeScale);
		Vector3 button = Program.TouchButtons()["Continue"];
		Tap(button.x, button.y);
		// Continue restores the speed from before the pause and removes every menu button.
		Assert.Equal(speed, Time.timeScale);
		Assert.Empty(Program.TouchButtons());
		Tap(1230, 680);
		button = Program.TouchButtons()["Restart"];
		Tap(button.x, button.y);
		Assert.Equal(2, Host.loads);
		Tap(640, 360);
		Tap(1230, 680);
		button = Program.TouchButtons()["Main"];
		Tap(button.x, button.y);
		Assert.Equal(0, Application.loadedLevel);
		// Going to Main from the pause menu leaves timeScale above 1, not at the pause's 0.
		Assert.True(Time.timeScale > 1);

		GameManager game = StartGame();
		Tap(1230, 680);
		button = Program.TouchButtons()["Exit"];
		Tap(button.x, button.y);
		Assert.True(Host.QuitCalled);

		game = StartGame();
		Kill(game);
		Host.Run(1);
		// On the death box, (100, 50) restarts the game level and (300, 50) goes back to level 0.
		Tap(100, 50);
		Assert.Equal(2, Host.loads);
		Assert.Equal(1, Application.loadedLevel);
		Tap(640, 360);
		game = GameManager.myInstance;
		Kill(game);
		Host.Run(1);
		Tap(300, 50);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void FreezeMovementDontDestroyAndOneLoadingScene ()
	{
		Scenes.Open("Title");
		Tap(620, 80);
		Assert.Single(Object.FindObjectsOfType<DontDestroy>());
		Host.Load("Title");
		Host.Frame();
		Assert.Single(Object.FindObjectsOfType<LoadingScene>());

		StartGame();
		Host.Run(1);
		Assert.True(Camera.main.transform.position.y < -0.2f);
		// The camera sinks below -0.2, while the FreezeMovement object stays at y 0.
		Assert.Equal(0, Object.FindObjectsOfType<FreezeMovement>()[0].transform.position.y, 1);
	}
}
