// Stand-in for the Unity engine's services the scripts call: time, saved preferences, the
// application and its scenes, resources, and cameras, animators, sound and renderers kept as
// plain state that the host can read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, timeScale = 1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in this static dictionary for the life of the process, unlike Unity,
		/// which keeps them in persistent storage across runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key) { return prefs.TryGetValue (key, out object v) && v is int i ? i : 0; }
		public static float GetFloat (string key) { return prefs.TryGetValue (key, out object v) && v is float f ? f : 0; }
		public static string GetString (string key) { return prefs.TryGetValue (key, out object v) && v is string s ? s : ""; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Application
	{
		/// <summary>Host part: what Quit and OpenURL asked for.</summary>
		public static bool quit;
		public static string openedURL;

		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.scenes[Engine.loadedLevel].name; } }
		public static void LoadLevel (int index) { Engine.pendingLevel = index; }
		public static void Quit () { quit = true; }
		public static void OpenURL (string url) { openedURL = url; }
	}

	public static class Resources
	{
		/// <summary>Host part: the assets that Load finds by name.</summary>
		public static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static Object Load (string path) { return assets.TryGetValue (path, out Object o) ? o : null; }
	}

	public class Camera : Behaviour
	{
		public float depth;

		public static Camera main
		{
			get { return Engine.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled); }
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>Host part: the triggers set, in order, and the bools.</summary>
		public List<string> triggers = new List<string> ();
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetTrigger (string name) { triggers.Add (name); }
		public void SetBool (string name, bool value) { bools[name] = value; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// Play only sets isPlaying, and nothing clears it, unlike Unity, where isPlaying turns
		/// false when a non-looping clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	public class Sprite : Object { }

	public class Material : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class ParticleSystem : Component { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		/// <summary>
		/// Returns nothing here, unlike Unity, whose LoadSceneAsync returns an AsyncOperation.
		/// </summary>
		public static void LoadSceneAsync (int sceneBuildIndex) { Engine.pendingLevel = sceneBuildIndex; }
		public static Scene GetActiveScene () { return new Scene { buildIndex = Engine.loadedLevel }; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public Color color = Color.white;
		public Sprite sprite;
		public bool raycastTarget = true;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01 (value); } }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
