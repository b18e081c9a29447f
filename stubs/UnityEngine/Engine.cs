// A plain stand-in of the Unity engine (not Unity): the scene, the copies Instantiate makes, and
// the loop of fixed 0.02 s steps that calls the scripts, resumes coroutines and destroys objects.
// The host builds the scene, registers it as the level (Loader) and calls Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MeshCollider> colliders = new List<MeshCollider>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
		internal static long frame;
		internal static bool reload;

		// Builds the level: called by Load, and again by Application.LoadLevel.
		public static Action Loader;

		// Live scene objects, in creation order.
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		internal static void Register(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
		}

		// Takes an object and its children out of the scene: a prefab, copied in by Instantiate.
		public static GameObject Prefab(GameObject g)
		{
			foreach (GameObject part in Hierarchy(g)) { part.inScene = false; objects.Remove(part); }
			return g;
		}

		// Starts the game: the clock at zero and the level built.
		public static void Load()
		{
			frame = 0;
			Clear();
			Loader();
		}

		static void Clear()
		{
			objects.Clear();
			colliders.Clear();
			routines.Clear();
			doomed.Clear();
			reload = false;
		}

		public static void Step()
		{
			frame++;
			var scripts = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour m) scripts.Add(m);
			foreach (MonoBehaviour m in scripts)
				if (!m.started && m) { m.started = true; m.Send("Start"); }
			foreach (MonoBehaviour m in scripts) if (m && m.enabled) m.Send("FixedUpdate");
			foreach (MonoBehaviour m in scripts) if (m && m.enabled) m.Send("Update");
			foreach (Coroutine r in routines.ToArray())
				if (routines.Contains(r) && r.wake <= Time.time + 1e-4) Advance(r);
			DestroyDue();
			if (reload)
			{
				GameObject[] unloaded = objects.ToArray();
				foreach (GameObject g in unloaded)
					foreach (Component c in g.components) if (c is MonoBehaviour m) m.Send("OnDestroy");
				foreach (GameObject g in unloaded) MarkDestroyed(g);
				Clear();
				Loader();
			}
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		internal static void LogException(Exception e)
		{
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Coroutine r = new Coroutine(owner);
			r.stack.Push(body);
			routines.Add(r);
			Advance(r);
			return r;
		}

		// Runs a coroutine up to its next yield: WaitForSeconds waits that long, a yielded
		// IEnumerator runs nested, anything else waits for the next step.
		static void Advance(Coroutine r)
		{
			while (true)
			{
				if (!r.owner) { routines.Remove(r); return; }
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); routines.Remove(r); return; }
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { routines.Remove(r); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wake = current is WaitForSeconds w ? Time.time + w.seconds : Time.time + 0.01;
				return;
			}
		}

		internal static void QueueDestroy(Object target, float delay)
		{
			doomed.Add((target, Time.time + delay));
		}

		static void DestroyDue()
		{
			while (true)
			{
				int i = doomed.FindIndex(d => d.due <= Time.time + 1e-4);
				if (i < 0) return;
				Object target = doomed[i].target;
				doomed.RemoveAt(i);
				if (!target) continue;
				if (target is GameObject g) DestroyObject(g);
				else target.destroyed = true;
			}
		}

		static void DestroyObject(GameObject g)
		{
			List<GameObject> parts = Hierarchy(g);
			foreach (GameObject part in parts)
				foreach (Component c in part.components.ToArray())
					if (c is MonoBehaviour m) m.Send("OnDestroy");
			foreach (GameObject part in parts)
			{
				MarkDestroyed(part);
				objects.Remove(part);
			}
			colliders.RemoveAll(c => c.destroyed);
			routines.RemoveAll(r => !r.owner);
			Transform parent = g.transform.parent;
			if (!ReferenceEquals(parent, null)) parent.children.Remove(g.transform);
		}

		static List<GameObject> Hierarchy(GameObject g)
		{
			var list = new List<GameObject> { g };
			foreach (Transform child in g.transform.children) list.AddRange(Hierarchy(child.gameObject));
			return list;
		}

		// Copies an object with its children and components into the scene, named "<name>(Clone)";
		// references that point into the copied hierarchy point at the copy's own objects.
		internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			copy.transform.localScale = source.transform.lossyScale;
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component made = copy.AddComponent(c.GetType());
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
			{
				SetParentLocal(CopyTree(child.gameObject, map).transform, copy.transform);
			}
			return copy;
		}

		static void SetParentLocal(Transform child, Transform parent)
		{
			Vector3 p = child.localPosition; Quaternion q = child.localRotation; Vector3 s = child.localScale;
			child.parent = parent;
			child.localPosition = p; child.localRotation = q; child.localScale = s;
		}

		// Engine components keep all their state; scripts keep their public fields, as Unity
		// serialises them.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (script ? 0 : BindingFlags.NonPublic);
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly) continue;
					object value = f.GetValue(from);
					if (value is Material m) value = new Material { mainTexture = m.mainTexture, color = m.color, name = m.name };
					else if (value is Object o && map.TryGetValue(o, out Object mine)) value = mine;
					f.SetValue(to, value);
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}
	}
}
