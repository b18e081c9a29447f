// A plain stand-in of the Unity engine (not Unity): the built-in components the scripts use.
// Nothing is drawn or played: each keeps the state that the scripts and the host read.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { return 1; } }
		public virtual int height { get { return 1; } }
	}

	public class Texture2D : Texture
	{
		readonly int w, h;
		readonly Color[] pixels;
		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[width * height]; }
		public override int width { get { return w; } }
		public override int height { get { return h; } }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		// Outside the texture the nearest edge pixel is read.
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)]; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public bool HasProperty(string propertyName) { return propertyName == "_Color"; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		// One material a renderer; a copied renderer gets its own.
		public Material material = new Material();
		public Material sharedMaterial { get { return material; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		// Nothing is heard: the clip set is the one playing.
		public void Play() { }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Collider : Component { }

	// A flat plane like Unity's Plane mesh: 10 by 10 units in its object's local x-z plane.
	public class MeshCollider : Collider { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.camera;
					if (c && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// A perspective camera of 60 degrees looking along its forward axis; z is the depth.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half = p.z * (float)Math.Tan(Math.PI / 6.0);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((p.x / (half * aspect) + 1f) * 0.5f * Screen.width, (p.y / half + 1f) * 0.5f * Screen.height, p.z);
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
		public static string LayerToName(int layer) { return layer == 0 ? "Default" : ""; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize(direction); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector2 textureCoord;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		// The nearest MeshCollider plane of a live object on a layer in the mask, hit from either side.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (MeshCollider c in Engine.colliders)
			{
				GameObject g = c.gameObject;
				if (g.destroyed || !g.inScene || (layerMask & (1 << g.layer)) == 0) continue;
				Transform t = c.transform;
				Quaternion rot = t.rotation;
				Vector3 normal = rot * Vector3.up;
				float facing = Vector3.Dot(ray.direction, normal);
				if (Math.Abs(facing) < 1e-6f) continue;
				Vector3 centre = t.position;
				float along = Vector3.Dot(centre - ray.origin, normal) / facing;
				if (along < 0f || along > distance || (found && along >= hitInfo.distance)) continue;
				Vector3 point = ray.origin + ray.direction * along;
				Vector3 scale = t.lossyScale;
				float lx = Vector3.Dot(point - centre, rot * new Vector3(1f, 0f, 0f)) / scale.x;
				float lz = Vector3.Dot(point - centre, rot * Vector3.forward) / scale.z;
				if (Math.Abs(lx) > 5f || Math.Abs(lz) > 5f) continue;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = point, distance = along, textureCoord = new Vector2(0.5f + lx / 10f, 0.5f + lz / 10f) };
			}
			return found;
		}
	}

	public static class Input
	{
		static readonly System.Collections.Generic.Dictionary<string, float> axes = new System.Collections.Generic.Dictionary<string, float>();
		// Set by the host: the pointer, in screen pixels.
		public static Vector3 mousePosition;
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public static class Application
	{
		public static int loadedLevel { get { return 0; } }
		// Reloads the level at the end of the step, through the loader that the host registered.
		public static void LoadLevel(int index) { Engine.reload = true; }
	}
}
