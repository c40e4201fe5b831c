// A plain stand-in for the Unity engine: objects, components and behaviours, so the game's scripts
// build and run outside it. No rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>A GameObject leaves the scene at once: no more messages, its coroutines stop.</summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if ((object)go != null && !go.destroyed)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
				Host.objects.Remove(go);
				Host.StopCoroutines(go);
			}
		}

		/// <summary>The object is kept at the next level load.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)go != null)
			{
				go.kept = true;
			}
		}

		/// <summary>The first component of that type on an active object, or null.</summary>
		public static T FindObjectOfType<T>() where T : Component
		{
			GameObject found = Host.objects.Find(go => go.activeSelf && go.GetComponent<T>() != null);
			return found == null ? null : found.GetComponent<T>();
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		/// <summary>The first SetActive(true) wakes the components; deactivating stops the coroutines.</summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value)
			{
				foreach (Component c in components.ToArray())
				{
					Host.Awake(c);
				}
			}
			else
			{
				Host.StopCoroutines(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null)
				{
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform)
			{
				// A RectTransform takes the place of the object's Transform, as on a UI object.
				if ((object)transform != null)
				{
					((Transform)c).position = transform.position;
					((Transform)c).rotation = transform.rotation;
					components.Remove(transform);
				}
				transform = (Transform)c;
			}
			components.Add(c);
			if (active)
			{
				Host.Awake(c);
			}
			return c;
		}

		Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		/// <summary>The first component assignable to T, interfaces too.</summary>
		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			return Host.objects.Find(go => go.active && go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.objects.Find(go => go.active && go.tag == tag);
		}

		/// <summary>Calls that method, public or private, on each component of an active object.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!active || destroyed)
			{
				return;
			}
			foreach (Component c in components.ToArray())
			{
				Host.Call(c, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Host.StartRoutine(this, routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			Host.StartRoutine(this, (IEnumerator)Host.Call(this, methodName, null), methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Host.routines.RemoveAll(r => r.body == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// There is no parenting here, so the local position is the position.
		public Vector3 localPosition
		{
			get { return position; }
			set { position = value; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		/// <summary>A world point in this transform's frame: rotation and position, no scale.</summary>
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Quaternion.Inverse(rotation) * (point - position);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
	}

	public class RectTransform : Transform
	{
	}
}
