// Stand-in for the Unity engine's player loop: the host side that the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double at;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static string[] names;
		static Action[] builds;
		internal static int loaded;
		internal static int pending = -1;
		internal static double now;
		static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<KeyValuePair<GameObject, double>> destroys = new List<KeyValuePair<GameObject, double>>();

		// Registers the levels in build order and loads level 0, as a new launch does.
		public static void Start(string[] levelNames, Action[] levelBuilds)
		{
			names = levelNames;
			builds = levelBuilds;
			quit = false;
			Time.timeScale = 1;
			Load(0);
		}

		static void Load(int level)
		{
			foreach (GameObject o in objects.ToArray())
			{
				Kill(o);
			}
			destroys.Clear();
			pending = -1;
			loaded = level;
			builds[level]();
			foreach (GameObject o in objects.ToArray())
			{
				if (o.activeInHierarchy)
				{
					// Awake is never sent, unlike Unity, which calls it on each object before
					// OnEnable.
					SendAll(o, "OnEnable");
				}
			}
		}

		// One frame of 1/60 s: Start where due, the contacts, Update, coroutines, destroys, a level load.
		public static void Frame(Action contacts = null)
		{
			Time.deltaTime = Time.timeScale / 60f;
			now += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			if (contacts != null)
			{
				contacts();
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				// Behaviour.enabled is not checked, so a disabled script still gets Update here,
				// unlike Unity.
				if (b.started && b.gameObject.activeInHierarchy)
				{
					Send(b, "Update");
				}
			}
			foreach (Routine r in routines.ToArray())
			{
				if (r.at <= now && routines.Contains(r))
				{
					Run(r);
				}
			}
			foreach (KeyValuePair<GameObject, double> d in destroys.ToArray())
			{
				if (d.Value <= now)
				{
					destroys.Remove(d);
					Kill(d.Key);
				}
			}
			if (pending >= 0)
			{
				Load(pending);
			}
		}

		public static void Press(GameObject target)
		{
			Input.mousePosition = target.transform.position;
			Input.down = true;
			Frame();
			Input.down = false;
		}

		public static void Release()
		{
			Input.up = true;
			Frame();
			Input.up = false;
		}

		// Both sides get OnTriggerEnter2D with the other's collider.
		public static void Touch(GameObject a, GameObject b)
		{
			Frame(delegate
			{
				SendAll(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
				SendAll(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
			});
		}

		internal static void Run(Routine r)
		{
			if (!routines.Contains(r))
			{
				routines.Add(r);
			}
			if (r.steps.MoveNext())
			{
				WaitForSeconds wait = r.steps.Current as WaitForSeconds;
				// A coroutine started during Update that yields anything but a positive
				// WaitForSeconds resumes again in this same frame's coroutine pass, where Unity
				// waits for the next frame.
				r.at = now + (wait == null ? 0 : wait.seconds);
			}
			else
			{
				routines.Remove(r);
			}
		}

		internal static void SendAll(GameObject o, string message, params object[] args)
		{
			foreach (Component c in o.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Send((MonoBehaviour)c, message, args);
				}
			}
		}

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in objects)
			{
				if (o.activeInHierarchy)
				{
					foreach (Component c in o.components)
					{
						if (c is MonoBehaviour)
						{
							list.Add((MonoBehaviour)c);
						}
					}
				}
			}
			return list;
		}

		// Removes the object from the level; its coroutines stop with it.
		static void Kill(GameObject o)
		{
			if (o.destroyed)
			{
				return;
			}
			if (o.activeInHierarchy)
			{
				// Only OnDisable is sent, whereas Unity also calls OnDestroy.
				SendAll(o, "OnDisable");
			}
			o.destroyed = true;
			foreach (Component c in o.components)
			{
				c.destroyed = true;
			}
			objects.Remove(o);
			routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, o));
		}
	}
}
