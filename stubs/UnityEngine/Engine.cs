// Stand-in for the Unity engine: the frame loop that the host drives, engine messages and removal.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> live = new List<GameObject> ();
		internal static bool inFrame;
		static int frameCount;
		static Dictionary<GameObject, float> removals = new Dictionary<GameObject, float> ();

		// One frame: Start for new behaviours, physics, Update, LateUpdate, due removals, a pending scene load.
		public static void Step ()
		{
			inFrame = true;
			Time.time = ++frameCount * Time.deltaTime;
			MonoBehaviour[] unstarted;
			while ((unstarted = Behaviours ().Where (b => !b.started).ToArray ()).Length > 0)
				foreach (var behaviour in unstarted) {
					behaviour.started = true;
					Call (behaviour, "Start", null);
				}
			Physics.Step ();
			foreach (var message in new[] { "Update", "LateUpdate" })
				foreach (var behaviour in Behaviours ().Where (b => b.started).ToArray ())
					Call (behaviour, message, null);
			foreach (var due in removals.Where (r => r.Value <= Time.time + 0.0001f).ToArray ())
				Remove (due.Key);
			inFrame = false;
			Input.EndFrame ();
			SceneManagement.SceneManager.LoadPending ();
		}

		static IEnumerable<MonoBehaviour> Behaviours () => live.ToArray ().SelectMany (o => o.components.OfType<MonoBehaviour> ());

		// Sends an engine message to every behaviour of a live object, by name, private included.
		internal static void Send (GameObject target, string message, object argument)
		{
			foreach (var behaviour in target.components.OfType<MonoBehaviour> ().ToArray ())
				Call (behaviour, message, argument);
		}

		static void Call (MonoBehaviour behaviour, string message, object argument)
		{
			var method = behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || behaviour == null)
				return;
			try {
				method.Invoke (behaviour, method.GetParameters ().Length == 1 ? new[] { argument } : null);
			} catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Debug.Log (e.InnerException);
			}
		}

		// The earliest time asked for wins.
		internal static void Destroy (GameObject target, float delay)
		{
			float due = Time.time + delay;
			if (!removals.TryGetValue (target, out float asked) || due < asked)
				removals[target] = due;
		}

		static void Remove (GameObject target)
		{
			target.destroyed = true;
			removals.Remove (target);
			target.transform.parent?.children.Remove (target.transform);
			Leave (target);
		}

		// Takes an object and its children out of the scene.
		internal static void Leave (GameObject target)
		{
			live.Remove (target);
			foreach (var child in target.transform.children.ToArray ()) {
				child.gameObject.destroyed = target.destroyed;
				Leave (child.gameObject);
			}
		}

		internal static void Clear ()
		{
			foreach (var o in live)
				o.destroyed = true;
			live.Clear ();
			removals.Clear ();
			Physics.Clear ();
		}
	}
}
