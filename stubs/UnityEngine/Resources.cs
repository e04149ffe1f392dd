// Stand-in for the Unity engine: assets that the host registers, and scenes that the host builds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static SortedDictionary<string, Object> assets = new SortedDictionary<string, Object> (System.StringComparer.Ordinal);

		// The host's part: a registered GameObject leaves the scene and acts as a prefab.
		public static void Register (string path, Object asset)
		{
			if (asset is GameObject prefab)
				Engine.Leave (prefab);
			assets[path] = asset;
		}

		public static Object Load (string path) => assets.GetValueOrDefault (path);

		public static Object Load (string path, System.Type type) => type.IsInstanceOfType (Load (path)) ? Load (path) : null;

		public static Object[] LoadAll (string path) => assets.Where (a => a.Key.StartsWith (path + "/")).Select (a => a.Value).ToArray ();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action> ();
		static string active, pending;

		// The host's part: the code that builds a scene's objects.
		public static void Register (string name, System.Action build) => scenes[name] = build;

		public static Scene GetActiveScene () => new Scene { name = active };

		// Clears the live objects and builds the scene; during a frame, at its end.
		public static void LoadScene (string name)
		{
			pending = name;
			if (!Engine.inFrame)
				LoadPending ();
		}

		internal static void LoadPending ()
		{
			if (pending == null)
				return;
			Engine.Clear ();
			active = pending;
			pending = null;
			scenes[active] ();
		}
	}
}
