// A plain stand-in for the Unity engine, not Unity: just the members that the game's scripts,
// the example and the tests call, and a small frame loop that a host drives (Application.Frame).
// No renderer, no physics beyond box overlaps for OnTriggerEnter, no sound: draws and sounds are recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { A, D, J, L, R, Return, KeypadEnter, Escape, UpArrow, DownArrow }
	public enum Space { World }
	public enum ScaleMode { ScaleToFit }
	public enum ForceMode { Impulse }

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		internal static Quaternion Turn (float degrees, float x, float y, float z)
		{
			float s = (float)Math.Sin (degrees * Math.PI / 360);
			return new Quaternion (x * s, y * s, z * s, (float)Math.Cos (degrees * Math.PI / 360));
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs (f); }
	}

	public static class Random
	{
		public static System.Random generator = new System.Random ();
		public static int Range (int min, int max) { return generator.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
				while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
	}

	/// <summary>
	/// A field the host sets; Unity's deltaTime is read-only and measured each frame.
	/// </summary>
	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static void SetResolution (int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		public static List<string> lines = new List<string> ();
		public static void Log (object message) { lines.Add (message.ToString ()); }
		public static void LogError (object message) { lines.Add (message.ToString ()); }
	}

	// Keys and virtual buttons are held by name; a name is down on the first frame it is held.
	public static class Input
	{
		public static HashSet<string> held = new HashSet<string> (), last = new HashSet<string> ();
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static string[] joystickNames = new string[0];
		public static string[] GetJoystickNames () { return joystickNames; }
		public static bool GetKey (KeyCode key) { return held.Contains (key.ToString ()); }
		public static bool GetKeyDown (KeyCode key) { return GetButtonDown (key.ToString ()); }
		/// <summary>
		/// Names never held or set just give false or 0 here, whereas Unity throws an
		/// ArgumentException for a button or axis missing from its input settings.
		/// </summary>
		public static bool GetButtonDown (string buttonName) { return held.Contains (buttonName) && !last.Contains (buttonName); }
		public static float GetAxis (string axisName) { float value; axes.TryGetValue (axisName, out value); return value; }
	}

	public static class GUI
	{
		public static List<string> drawn = new List<string> ();
		public static void Box (Rect position, Texture image) { drawn.Add (image.name); }
		public static void Label (Rect position, Texture image) { drawn.Add (image.name); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { drawn.Add (image.name); }
	}

	public static class Application
	{
		public static string[] levels = new string[0];
		public static Action<string> build;
		public static List<GameObject> objects = new List<GameObject> ();
		public static int loadedLevel;
		public static bool hasQuit;
		static string pending;
		static List<GameObject> destroyed = new List<GameObject> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		/// <summary>
		/// A name not in levels makes the next Frame throw here, as IndexOf gives -1, while Unity
		/// logs an error and stays on the current level.
		/// </summary>
		public static void LoadLevel (string name) { pending = name; }
		public static void LoadLevel (int index) { pending = levels [index]; }
		public static void Quit () { hasQuit = true; }
		internal static void Destroy (GameObject obj) { destroyed.Add (obj); }

		public static void Frame ()
		{
			if (pending != null) {
				objects.Clear ();
				contacts.Clear ();
				loadedLevel = Array.IndexOf (levels, pending);
				pending = null;
				build (levels [loadedLevel]);
			}
			foreach (var b in Behaviours ().Where (b => !b.started)) {
				b.started = true;
				b.Send ("Start");
			}
			foreach (var b in Behaviours ().Where (b => b.started))
				b.Send ("Update");
			Touch ();
			GUI.drawn.Clear ();
			foreach (var b in Behaviours ())
				b.Send ("OnGUI");
			objects.RemoveAll (destroyed.Contains);
			destroyed.Clear ();
			Input.last = new HashSet<string> (Input.held);
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		// OnTriggerEnter once per contact: a collider on an object with a Rigidbody starts to overlap another.
		static void Touch ()
		{
			var colliders = objects.SelectMany (o => o.components.OfType<Collider> ()).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			// Unlike Unity, no collider needs isTrigger here, and the boxes ignore rotation.
			foreach (var a in colliders.Where (c => c.rigidbody != null))
				foreach (var b in colliders.Where (c => c != a && a.Overlaps (c) && !now.Contains ((c, a))))
					now.Add ((a, b));
			foreach (var (a, b) in now.Where (p => !contacts.Contains (p))) {
				a.gameObject.Send ("OnTriggerEnter", b);
				b.gameObject.Send ("OnTriggerEnter", a);
			}
			contacts = now;
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Takes only a GameObject: a component fails the cast here, whereas Unity destroys that
		/// component alone.
		/// </summary>
		public static void Destroy (Object obj) { Application.Destroy ((GameObject)obj); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			// The copy keeps the source's name and gets no children, whereas Unity adds a (Clone)
			// suffix and copies the whole hierarchy.
			var copy = new GameObject (source.name) { tag = source.tag };
			copy.components = source.components.Select (c => c.CopyTo (copy)).ToList ();
			copy.transform = copy.GetComponent<Transform> ();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component> ();
		public Transform transform;
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Application.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }

		public static GameObject Find (string name) { return Application.objects.Find (o => o.name == name); }

		internal void Send (string message, params object[] args)
		{
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				b.Send (message, args);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody> (); } }

		public Component GetComponent (string type) { return gameObject.components.Find (c => c.GetType ().Name == type); }

		public T GetComponentInChildren<T> () where T : Component
		{
			return gameObject.GetComponent<T> () ?? Application.objects.Where (o => o.transform.parent == transform)
				.Select (o => o.transform.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		internal Component CopyTo (GameObject copy)
		{
			var c = (Component)MemberwiseClone ();
			c.gameObject = copy;
			return c;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field: moving a parent leaves its children where they are, while in Unity
		/// children move with it.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Transform FindChild (string name)
		{
			var child = Application.objects.Find (o => o.transform.parent == this && o.name == name);
			return child == null ? null : child.transform;
		}

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			rotation = Quaternion.Turn (eulers.y, 0, 1, 0) * Quaternion.Turn (eulers.x, 1, 0, 0) * Quaternion.Turn (eulers.z, 0, 0, 1) * rotation;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal void Send (string message, params object[] args)
		{
			var method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (this, args);
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// The first object with a Camera, tagged or not; Unity takes the one tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Application.objects.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); } }
	}

	public class AudioSource : Component
	{
		public static List<string> played = new List<string> ();
		public void Play () { played.Add (gameObject.name); }
	}

	public class ParticleSystem : Component
	{
		public float startSpeed, startLifetime;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
		public Vector3 velocity;
		/// <summary>
		/// Adds force to velocity whatever the position, mode, mass or isKinematic, and velocity
		/// never moves the body; in Unity a kinematic body ignores forces.
		/// </summary>
		public void AddForceAtPosition (Vector3 force, Vector3 position, ForceMode mode) { velocity = velocity + force; }
	}

	public class Collider : Component
	{
		public Vector3 size = new Vector3 (1, 1, 1);

		internal bool Overlaps (Collider other)
		{
			Vector3 d = transform.position - other.transform.position, a = Extent (), b = other.Extent ();
			return Math.Abs (d.x) * 2 < a.x + b.x && Math.Abs (d.y) * 2 < a.y + b.y && Math.Abs (d.z) * 2 < a.z + b.z;
		}

		Vector3 Extent () { return new Vector3 (size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z); }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public void SetTextureOffset (string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}
}
