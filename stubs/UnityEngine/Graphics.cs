// Stands in for Unity's Camera, renderers, materials, textures, Gizmos, Animation and audio
// (the art and sounds are missing: these hold what the scripts set and play).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;      // vertical, degrees
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public bool orthographic;
		public float orthographicSize = 5;

		/// <summary>
		/// The camera always fills the whole screen in this stub, which has no viewport rect.
		/// Unity's pixelWidth and pixelHeight follow the camera's rect instead.
		/// </summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		// The first enabled camera tagged "MainCamera" on an active object
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera> ();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Half the view's height at distance z
		float HalfHeight (float z) { return orthographic ? orthographicSize : Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		// position.z: distance from the camera along its forward
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float h = HalfHeight (position.z);
			Vector3 local = new Vector3 ((position.x / pixelWidth * 2 - 1) * h * aspect, (position.y / pixelHeight * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float h = HalfHeight (local.z);
			return new Vector3 ((local.x / (h * aspect) + 1) / 2 * pixelWidth, (local.y / h + 1) / 2 * pixelHeight, local.z);
		}

		// From the near plane, away from the camera
		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray (near, dir);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool instanced;

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

		// As in Unity, reading gives the renderer its own copy of the shared material
		public Material material
		{
			get
			{
				if (!instanced) {
					shared = shared != null ? new Material (shared) { name = shared.name + " (Instance)" } : new Material (Shader.Find ("Diffuse"));
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub. Unity's Shader.Find gives null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material (Shader shader) { this.shader = shader; name = ""; }

		public Material (Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			name = source.name;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.ARGB32;
		internal byte[] data;

		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : this (width, height) { this.format = format; }

		// Keeps the file's bytes; a PNG gives its size
		public bool LoadImage (byte[] bytes)
		{
			data = bytes;
			// Any bytes return true here, and only data with the PNG signature changes the size,
			// read big-endian from the IHDR width and height fields. Unity decodes PNG and JPG
			// data and returns false for bytes it cannot read.
			if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G') {
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			}
			return true;
		}
	}

	// Drawn only in the editor: nothing to do here
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine (Vector3 from, Vector3 to) { }
		public static void DrawWireSphere (Vector3 center, float radius) { }
		public static void DrawWireCube (Vector3 center, Vector3 size) { }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal bool playing;

		public string name;
		public float speed = 1;
		public float time;
		public float normalizedTime;
		public float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
		public float length { get { return clip != null ? clip.length : 0; } }
	}

	// Clips are missing art: a played clip plays until stopped or replaced; a queued one starts when none plays
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		List<string> queue = new List<string> ();

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this [string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue (name, out s)) {
					s = new AnimationState { name = name, wrapMode = wrapMode };
					states[name] = s;
				}
				return s;
			}
		}

		void NextQueued ()
		{
			foreach (AnimationState s in states.Values)
				if (s.playing)
					return;
			if (queue.Count > 0) {
				string next = queue[0];
				queue.RemoveAt (0);
				Begin (next);
			}
		}

		void Begin (string name)
		{
			foreach (AnimationState s in states.Values)
				if (s.name != name)
					s.playing = s.enabled = false;
			AnimationState st = this[name];
			if (!st.playing)
				st.time = st.normalizedTime = 0;
			st.playing = st.enabled = true;
			st.weight = 1;
		}

		public bool isPlaying
		{
			get
			{
				NextQueued ();
				foreach (AnimationState s in states.Values)
					if (s.playing)
						return true;
				return false;
			}
		}

		public bool IsPlaying (string name)
		{
			NextQueued ();
			AnimationState s;
			return states.TryGetValue (name, out s) && s.playing;
		}

		public bool Play () { return clip != null && Play (clip.name); }
		/// <summary>
		/// The mode is ignored and every other state stops, whatever its layer, where Unity's
		/// StopSameLayer stops only states on the same layer. A name with no clip still returns
		/// true, where Unity returns false.
		/// </summary>
		public bool Play (string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			queue.Clear ();
			Begin (animation);
			return true;
		}

		/// <summary>
		/// This switches at once with no blend over fadeLength, unlike Unity's CrossFade, which
		/// fades the clips in and out.
		/// </summary>
		public void CrossFade (string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play (animation, mode); }

		public AnimationState PlayQueued (string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (queue == QueueMode.PlayNow)
				Play (animation, mode);
			else {
				this.queue.Add (animation);
				NextQueued ();
			}
			return this[animation];
		}

		public AnimationState CrossFadeQueued (string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			return PlayQueued (animation, queue, mode);
		}

		public void Stop ()
		{
			queue.Clear ();
			foreach (AnimationState s in states.Values)
				s.playing = s.enabled = false;
		}

		public void Stop (string name)
		{
			queue.Remove (name);
			AnimationState s;
			if (states.TryGetValue (name, out s))
				s.playing = s.enabled = false;
		}

		internal override void EngineEnable ()
		{
			if (playAutomatically && clip != null && !isPlaying)
				Play ();
		}

		internal override void EngineDisable () { Stop (); }

		internal override void Cloned ()
		{
			states = new Dictionary<string, AnimationState> ();
			queue = new List<string> ();
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;     // seconds
	}

	// Plays in real time: a clip that does not loop stops after its length
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		public bool mute;
		public bool playOnAwake = true;
		bool playing;
		double startedAt, oneShotEnd = -1;

		public bool isPlaying
		{
			get
			{
				double now = Time.realTime;
				bool main = playing && clip != null && (loop || now < startedAt + clip.length);
				return main || now < oneShotEnd;
			}
		}

		public float time { get { return playing && clip != null ? (float)((Time.realTime - startedAt) % clip.length) : 0; } }

		public void Play ()
		{
			playing = true;
			startedAt = Time.realTime;
		}

		public void Stop ()
		{
			playing = false;
			oneShotEnd = -1;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale = 1)
		{
			if (clip != null)
				oneShotEnd = Math.Max (oneShotEnd, Time.realTime + clip.length);
		}

		internal override void EngineEnable ()
		{
			if (playOnAwake && clip != null)
				Play ();
		}

		internal override void EngineDisable () { Stop (); }

		internal override void Cloned () { Stop (); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
}
