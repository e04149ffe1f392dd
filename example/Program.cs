using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the arena and runs frames with the inputs typed on standard input, a line at a
/// time ("50 Vertical=1, Fire1"), printing what the screen shows after each line.
/// </summary>
public static class Program {

	public static void Main () {
		Arena.Load ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (!Read (line, out int frames)) {
				Console.WriteLine ("skipped '" + line + "': a frame count, then inputs such as Vertical=1, Fire1");
				continue;
			}
			for (int i = 0; i < frames; i++)
				Engine.Step ();
			Console.WriteLine (Status ());
		}
	}

	// A frame count, then comma-separated inputs held during those frames: name=value, or a bare name for 1.
	static bool Read (string line, out int frames) {
		var parts = line.Trim ().Split (' ', 2);
		Input.Clear ();
		if (!int.TryParse (parts[0], out frames))
			return false;
		foreach (var input in parts.Skip (1).SelectMany (p => p.Split (','))) {
			var pair = input.Split ('=');
			float value = 1;
			if (pair.Length > 2 || pair.Length == 2 && !float.TryParse (pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return false;
			if (pair[0].Trim () != "")
				Input.Set (pair[0].Trim (), value);
		}
		return true;
	}

	static string Status () {
		var player = Arena.player == null ? "player gone" : "player " + Arena.player.transform.position + " Health " + Arena.player.GetComponent<Player> ().Health;
		var bar = Arena.healthBar == null ? "no health bar" : "health bar " + Arena.healthBar.transform.localScale.x;
		var lasers = GameObject.FindGameObjectsWithTag ("Laser").Length;
		return FormattableString.Invariant ($"t={Time.time:F2}s  {player}  {bar}  lasers in flight {lasers}  {Arena.text.text}");
	}
}
