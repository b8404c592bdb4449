// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that the game's
// scripts call, and the engine's own small part (Engine): the loaded scene's objects, a frame step
// that sends Awake, Start and Update and resumes coroutines, and the scene-loader hook that the host
// registers. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		// Builds scene n into objects; registered by the host.
		public static Action<int> loader;
		public const float step = 0.02f;
		public static float now;
		static int frame;
		static List<Routine> routines = new List<Routine>();

		class Routine {
			public IEnumerator body;
			public int frame;
			public float at;
		}

		public static void Load(int n) {
			objects.Clear();
			routines.Clear();
			Application.loadedLevel = n;
			loader?.Invoke(n);
		}

		// One frame: Start where due, Update on each enabled behaviour of an active object (also while
		// timeScale is 0), then the coroutines; the host's input lasts this frame only.
		public static void Frame() {
			frame++;
			now += Time.deltaTime;
			var all = objects.SelectMany(g => g.parts.OfType<MonoBehaviour>()).ToArray();
			foreach (var b in all) {
				if (Live(b) && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (var b in all) {
				if (Live(b) && b.started) {
					Send(b, "Update");
				}
			}
			foreach (var r in routines.ToArray()) {
				if (r.frame < frame && now >= r.at && routines.Contains(r)) {
					Resume(r);
				}
			}
			Input.mouseButtonUp = false;
			Input.keyDown = KeyCode.None;
		}

		static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeSelf && objects.Contains(b.gameObject);

		internal static void Send(MonoBehaviour b, string message) {
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}

		internal static void StartRoutine(IEnumerator body) {
			var r = new Routine { body = body };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.at = now + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	public class Object {
		public string name;

		/// <summary>
		/// Removes the object from the scene at once and leaves a component passed here in place;
		/// Unity delays destruction until after the current Update loop and does remove a
		/// component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> parts = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag; Unity also sends OnEnable or OnDisable and, on first activation,
		/// Awake.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			parts.Add(c);
			if (c is MonoBehaviour b) {
				// Awake is sent here even when the object is inactive, where Unity waits until the
				// object is activated.
				Engine.Send(b, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Coroutines here belong to no behaviour and go on after their object is deactivated or
		/// destroyed, until the next scene load; Unity stops them with their object.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(routine);
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(new Vector3());
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b + a * -1) * Math.Clamp(t, 0, 1);
	}

	public struct Quaternion {
		System.Numerics.Quaternion q;

		// Unity's order: about z, then x, then y, in degrees.
		public static Quaternion Euler(Vector3 e) {
			const float rad = MathF.PI / 180;
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y * rad, e.x * rad, e.z * rad) };
		}

		public static Vector3 operator *(Quaternion r, Vector3 v) {
			var n = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), r.q);
			return new Vector3(n.X, n.Y, n.Z);
		}
	}

	public struct Color {
		public static Color green;
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

		// Each enabled collider on an active object is a box of its transform's scale around its
		// position; the nearest within the distance wins, and one holding the ray's start is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			foreach (var c in Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.parts.OfType<Collider>()).Where(c => c.enabled)) {
				Vector3 p = c.transform.position, half = c.transform.localScale * 0.5f;
				float near = float.NegativeInfinity, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float a = (p[i] - half[i] - origin[i]) / direction[i], b = (p[i] + half[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near > 0 && near <= far) {
					maxDistance = near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }

	public class CapsuleCollider : Collider { }

	public class Canvas : Behaviour { }

	public class AudioSource : Behaviour {
		public void Play() => Console.WriteLine("AudioSource.Play " + gameObject.name);
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.objects.Where(g => g.activeSelf && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// Orthographic, one unit a pixel, looking along z.
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x - Screen.width / 2, p.y - Screen.height / 2, p.z);

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		// Set by the host for one frame.
		public static Vector3 mousePosition;
		public static bool mouseButtonUp;
		public static KeyCode keyDown;

		public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;

		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Held in memory for this process only; Unity saves PlayerPrefs to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => ints.GetValueOrDefault(key, defaultValue);

		public static void SetInt(string key, int value) => ints[key] = value;

		public static void DeleteAll() => ints.Clear();
	}

	public enum RuntimePlatform { Android, LinuxPlayer }

	public static class Application {
		/// <summary>
		/// Settable here; in Unity it is read-only and reports the running platform.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int loadedLevel;

		public static void LoadLevel(int index) => Engine.Load(index);

		public static void Quit() => Console.WriteLine("Application.Quit");

		public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 s per frame scaled by timeScale, where Unity's follows the real frame time.
		/// </summary>
		public static float deltaTime => Engine.step * timeScale;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);

		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}
}
