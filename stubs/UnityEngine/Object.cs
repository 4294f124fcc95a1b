// Stand-in for the Unity engine's objects, components and behaviours. Not Unity: it keeps the
// hierarchy and sends the messages the scripts in src/ rely on, frame by frame (see Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal Object Clone () { return (Object)MemberwiseClone (); }

		public static void Destroy (Object obj) { Destroy (obj, 0); }

		public static void Destroy (Object obj, float t)
		{
			if (obj != null) Engine.destroys.Add ((obj, Engine.time + t));
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, since a Component argument fails the cast,
			// unlike Unity, which clones the component's GameObject and returns the matching
			// component.
			GameObject copy = Engine.Copy (((GameObject)original).transform, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy) Engine.Activate (copy);
			return copy;
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;
		}

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : !IsNull (b) && ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && IsNull (this); }
		public override int GetHashCode () { return base.GetHashCode (); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		internal bool active = true;

		public string tag = "Untagged";

		public GameObject ()
		{
			components.Add (new Transform { gameObject = this });
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			// Only turning on is acted upon; switching off calls nothing here, unlike Unity, which
			// sends OnDisable.
			if (!was && activeInHierarchy) Engine.Activate (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			if (component is Transform t)
			{
				// A RectTransform takes the place of the Transform, as in Unity.
				Transform old = transform;
				t.local = old.local; t.localRotation = old.localRotation; t.children.AddRange (old.children);
				foreach (Transform child in t.children) child._parent = t;
				components[0] = t;
				if (old._parent != null) { t._parent = old._parent; old._parent.children[old._parent.children.IndexOf (old)] = t; }
				return component;
			}
			components.Add (component);
			if (activeInHierarchy) Engine.Activate (component);
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public static GameObject Find (string name)
		{
			// Only exact names match, unlike Unity, where a name containing slashes is read as a
			// path through the hierarchy.
			return Engine.objects.FirstOrDefault (o => o.name == name && !o.destroyed && o.activeInHierarchy);
		}

		/// <summary>Host part: delivers a physics message (OnTriggerEnter, OnCollisionEnter, ...).</summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> ().FirstOrDefault (); }

		public T[] GetComponentsInChildren<T> ()
		{
			// Inactive children are included, unlike Unity, whose GetComponentsInChildren skips
			// inactive objects by default.
			return gameObject.components.OfType<T> ().Concat (transform.children.SelectMany (c => c.GetComponentsInChildren<T> ())).ToArray ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) { Engine.invokes.Add ((this, methodName, Engine.time + time)); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add (c);
			Engine.Step (c);
			return c;
		}

		public static void print (object message) { Console.WriteLine (message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resume;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
