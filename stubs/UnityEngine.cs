// Stand-in for the Unity engine, which is a host program and is not rebuilt here. It holds only the
// engine members that the scripts in src/ call, with the behaviour that they rely on: a scene of
// game objects and components, frames of Awake, Start, Update and LateUpdate, SendMessage, scene
// loads, time, keys, the cursor and PlayerPrefs. Nothing is drawn and no sound is played: audio,
// analytics and web calls only write a line to standard error, the engine's console. cEngine is
// the host's side, used by the example program and the tests to run frames and press keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class cEngine {
		// scene builders by scene name; the example program registers them
		public static Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();
		public static bool m_isQuit;
		public static List<GameObject> m_objects = new List<GameObject>();
		internal static List<GameObject> m_toDestroy = new List<GameObject>();
		internal static string m_levelToLoad;
		internal static KeyCode? m_key;
		static Dictionary<(Type, string), MethodInfo> m_methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Drops every object, kept ones too, and brings time, keys and the cursor back to their start.
		/// </summary>
		public static void reset() {
			foreach(GameObject go in m_objects.ToArray())
				destroy(go);
			m_toDestroy.Clear();
			m_levelToLoad = null;
			m_key = null;
			m_isQuit = false;
			Time.timeScale = 1;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Application.loadedLevelName = string.Empty;
		}

		public static void pressKey(KeyCode key) {
			m_key = key;
		}

		/// <summary>
		/// Runs one frame of the given length and returns true when it ended in a scene load.
		/// </summary>
		public static bool frame(float length) {
			Time.deltaTime = length * Time.timeScale;
			// Components made or activated during this frame start in the next one.
			List<Component> comps = m_objects.SelectMany(go => go.m_components).ToList();
			foreach(Component c in comps) {
				if(!c.m_isStarted && c.isLive()) {
					c.m_isStarted = true;
					cEngine.send(c, "Start", null);
				}
			}
			foreach(string method in new[] { "Update", "LateUpdate" }) {
				foreach(Component c in comps) {
					if(c.m_isStarted && c.isLive())
						cEngine.send(c, method, null);
				}
			}
			m_key = null;
			foreach(GameObject go in m_toDestroy.ToArray())
				destroy(go);
			m_toDestroy.Clear();
			if(m_levelToLoad == null)
				return false;
			string level = m_levelToLoad;
			m_levelToLoad = null;
			foreach(GameObject go in m_objects.ToArray()) {
				if(go.transform.parent == null && !go.m_isKept)
					destroy(go);
			}
			Application.loadedLevelName = level;
			m_scenes[level]();
			return true;
		}

		internal static void destroy(GameObject go) {
			go.m_isDestroyed = true;
			foreach(Component c in go.m_components)
				c.m_isDestroyed = true;
			foreach(Transform t in go.transform.m_children.ToArray())
				destroy(t.gameObject);
			go.transform.parent = null;
			m_objects.Remove(go);
		}

		/// <summary>
		/// Calls the method of that name, public or not, passing the value when it takes a parameter.
		/// </summary>
		internal static void send(object target, string method, object value) {
			Type type = target.GetType();
			if(!m_methods.TryGetValue((type, method), out MethodInfo m)) {
				for(Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				m_methods[(type, method)] = m;
			}
			if(m == null)
				return;
			try {
				m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			} catch(TargetInvocationException e) {
				// The engine logs a script's exception and goes on with the frame.
				Debug.Log(e.InnerException);
			}
		}
	}

	public class Object {
		internal bool m_isDestroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj) {
			return (object)obj != null && !obj.m_isDestroyed;
		}

		public static Object Instantiate(Object original) {
			GameObject go = ((GameObject)original).copy(original.name + "(Clone)", null);
			go.awake();
			return go;
		}

		public static void Destroy(Object obj) {
			cEngine.m_toDestroy.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).m_isKept = true;
		}

		public static T FindObjectOfType<T>(bool includeInactive) where T : Component {
			foreach(GameObject go in cEngine.m_objects) {
				T c = go.GetComponent<T>();
				if(c && (includeInactive || go.activeInHierarchy))
					return c;
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> m_components = new List<Component>();
		internal bool m_isActive = true;
		internal bool m_isKept;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			cEngine.m_objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform {
			get { return (Transform)m_components[0]; }
		}

		public bool activeSelf {
			get { return m_isActive; }
		}

		public bool activeInHierarchy {
			get { return m_isActive && !m_isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			m_isActive = value;
			awake();
		}

		internal void awake() {
			if(!activeInHierarchy)
				return;
			foreach(Component c in m_components.ToArray()) {
				if(!c.m_isAwake) {
					c.m_isAwake = true;
					cEngine.send(c, "Awake", null);
				}
			}
			foreach(Transform t in transform.m_children.ToArray())
				t.gameObject.awake();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.m_gameObject = this;
			m_components.Add(c);
			awake();
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in m_components) {
				if(c is T t)
					return t;
			}
			return null;
		}

		/// <summary>
		/// Only objects that are active in the hierarchy are found.
		/// </summary>
		public static GameObject Find(string name) {
			return cEngine.m_objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			foreach(Component c in m_components.ToArray())
				cEngine.send(c, methodName, value);
		}

		internal GameObject copy(string name, Transform parent) {
			GameObject go = new GameObject(name);
			go.m_isActive = m_isActive;
			go.transform.position = transform.position;
			go.transform.rotation = transform.rotation;
			go.transform.parent = parent;
			foreach(Component c in m_components.Skip(1))
				go.m_components.Add(c.copy(go));
			foreach(Transform t in transform.m_children)
				t.gameObject.copy(t.name, go.transform);
			return go;
		}
	}

	public class Component : Object {
		internal GameObject m_gameObject;
		internal bool m_isAwake;
		internal bool m_isStarted;

		public GameObject gameObject {
			get { return m_gameObject; }
		}

		public Transform transform {
			get { return m_gameObject.transform; }
		}

		public override string name {
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return m_gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			m_gameObject.SendMessage(methodName, value, options);
		}

		internal bool isLive() {
			return !m_isDestroyed && m_gameObject.activeInHierarchy;
		}

		internal Component copy(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.m_gameObject = go;
			c.m_isAwake = false;
			c.m_isStarted = false;
			return c;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform : Component {
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		public Vector3 position;
		public Quaternion rotation;

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Transform parent {
			get { return m_parent; }
			set {
				m_parent?.m_children.Remove(this);
				m_parent = value;
				m_parent?.m_children.Add(this);
			}
		}

		/// <summary>
		/// Finds a direct child by name, active or not.
		/// </summary>
		public Transform Find(string name) {
			return m_children.FirstOrDefault(t => t.name == name);
		}

		public Transform FindChild(string name) {
			return Find(name);
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// The first active camera of the scene.
		/// </summary>
		public static Camera main {
			get { return cEngine.m_objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class Collider : Component {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
			Debug.Log("AudioSource.Play " + name);
		}

		public void Stop() {
			isPlaying = false;
			Debug.Log("AudioSource.Stop " + name);
		}

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("AudioSource.PlayOneShot " + clip.name);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up {
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Carries the Euler angles it was made from, each read back in 0 to 360.
	/// </summary>
	public struct Quaternion {
		Vector3 m_euler;

		public Vector3 eulerAngles {
			get { return m_euler; }
		}

		public static Quaternion Euler(Vector3 euler) {
			Quaternion q = new Quaternion();
			q.m_euler = new Vector3(wrap(euler.x), wrap(euler.y), wrap(euler.z));
			return q;
		}

		static float wrap(float angle) {
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}
	}

	public static class Mathf {
		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static System.Random m_random = new System.Random();

		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int Range(int min, int max) {
			return m_random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>
		/// The load takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) {
			cEngine.m_levelToLoad = name;
		}

		public static void OpenURL(string url) {
			Debug.Log("Application.OpenURL " + url);
		}

		public static void Quit() {
			cEngine.m_isQuit = true;
		}
	}

	public enum CursorLockMode {
		None,
		Locked
	}

	public static class Cursor {
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public enum KeyCode {
		I,
		O,
		P,
		Escape
	}

	public static class Input {
		/// <summary>
		/// True only in the frame in which the host pressed the key.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) {
			return cEngine.m_key == key;
		}
	}

	public enum SendMessageOptions {
		DontRequireReceiver
	}

	/// <summary>
	/// Int values, written on Save as key=value lines to PlayerPrefs.txt in the working directory.
	/// </summary>
	public static class PlayerPrefs {
		const string m_file = "PlayerPrefs.txt";
		static Dictionary<string, int> m_values;

		static Dictionary<string, int> values() {
			if(m_values == null) {
				m_values = new Dictionary<string, int>();
				if(File.Exists(m_file)) {
					foreach(string line in File.ReadAllLines(m_file)) {
						string[] kv = line.Split('=');
						m_values[kv[0]] = int.Parse(kv[1]);
					}
				}
			}
			return m_values;
		}

		public static int GetInt(string key, int defaultValue) {
			return values().TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values()[key] = value;
		}

		public static void Save() {
			File.WriteAllLines(m_file, values().Select(kv => kv.Key + "=" + kv.Value));
		}

		public static void DeleteAll() {
			values().Clear();
			Save();
		}
	}
}

namespace UnityEngine.UI {
	public class Image : UnityEngine.MonoBehaviour {
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		/// <summary>
		/// Stand-in for the analytics service: writes the event, sends nothing.
		/// </summary>
		public static void CustomEvent(string customEventName, System.Collections.Generic.IDictionary<string, object> eventData) {
			UnityEngine.Debug.Log("Analytics.CustomEvent " + customEventName + " " + string.Join(", ", eventData));
		}
	}
}
