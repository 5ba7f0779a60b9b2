// Stand-in for the Unity engine: objects, components and behaviours, with Unity 4's names.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Copies the object and its components into the loaded level; the copy keeps the name.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					// Components are shallow copies and child objects are not copied, so fields
					// pointing into the source still point there; Unity copies the children and
					// re-points such fields. The rotation argument is ignored.
					copy.Add(c.Copy());
				}
			}
			copy.transform.position = position;
			if (copy.activeInHierarchy)
			{
				Host.SendAll(copy, "OnEnable");
			}
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			// Only a GameObject is accepted, whereas Unity also takes a component and then removes
			// just that component.
			Host.destroys.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Host.now + t));
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		// A new object enters the loaded level, as in Unity.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Add(c);
			return c;
		}

		internal void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				// Only this object's own scripts are told, whereas Unity also tells the children
				// whose state in the hierarchy changes.
				Host.SendAll(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public static GameObject Find(string name)
		{
			return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;

		public void Translate(Vector3 translation) { position = position + translation; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the coroutine at once up to its first yield; the host resumes it in later frames.
		public void StartCoroutine(IEnumerator routine) { Host.Run(new Host.Routine { owner = this, steps = routine }); }

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
