// Stand-in for the Unity engine's built-in components (transform, camera, animator, audio,
// sprites, 2D physics, lines, particles) and its UI and event types. They keep their values and
// do the plain work the scripts ask of them; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Keeps the world position, as the engine does.
		public void SetParent(Transform newParent)
		{
			Vector3 p = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			position = p;
		}
	}

	public class RectTransform : Transform
	{
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get { return Engine.Objects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class BoxCollider2D : Component
	{
	}

	public class LineRenderer : Component
	{
		public Color startColor = Color.white, endColor = Color.white;

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public enum ForceMode2D
	{
		Impulse
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1.0f;
		public float gravityScale = 1.0f;

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
		}

		internal void Step()
		{
			float dt = Time.deltaTime;
			velocity.y -= 9.81f * gravityScale * dt;
			transform.position += new Vector3(velocity.x * dt, velocity.y * dt, 0);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public bool loop;

		public void PlayOneShot(AudioClip clip)
		{
			Engine.Print("sound: " + clip?.name);
		}

		public void Stop()
		{
			Engine.Print("sound: stop");
		}
	}

	/// <summary>
	/// Plays the clips that the host gives it: the entry clip when the object starts, and a clip
	/// for each listed trigger that is set at its step. When a clip ends, its events go to the
	/// object by SendMessage.
	/// </summary>
	public class Animator : Component
	{
		public static float clipLength = 0.25f;
		public string entryClip;
		Dictionary<string, (object argument, string[] events)> clips = new Dictionary<string, (object, string[])>();
		HashSet<string> triggers = new HashSet<string>();
		Dictionary<string, float> playing = new Dictionary<string, float>();
		bool started;

		/// <summary>A clip and the methods its events call, each given the argument when it takes one.</summary>
		public void AddClip(string clip, object argument, params string[] events)
		{
			clips[clip] = (argument, events);
		}

		internal override Component Clone()
		{
			Animator a = (Animator)base.Clone();
			a.triggers = new HashSet<string>();
			a.playing = new Dictionary<string, float>();
			a.started = false;
			return a;
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		// No clip here is driven by a bool.
		public void SetBool(string name, bool value)
		{
		}

		internal void Step()
		{
			if (!started)
			{
				started = true;
				if (entryClip != null)
					playing[entryClip] = 0;
			}
			foreach (string clip in playing.Keys.ToList())
			{
				playing[clip] += Time.deltaTime;
				if (playing[clip] >= clipLength)
				{
					playing.Remove(clip);
					if (clips.TryGetValue(clip, out var c))
						foreach (string method in c.events)
							gameObject.SendMessage(method, c.argument);
				}
			}
			foreach (string trigger in triggers.Where(clips.ContainsKey).ToList())
			{
				triggers.Remove(trigger);
				playing.TryAdd(trigger, 0);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToList())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color = Color.white;
	}
}
