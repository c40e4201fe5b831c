// A plain stand-in for the Unity engine: the scene's object list, the messages the engine sends, and
// the one call that drives a frame. A host builds a scene's objects, then runs frames with RunFrame.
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
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal float until;
			internal int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();

		/// <summary>
		/// Advances one frame by the given seconds: every enabled behaviour on an active object gets
		/// Start if due, FixedUpdate, then Update; then coroutines whose wait is over resume.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeSelf)
				{
					foreach (Component c in go.components)
					{
						if (c is Behaviour)
						{
							live.Add((Behaviour)c);
						}
					}
				}
			}
			foreach (Behaviour b in live)
			{
				if (!b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (Behaviour b in live)
			{
				if (Live(b))
				{
					Call(b, "FixedUpdate", null);
				}
			}
			foreach (Behaviour b in live)
			{
				if (Live(b))
				{
					Call(b, "Update", null);
				}
			}
			foreach (Routine r in routines.ToArray())
			{
				if (routines.Contains(r) && r.frame < Time.frameCount && Time.time >= r.until)
				{
					Advance(r);
				}
			}
		}

		/// <summary>A fresh process for a host: no objects, empty PlayerPrefs, time and settings back to their start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				Object.Destroy(go);
			}
			routines.Clear();
			Time.deltaTime = Time.time = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Application.Restart();
			PlayerPrefs.DeleteAll();
			Input.values.Clear();
			AudioListener.volume = 1;
			Screen.SetResolution(0, 0, false);
			Physics.solverIterationCount = 6;
		}

		static bool Live(Behaviour b)
		{
			return !b.gameObject.destroyed && b.gameObject.activeSelf && b.enabled && b.gameObject.components.Contains(b);
		}

		internal static void Awake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null);
			}
		}

		/// <summary>Calls a method of that name, public or private, with the value if it takes one.</summary>
		internal static object Call(Component c, string methodName, object value)
		{
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == methodName && m.GetParameters().Length <= 1)
					{
						try
						{
							return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
						}
						catch (TargetInvocationException e)
						{
							System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						}
					}
				}
			}
			return null;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = Time.frameCount;
			r.until = Time.time + (wait != null ? wait.seconds : 0);
		}

		internal static void StopCoroutines(GameObject go)
		{
			routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
		}
	}
}
