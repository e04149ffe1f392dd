// Stand-in for the Unity engine: input that the host sets, time, the cursor and the log.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Dictionary<string, float> held = new Dictionary<string, float> (), lastFrame = new Dictionary<string, float> ();

		// The host's part: the axes and buttons held from now on.
		public static void Set (string name, float value) => held[name] = value;

		public static void Clear () => held = new Dictionary<string, float> ();

		internal static void EndFrame () => lastFrame = new Dictionary<string, float> (held);

		public static float GetAxis (string name) => held.GetValueOrDefault (name);

		public static bool GetButton (string name) => GetAxis (name) != 0;

		public static bool GetButtonDown (string name) => GetButton (name) && lastFrame.GetValueOrDefault (name) == 0;
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Debug
	{
		// To standard error, so the host's output stays readable.
		public static void Log (object message) => System.Console.Error.WriteLine (message);
	}
}
