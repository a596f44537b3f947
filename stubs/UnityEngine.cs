// Stand-in for the Unity engine's scripting API (UnityEngine): objects, components and the plain
// values and services that the scripts call. Unity itself cannot be had here; the frame loop,
// physics and level loading that drive these objects are in UnityHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return a ? (object)a == b : !b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)(Object)Host.Copy(original as GameObject);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			(copy as GameObject).transform.position = position;
			return copy;
		}

		public static void Destroy (Object obj, float t = 0)
		{
			Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.keep = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Host.objects)
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Host.Toggle(this, value);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T> ()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			return (T)Add(new T());
		}

		internal Component Add (Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Host.pending.Add(b);
			return c;
		}

		public static GameObject FindGameObjectWithTag (string t)
		{
			GameObject[] all = FindGameObjectsWithTag(t);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string t)
		{
			return Host.objects.FindAll(go => go.tag == t && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T> ()
		{
			return gameObject.GetComponents<T>();
		}

		public bool CompareTag (string t)
		{
			return gameObject.tag == t;
		}

		internal Component Clone ()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal Vector3 local;
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return up ? up.position + local : local; }
			set { local = up ? value - up.position : value; }
		}

		// Keeps the world position, as the engine does.
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				if (up)
					up.children.Remove(this);
				up = value;
				if (up)
					up.children.Add(this);
				position = p;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children[index];
		}

		public Transform FindChild (string n)
		{
			return children.Find(c => c.gameObject.name == n);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on != value && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
				{
					on = value;
					Host.Call(b, value ? "OnEnable" : "OnDisable");
				}
				on = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine)
		{
			Host.Step(new Host.Routine { owner = this, it = routine });
		}

		public void StartCoroutine (string methodName)
		{
			StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
		}

		public void Invoke (string methodName, float time)
		{
			Host.routines.Add(new Host.Routine { owner = this, invoke = methodName, wake = Time.time + time, frame = Host.frame });
		}

		public void CancelInvoke ()
		{
			Host.routines.RemoveAll(r => r.owner == this && r.invoke != null);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;

		public void AddForce (Vector2 force)
		{
			velocity = velocity + force * 0.02f;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get { return Array.Find(FindObjectsOfType<Camera>(), c => c.enabled); }
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z);
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool (string n, bool value)
		{
			bools[n] = value;
		}

		public bool GetBool (string n)
		{
			return bools.TryGetValue(n, out bool value) && value;
		}
	}

	public class Renderer : Behaviour
	{
		public int sortingOrder;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class GUISkin : Object
	{
	}

	public class Font : Object
	{
	}

	public class GUIStyle
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 p)
		{
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + width + "x" + height + ")";
		}
	}

	public struct Color
	{
		public static Color clear { get { return new Color(); } }
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Clamp (float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Max (float a, float b) { return Math.Max(a, b); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
	}

	// Seeded, so that runs repeat.
	public static class Random
	{
		internal static System.Random rng = new System.Random(1);

		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range (int min, int max) { return rng.Next(min, max); }
		public static float Range (float min, float max) { return min + (max - min) * value; }
	}

	public static class Time
	{
		public static float time, deltaTime, smoothDeltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	// What the start or a test fed for the current frame.
	public static class Input
	{
		internal static Touch? tap;
		internal static KeyCode key;

		public static int touchCount { get { return tap.HasValue ? 1 : 0; } }
		public static Touch GetTouch (int index) { return tap.Value; }
		public static bool GetKeyUp (KeyCode k) { return key == k; }
		public static bool GetMouseButtonDown (int button) { return tap.HasValue; }
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color backgroundColor;

		// GUI rects run down from the top of the screen, touches up from the bottom.
		public static bool Button (Rect position, Texture image)
		{
			Host.buttons.Add(new KeyValuePair<string, Rect>(image ? image.name : "", position));
			return Input.tap.HasValue && position.Contains(new Vector2(Input.tap.Value.position.x, Screen.height - Input.tap.Value.position.y));
		}
	}

	public static class Application
	{
		public static bool runInBackground;
		public static int loadedLevel;

		public static bool isLoadingLevel { get { return Host.requested >= 0; } }

		public static void LoadLevel (string n)
		{
			LoadLevel(Host.levels.FindIndex(l => l.Key == n));
		}

		public static void LoadLevel (int index)
		{
			Host.requested = index;
		}

		public static void Quit ()
		{
			Host.quit = true;
		}
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt (string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static bool HasKey (string key) { return ints.ContainsKey(key); }
		public static void Save () { }
	}

	// No sound device here.
	public class AudioSource
	{
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// No phone here.
	public static class Handheld
	{
		public static void Vibrate () { }
	}
}
