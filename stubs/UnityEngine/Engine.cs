// Stand-in for the Unity engine's transforms and its player loop. Engine is the host part that a
// Unity player would be: it runs frames, sends the messages by name and loads scenes by build
// index through the builders the host registers in Engine.scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		internal Vector3 local;
		Quaternion _localRotation = Quaternion.identity;

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.normalized; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : _parent.rotation.inverse * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 position
		{
			get { return _parent == null ? local : _parent.position + _parent.rotation * local; }
			set { local = _parent == null ? value : _parent.rotation.inverse * (value - _parent.position); }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				_parent?.children.Remove (this);
				_parent = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }
	}

	public class RectTransform : Transform { }

	public static class Engine
	{
		/// <summary>The scenes by build index: a name and the builder that makes its objects.</summary>
		public static List<(string name, Action build)> scenes = new List<(string, Action)> ();
		/// <summary>Host part: what runs at the start of the next frame, as a native plug-in answers.</summary>
		public static Action nextFrame;

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<(Object target, float due)> destroys = new List<(Object, float)> ();
		internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		internal static float time;
		internal static int frame, loadedLevel = -1, pendingLevel = -1;
		static bool loading;

		/// <summary>Runs one frame of the given length.</summary>
		public static void Frame (float seconds = 0.02f)
		{
			frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			Action next = nextFrame;
			nextFrame = null;
			next?.Invoke ();
			foreach (var i in invokes.Where (i => i.due <= time).OrderBy (i => i.due).ToList ())
			{
				invokes.Remove (i);
				if (i.owner != null) Call (i.owner, i.method);
			}
			// Coroutines resume here, before Start and Update of the same frame. Unity resumes
			// those waiting on null or WaitForSeconds after Update, so in this stub a coroutine
			// sees state left by the previous frame's Update.
			foreach (Coroutine c in coroutines.ToList ())
				if (c.frame < frame && c.resume <= time) Step (c);
			List<MonoBehaviour> live = behaviours.Where (b => b != null && b.enabled && b.gameObject.activeInHierarchy).ToList ();
			foreach (MonoBehaviour b in live.Where (b => !b.started))
			{
				b.started = true;
				Call (b, "Start");
			}
			foreach (MonoBehaviour b in live)
				if (b != null && b.enabled && b.gameObject.activeInHierarchy) Call (b, "Update");
			foreach (var d in destroys.Where (d => d.due <= time).ToList ())
			{
				destroys.Remove (d);
				Kill (d.target);
			}
			behaviours.RemoveAll (b => b == null);
			if (pendingLevel >= 0) Load ();
		}

		/// <summary>Runs frames of 0.02 s for the given time.</summary>
		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / 0.02f); i++) Frame ();
		}

		static void Load ()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in objects.Where (o => o.transform.parent == null && !o.kept).ToList ()) Kill (g);
			int first = objects.Count;
			loadedLevel = level;
			loading = true;
			scenes[level].build ();
			loading = false;
			foreach (GameObject g in objects.Skip (first).Where (o => o.transform.parent == null).ToList ())
				if (g.activeInHierarchy) Activate (g);
		}

		internal static void Activate (GameObject g)
		{
			if (loading) return;
			foreach (Component c in g.components.ToList ()) Activate (c);
			foreach (Transform child in g.transform.children.ToList ())
				if (child.gameObject.activeSelf) Activate (child.gameObject);
		}

		internal static void Activate (Component c)
		{
			if (loading || !(c is MonoBehaviour b)) return;
			if (!b.awoken)
			{
				b.awoken = true;
				behaviours.Add (b);
				Call (b, "Awake");
			}
			if (b.enabled) Call (b, "OnEnable");
		}

		internal static void Step (Coroutine c)
		{
			c.frame = frame;
			try
			{
				if (c.owner != null && c.owner.gameObject.activeInHierarchy && c.routine.MoveNext ())
				{
					// Any yielded value other than WaitForSeconds resumes on the next frame. A
					// yielded nested coroutine or a WaitUntil therefore does not wait here, as it
					// would in Unity.
					c.resume = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
					return;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine (e);
			}
			coroutines.Remove (c);
		}

		internal static void Call (MonoBehaviour b, string name, object argument = null)
		{
			int count = argument == null ? 0 : 1;
			if (!methods.TryGetValue ((b.GetType (), name, count), out MethodInfo m))
			{
				for (Type t = b.GetType (); m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == count);
				methods[(b.GetType (), name, count)] = m;
			}
			if (m == null) return;
			try
			{
				if (m.Invoke (b, count == 0 ? null : new[] { argument }) is IEnumerator routine) b.StartCoroutine (routine);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine (e.InnerException);
			}
		}

		internal static void Kill (Object target)
		{
			if (target.destroyed) return;
			target.destroyed = true;
			if (target is GameObject g)
			{
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform child in g.transform.children.ToList ()) Kill (child.gameObject);
				g.transform._parent?.children.Remove (g.transform);
				objects.Remove (g);
			}
			else if (target is Component c)
				c.gameObject.components.Remove (c);
		}

		internal static GameObject Copy (Transform source, Transform parent)
		{
			GameObject g = new GameObject { name = source.name, tag = source.tag };
			g.active = source.gameObject.activeSelf;
			if (source is RectTransform) g.AddComponent<RectTransform> ();
			g.transform._parent = parent;
			parent?.children.Add (g.transform);
			g.transform.local = source.local;
			g.transform.localRotation = source.localRotation;
			foreach (Component c in source.gameObject.components.Skip (1))
			{
				Component copy = (Component)c.Clone ();
				copy.gameObject = g;
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
				g.components.Add (copy);
			}
			foreach (Transform child in source.children) Copy (child, g.transform);
			return g;
		}
	}
}
