// The start: loads the scene "proto" and plays steps read from standard input, one a line:
// send OBJECT MESSAGE [VALUE], hold KEY, release KEY, wait SECONDS.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main() {
		Run(Console.In);
	}

	/// <summary>
	/// Scene.Start builds the scene and runs one frame before the first step is read, and any
	/// TextReader can feed the steps.
	/// </summary>
	public static void Run(TextReader input) {
		Scene.Start();
		Steps(input);
	}

	public static void Steps(TextReader input) {
		// Quit is checked before each read, so no line is taken after it is set. The split keeps
		// at most four parts, so "send A B x y" sends the value "x y", and a blank line gives no
		// parts and is skipped.
		for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
			Play(line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries));
	}

	static void Play(string[] step) {
		KeyCode key = KeyCode.Space;
		float seconds;
		// Only send runs a frame by itself. Hold and release just change keys, and wait 0.5 runs
		// round(0.5 / 0.02) = 25 frames. A bad key name or number falls through to unknown step.
		if (step.Length > 2 && step[0] == "send") {
			var target = GameObject.Find(step[1]);
			if (target == null) Console.WriteLine("no active object " + step[1]);
			else target.SendMessage(step[2], step.Length > 3 ? Value(step[3]) : null);
			Engine.Frame();
		}
		else if (step.Length == 2 && step[0] == "hold" && Enum.TryParse(step[1], out key)) Input.Hold(key);
		else if (step.Length == 2 && step[0] == "release" && Enum.TryParse(step[1], out key)) Input.Release(key);
		else if (step.Length == 2 && step[0] == "wait" && float.TryParse(step[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			for (int i = (int)Math.Round(seconds / Engine.Step); i > 0 && !Engine.quit; i--) Engine.Frame();
		else if (step.Length > 0) Console.WriteLine("unknown step: " + string.Join(" ", step));
	}

	/// <summary>
	/// Int is tried first, so "3" gives an int and "2.5" a float. Engine.Call later converts either
	/// one to the receiver's parameter type.
	/// </summary>
	static object Value(string text) {
		int i;
		float f;
		bool b;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(text, out b)) return b;
		return text;
	}
}
