// Test helpers: the scene as the example builds it, run step by step, and the scripts' private
// state read back.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static GameObject Start(int seed = 1)
	{
		UnityEngine.Random.seed = seed;
		Game.Start();
		return Game.Bear();
	}

	public static void Steps(int steps, string inputs = "") { Assert.True(Game.Run(steps + " " + inputs)); }

	public static GameObject Find(string name)
	{
		foreach (GameObject g in Engine.Objects) if (g.name == name) return g;
		return null;
	}

	public static int Count(string name)
	{
		int count = 0;
		foreach (GameObject g in Engine.Objects) if (g.name == name) count++;
		return count;
	}

	// Steps on, counting the shots of that name that each step fires.
	public static int Fired(string name, int steps)
	{
		int fired = 0;
		var seen = new HashSet<GameObject>();
		for (int i = 0; i < steps; i++)
		{
			Steps(1);
			foreach (GameObject g in Engine.Objects) if (g.name == name && seen.Add(g)) fired++;
		}
		return fired;
	}

	// Calls a script's own method, private ones too.
	public static object Call(object owner, string method, params object[] args)
	{
		return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(owner, args);
	}

	public static T Get<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	public static void Set(object owner, string field, object value)
	{
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}
}

public static class Worlds
{
	// Presses Fire2 by an overworld door and waits out the world's turn.
	public static void Enter(float doorx, float doory)
	{
		Game.Bear().transform.position = new Vector3(doorx, doory + 0.3f, 0f);
		Play.Steps(1, "Fire2=1");
		Play.Steps(190);
	}

	public static CollisionDetection Master() { return GameObject.FindGameObjectsWithTag("Flux")[0].GetComponent<CollisionDetection>(); }

	public static string Status(string key)
	{
		foreach (string part in Game.Status().Split(' ')) if (part.StartsWith(key + "=")) return part.Substring(key.Length + 1);
		return null;
	}
}
