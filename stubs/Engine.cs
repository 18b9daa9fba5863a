// Stand-in for the Unity engine's object model and frame loop: GameObjects, components,
// MonoBehaviour callbacks, Invoke, coroutines, scenes and prefabs. Nothing is drawn; the host
// program registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// The engine's null rules: a destroyed object equals null and tests false.
		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : ReferenceEquals(o, null) && !Alive(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj, float t = 0.0f)
		{
			if (obj)
				Engine.destroys.Add((obj, Time.now + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go)
				go.Root.dontDestroy = true;
		}

		// Copies the original's object and children with their components, like a prefab
		// instance, and returns the copy of what was passed.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in map.Values.OfType<GameObject>())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
					for (Type type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
						foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (f.GetValue(b) is Object value && map.TryGetValue(value, out Object mapped))
								f.SetValue(b, mapped);
			return (T)map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
				if (cc is Transform t)
				{
					copy.transform = t;
					t.parent = parent;
					t.children = new List<Transform>();
					parent?.children.Add(t);
				}
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool prefab;
		internal bool dontDestroy;

		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.all.Add(this);
			if (withTransform)
				AddComponent<Transform>();
		}

		internal GameObject Root
		{
			get { return transform.parent == null ? this : transform.parent.gameObject.Root; }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// In the scene (not a prefab or destroyed) and active.
		internal bool Live
		{
			get { return !destroyed && !Root.prefab && activeInHierarchy; }
		}

		/// <summary>
		/// Only the flag changes; unlike Unity, no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		// A Transform subclass such as RectTransform replaces the object's transform.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			if (c is Transform t && transform != null)
			{
				t.parent = transform.parent;
				t.children = transform.children;
				t.localPosition = transform.localPosition;
				components[components.IndexOf(transform)] = t;
				foreach (Transform child in t.children)
					child.parent = t;
			}
			else
				components.Add(c);
			if (c is Transform tr)
				transform = tr;
			return c;
		}

		public T GetComponent<T>()
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		internal IEnumerable<T> GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>();
		}

		// Calls the method, public or not, on each of this object's behaviours that has it.
		public void SendMessage(string methodName, object value = null)
		{
			// When no behaviour has the method, nothing happens and nothing is logged, unlike
			// Unity's SendMessage, which by default logs an error for a message without a
			// receiver.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>().ToList())
				b.Call(methodName, value);
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole, so a name containing a slash is not read as a hierarchy
			// path the way Unity reads it.
			return Engine.all.FirstOrDefault(go => go.Live && go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Any tag string is accepted, and a tag that no object has gives an empty array,
			// unlike Unity, which throws for a tag not defined in its tag manager.
			return Engine.all.Where(go => go.Live && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.started = false;
			return b;
		}

		// Calls a method by name, public or not, with the value when it takes one; an exception
		// is logged and play goes on, as in the engine.
		internal object Call(string methodName, object value = null)
		{
			if (!methods.TryGetValue((GetType(), methodName), out MethodInfo m))
				methods[(GetType(), methodName)] = m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == methodName);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Engine.Print(e.InnerException, GetType().Name + "." + methodName);
				return null;
			}
		}

		public void StartCoroutine(string methodName)
		{
			if (Call(methodName) is IEnumerator routine)
				StartCoroutine(routine);
		}

		// Runs to the first yield at once; null then waits a frame and WaitForSeconds game time.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Coroutine c = new Engine.Coroutine { owner = this, routine = routine };
			if (c.Step())
				Engine.coroutines.Add(c);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time, rate = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}
	}

	/// <summary>
	/// The host's side of the stand-in: scenes, prefabs, input and the frame loop.
	/// </summary>
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public double resume;
			public int frame;

			public bool Step()
			{
				frame = frameCount;
				try
				{
					if (!routine.MoveNext())
						return false;
				}
				catch (Exception e)
				{
					Print(e, owner.GetType().Name + " coroutine");
					return false;
				}
				resume = routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
				return true;
			}
		}

		internal static List<GameObject> all = new List<GameObject>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static string pendingLevel;
		internal static int frameCount;
		internal static bool mouseDown, pendingTap;
		internal static HashSet<string> keys = new HashSet<string>(), pendingKeys = new HashSet<string>();
		static List<GameObject> clicks = new List<GameObject>();

		/// <summary>The texts that GUI.Label was given this frame.</summary>
		public static List<string> labels = new List<string>();

		/// <summary>The active objects of the loaded scene, in creation order.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return all.Where(go => go.Live).ToList(); }
		}

		internal static void Print(string line)
		{
			Console.WriteLine(line);
		}

		// Logs a script's exception, as the engine does, and play goes on.
		internal static void Print(Exception e, string where)
		{
			Print(e.GetType().Name + ": " + e.Message + " (" + where + ")");
		}

		/// <summary>Registers a scene; its index is its place in registration order.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add((name, build));
		}

		/// <summary>A template object outside the scene, for Instantiate.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { prefab = true };
		}

		/// <summary>Clicks the object in the next frame: a Button's onClick, or OnMouseDown on a collider.</summary>
		public static void Click(GameObject go)
		{
			clicks.Add(go);
		}

		/// <summary>Mouse button 0 goes down for the next frame.</summary>
		public static void Tap()
		{
			pendingTap = true;
		}

		public static void Key(string name)
		{
			pendingKeys.Add(name);
		}

		/// <summary>Clears every object, scene, timer and saved state, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			all.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			scenes.Clear();
			clicks.Clear();
			labels.Clear();
			pendingKeys.Clear();
			pendingTap = false;
			pendingLevel = null;
			Application.loadedLevel = -1;
			Time.Reset();
			PlayerPrefs.values = null;
			Social.Active = null;
			Advertisements.Advertisement.initialized = false;
		}

		static void Each<T>(Action<T> action)
		{
			foreach (GameObject go in all.Where(g => g.Live).ToList())
				foreach (T c in go.GetComponents<T>().ToList())
					if (go.Live)
						action(c);
		}

		/// <summary>Runs one frame of the given real step.</summary>
		public static void Frame(float step)
		{
			frameCount++;
			Time.Advance(step);
			mouseDown = pendingTap;
			pendingTap = false;
			keys = pendingKeys;
			pendingKeys = new HashSet<string>();

			// The frame loop calls only Start, Update and OnGUI on every behaviour; it never calls
			// Awake, OnEnable, FixedUpdate or LateUpdate, unlike Unity.
			Each<MonoBehaviour>(b =>
			{
				if (!b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			});
			Each<MonoBehaviour>(b =>
			{
				if (b.started)
					b.Call("Update");
			});

			List<GameObject> clicked = clicks;
			clicks = new List<GameObject>();
			foreach (GameObject go in clicked.Where(g => g && g.Live))
			{
				UI.Button button = go.GetComponent<UI.Button>();
				if (button)
				{
					try
					{
						button.onClick.Invoke();
					}
					catch (Exception e)
					{
						Print(e, go.name + " onClick");
					}
				}
				else if (go.GetComponent<BoxCollider2D>())
					go.SendMessage("OnMouseDown");
			}

			foreach (Invocation i in invokes.ToList())
			{
				if (!i.owner)
					invokes.Remove(i);
				else if (i.due <= Time.now && invokes.Contains(i))
				{
					if (i.rate < 0)
						invokes.Remove(i);
					else
						i.due += i.rate;
					i.owner.Call(i.method);
				}
			}

			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.owner)
					coroutines.Remove(c);
				else if (c.frame < frameCount && c.resume <= Time.now && !c.Step())
					coroutines.Remove(c);
			}

			// Bodies move once a frame by the frame's delta time, unlike Unity, whose physics
			// steps at a fixed timestep.
			Each<Rigidbody2D>(body => body.Step());
			Each<Animator>(anim => anim.Step());

			labels.Clear();
			// OnGUI runs once a frame here, while Unity calls it once for each GUI event, several
			// times a frame.
			Each<MonoBehaviour>(b => b.Call("OnGUI"));

			foreach (var d in destroys.ToList())
			{
				if (d.due <= Time.now)
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			}

			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in all.Where(g => !g.Root.prefab && !g.Root.dontDestroy && g.transform.parent == null).ToList())
					DestroyNow(go);
				int index = scenes.FindIndex(s => s.name == level);
				Application.loadedLevel = index;
				scenes[index].build();
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				if (!go.Root.prefab)
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
						b.Call("OnDestroy");
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				all.Remove(go);
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour b)
					b.Call("OnDestroy");
				c.destroyed = true;
			}
		}
	}
}
