// Stand-in for the engine's own player loop, which scripts never call: the text-mode player
// registers the scenes and steps the frames; scripts are called by their message names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Builds each scene by name, as its scene file would.
		/// </summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string sceneName;
		public static bool quit;
		internal static string pendingScene;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static float fixedTime;

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			float resumeAt;
			int frame;

			/// <summary>
			/// Runs to the next yield: a WaitForSeconds holds the routine for that much scaled time,
			/// anything else for one frame.
			/// </summary>
			internal void Advance()
			{
				if (!body.MoveNext())
				{
					routines.Remove(this);
					return;
				}
				WaitForSeconds wait = body.Current as WaitForSeconds;
				resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
				frame = Time.frameCount;
			}

			internal bool Due()
			{
				return routines.Contains(this) && frame < Time.frameCount && Time.time >= resumeAt && owner.gameObject.activeSelf;
			}
		}

		/// <summary>
		/// A new program: no objects, the clocks at zero, no ad service.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			pendingScene = null;
			quit = false;
			fixedTime = 0f;
			Time.time = Time.deltaTime = Time.unscaledTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Advertisement.Reset();
		}

		/// <summary>
		/// An asset: an object outside the scene, for Instantiate to copy.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			objects.Remove(prefab);
			return prefab;
		}

		/// <summary>
		/// The scene's objects go and the named scene is built.
		/// </summary>
		public static void Load(string name)
		{
			objects.Clear();
			routines.Clear();
			touching.Clear();
			sceneName = name;
			scenes[name]();
		}

		/// <summary>
		/// Active scene objects, as they are when asked.
		/// </summary>
		public static GameObject[] Active()
		{
			return objects.Where(go => go.activeSelf).ToArray();
		}

		/// <summary>
		/// One frame of dt seconds: Start where due, FixedUpdate and physics every 0.02 s of scaled
		/// time, Update, coroutines, then destruction and a scene load.
		/// </summary>
		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.gameObject.activeSelf))
			{
				script.started = true;
				Call(script, "Start");
			}

			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics();
			}

			Send("Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.Due())
				{
					routine.Advance();
				}
			}

			foreach (GameObject go in doomed)
			{
				objects.Remove(go);
				routines.RemoveAll(r => r.owner.gameObject == go);
			}
			doomed.Clear();

			if (pendingScene != null)
			{
				Load(pendingScene);
				pendingScene = null;
			}
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return Active().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.started && script.gameObject.activeSelf)
				{
					Call(script, message);
				}
			}
		}

		internal static object Call(MonoBehaviour script, string method, params object[] args)
		{
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Bodies move by their velocity; a collider that first overlaps a trigger calls the trigger
		/// object's OnTriggerEnter2D.
		/// </summary>
		static void Physics()
		{
			GameObject[] active = Active();
			foreach (GameObject go in active)
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null)
				{
					go.transform.position += body.velocity * Time.fixedDeltaTime;
				}
			}

			Collider2D[] colliders = active.SelectMany(go => go.components.OfType<Collider2D>()).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
			{
				foreach (Collider2D other in colliders.Where(c => c.gameObject != trigger.gameObject && trigger.Overlaps(c)))
				{
					now.Add((trigger, other));
					if (!touching.Contains((trigger, other)))
					{
						foreach (MonoBehaviour script in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray())
						{
							Call(script, "OnTriggerEnter2D", other);
						}
					}
				}
			}
			touching = now;
		}
	}
}
