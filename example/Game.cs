// The host's commands: hold inputs for some fixed steps, move the pointer, drag the bear; and the
// status line printed after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Every step command sets all four of these axes, so an axis not named on the line is set to 0
	/// and an input lasts only for the command that names it; a name outside this list makes the
	/// whole line fail.
	/// </summary>
	static readonly string[] Axes = { "Horizontal", "Jump", "Fire1", "Fire2" };

	public static void Start()
	{
		// The loader is set before Load is called, so that Load can build the level through
		// Scene.Build.
		Engine.Loader = Scene.Build;
		Engine.Load();
	}

	// `<steps> [Axis=<v>]...`, `mouse <x> <y>` or `put <x> <y>`; false when the line is none of these.
	public static bool Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line is accepted and does nothing.
		if (words.Length == 0) return true;
		try
		{
			// mouse and put need exactly two numbers; with any other word count they fall through
			// to int.Parse, which rejects the word, so the line returns false.
			if (words[0] == "mouse" && words.Length == 3) { Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f); return true; }
			if (words[0] == "put" && words.Length == 3) { Bear().transform.position = new Vector3(Number(words[1]), Number(words[2]), 0f); return true; }
			int steps = int.Parse(words[0], CultureInfo.InvariantCulture);
			var held = new Dictionary<string, float>();
			foreach (string axis in Axes) held[axis] = 0f;
			for (int i = 1; i < words.Length; i++)
			{
				string[] pair = words[i].Split('=');
				// A malformed word rejects the line before any axis is set. For "5 Horizontal=1
				// Jump=1", both are held at 1 and Fire1 and Fire2 at 0 for five steps.
				if (pair.Length != 2 || !held.ContainsKey(pair[0])) return false;
				held[pair[0]] = Number(pair[1]);
			}
			foreach (var axis in held) Input.SetAxis(axis.Key, axis.Value);
			// A step count of zero or below sets the axes but runs no step.
			for (int i = 0; i < steps; i++) Engine.Step();
			return true;
		}
		catch (FormatException) { return false; }
	}

	/// <summary>
	/// The first object with the bear's tag is taken; with none, indexing the empty array throws.
	/// </summary>
	public static GameObject Bear() { return GameObject.FindGameObjectsWithTag("RudeMcBear")[0]; }

	public static string Status()
	{
		GameObject bear = Bear();
		CollisionDetection master = GameObject.FindGameObjectsWithTag("Flux")[0].GetComponent<CollisionDetection>();
		Transform cam = Camera.main.transform;
		StringBuilder s = new StringBuilder();
		s.Append("t=").Append(F(Time.time));
		s.Append(" bear=(").Append(F(bear.transform.position.x)).Append(',').Append(F(bear.transform.position.y)).Append(')');
		s.Append(" face=").Append(bear.renderer.material.mainTexture.name);
		s.Append(" world=").Append(master.world);
		s.Append(" mode=").Append(bear.GetComponent<FallingObject>().cameramode);
		s.Append(" cam=(").Append(F(cam.position.x)).Append(',').Append(F(cam.position.y)).Append(')');
		s.Append(" music=").Append(master.musicplayer.clip ? master.musicplayer.clip.name : "-");
		s.Append(" hearts=").Append(Icons(master, "HeartArray"));
		s.Append(" armour=").Append(Icons(master, "ArmourArray"));
		var texts = new List<string>();
		var foes = new List<string>();
		GameObject slider = null;
		foreach (GameObject g in Engine.Objects)
		{
			TextMesh text = g.GetComponent<TextMesh>();
			if (text && text.text != "") texts.Add(text.text);
			HealthBar bar = g.GetComponent<HealthBar>();
			// HealthBar keeps its owner in a private field, Master, which is read here by
			// reflection. owner is set only when bar exists, so bar.renderer is reached only for a
			// real bar. Shown bars closer than 12 units to the bear are listed: one at 11.9 is
			// listed, one at 12 is not.
			GameObject owner = bar ? (GameObject)typeof(HealthBar).GetField("Master", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar) : null;
			if (owner && bar.renderer.enabled && Vector3.Distance(g.transform.position, bear.transform.position) < 12f)
				foes.Add(owner.name + ":" + bar.renderer.material.mainTexture.name);
			// If several objects are named BBS, the last one in Engine.Objects is reported.
			if (g.name == "BBS") slider = g;
		}
		s.Append(" air=").Append(slider ? F(slider.transform.position.x) : "-");
		s.Append(" texts=").Append(string.Join("|", texts));
		s.Append(" foes=").Append(string.Join(",", foes));
		return s.ToString();
	}

	// Each of the three HUD icons: its texture's name, or - while hidden.
	static string Icons(CollisionDetection master, string field)
	{
		GUITexture[] icons = (GUITexture[])typeof(CollisionDetection).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(master);
		// A field not yet filled gives three dashes, one for each icon.
		if (icons == null) return "-,-,-";
		return string.Join(",", Array.ConvertAll(icons, i => i.enabled ? i.texture.name : "-"));
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
	/// <summary>
	/// Two decimals in the invariant culture, whatever the machine's locale: -30 gives -30.00.
	/// </summary>
	static string F(float value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }
}
