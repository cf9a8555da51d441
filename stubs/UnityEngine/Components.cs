// Stand-in for the Unity engine (UnityEngine): camera, picking, colliders and plain state-only components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f;
		public bool orthographic;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.AllObjects())
					if (g.tagName == "MainCamera" && g.activeInHierarchy)
						foreach (Component c in g.comps) if (c is Camera && ((Camera)c).en) return (Camera)c;
				return null;
			}
		}
		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hh = HalfHeight(l.z), hw = hh * aspect;
			if (hh == 0) hh = hw = 1e-6f;
			return new Vector3((l.x / hw + 1f) * 0.5f * Screen.width, (l.y / hh + 1f) * 0.5f * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
			float hh = HalfHeight(p.z), hw = hh * aspect;
			return transform.position + transform.rotation * new Vector3((p.x * 2f - 1f) * hw, (p.y * 2f - 1f) * hh, p.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(orthographic ? near : transform.position, dir);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			// The ray is not tested against any geometry here: the hit is the collider on
			// EngineHost.PointerTarget, placed where its bounds centre projects onto the ray,
			// whereas Unity's Raycast returns the nearest collider the ray crosses.
			GameObject g = EngineHost.PointerTarget;
			if (g == null || !g.activeInHierarchy) return false;
			Collider c = g.GetComponent<Collider>();
			if (c == null || !c.enabled) return false;
			Vector3 p = c.bounds.center;
			float d = Vector3.Dot(p - ray.origin, ray.direction);
			hitInfo.collider = c; hitInfo.distance = d; hitInfo.point = ray.GetPoint(d);
			return true;
		}
	}

	public class Collider : Component
	{
		[SerializeField] internal bool en = true;
		public bool enabled { get { return en; } set { en = value; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize);
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}
	public class MeshCollider : Collider { }
	public class CharacterController : Collider
	{
		// No floor is modelled: the controller walks on the level it stands on and never falls below it.
		public void Move(Vector3 motion) { transform.position += new Vector3(motion.x, Mathf.Max(motion.y, 0f), motion.z); }
	}
	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool en = true;
		[NonSerialized] internal bool visible;
		[SerializeField] Material mat;
		public bool enabled { get { return en; } set { en = value; } }
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		/// <summary>
		/// The bounds here are a unit box scaled by lossyScale at the transform's position, whereas
		/// Unity's bounds enclose the rendered mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, lossySize); } }
		Vector3 lossySize { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class Light : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		/// <summary>
		/// Play and Stop both do nothing here, so no sound plays.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		/// <summary>
		/// The value here is seconds since Play times speed, whereas in Unity normalizedTime is the
		/// fraction of the state's length and reaches 1 at the end of one pass.
		/// </summary>
		public float normalizedTime { get { return time; } }
		public bool IsName(string name) { return hash == Animator.StringToHash(name); }
	}

	// An animation clip's event (clips are art, so a view lists them on the Animator): `time` seconds into the
	// state named `state`, the Animator sends functionName(stringParameter) to its object.
	[Serializable]
	public class AnimationEvent { public string state, functionName, stringParameter; public float time; }

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		[NonSerialized] int state;
		[NonSerialized] float time;
		static List<Animator> playing = new List<Animator>();

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name) h = unchecked(h * 31 + c);
			return h;
		}
		public void Play(int stateNameHash) { state = stateNameHash; time = 0; if (!playing.Contains(this)) playing.Add(this); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { hash = state, time = time };
		}

		internal static void Advance(float dt)
		{
			playing.RemoveAll(a => a.destroyed);
			foreach (Animator a in playing.ToArray())
			{
				if (!a.en || !a.go.activeInHierarchy) continue;
				float from = a.time;
				a.time += dt * a.speed;
				foreach (AnimationEvent e in a.events)
					if (StringToHash(e.state) == a.state && e.time > from && e.time <= a.time)
						a.go.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
