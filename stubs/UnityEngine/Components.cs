/*
 * Stand-in for the Unity engine's built-in components and assets (headless: nothing is drawn or
 * heard): sprites and renderers, materials, light, camera, textures, sound (plays for its clip's
 * length), the audio mixer, particles (play for their duration), the Animator with a parameter to
 * clip table that the scene setup gives, and GUI.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Bounds bounds { get { return new Bounds(Vector3.zero, size); } }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetColor(string property, Color value) { colors[property] = value; }
		/// <summary>
		/// Does nothing here; in Unity it sets the texture's offset on the material.
		/// </summary>
		public void SetTextureOffset(string property, Vector2 offset) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		bool owned;
		/// <summary>As in Unity, reading it gives this renderer its own copy.</summary>
		public Material material
		{
			get
			{
				if (!owned) { own = own == null ? new Material() : new Material(own); owned = true; }
				return own;
			}
			set { own = value; owned = false; }
		}
		internal override Component CopyFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CopyFor(owner);
			r.owned = false;
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Active()) if (g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Treats the camera as orthographic and unrotated, unlike Unity, which uses its real
			// projection and rotation. For example, with size 5 on an 800 by 600 screen, w is
			// about 6.67, so screen point (800, 300) maps to the camera's x plus 6.67 and the
			// camera's y.
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * w, c.y + (p.y / Screen.height * 2f - 1f) * h, c.z + p.z);
		}
		public void Render() { }
	}

	public enum TextureFormat { RGB24, ARGB32 }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		/// <summary>
		/// Copies nothing here, unlike Unity, which reads pixels from the active render target into
		/// the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>A blank (black) PNG of this size.</summary>
		public byte[] EncodeToPNG()
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 3], 0, width * 3); }
			System.IO.MemoryStream z = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, width);
			BigEndian(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Plays for its clip's length (real time) unless it loops; no clip plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;
		float started;
		/// <summary>
		/// Pitch has no effect on how long the clip plays here; in Unity a higher pitch plays the
		/// clip faster.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Engine.realtime - started < clip.length); } }
		public void Play() { playing = true; started = Engine.realtime; }
		public void Stop() { playing = false; }
	}

	/// <summary>Plays for its duration (game time) unless it loops.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		bool playing;
		float started;
		public bool isPlaying { get { return playing && (loop || Time.time - started < duration); } }
		public void Play() { playing = true; started = Time.time; }
		public void Stop() { playing = false; }
	}

	public class AnimationClip : Object
	{
		public override string ToString() { return name + " (UnityEngine.AnimationClip)"; }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	/// <summary>
	/// The controller's part is a table the setup gives: the current clip is that of the first entry
	/// whose parameter is true, nonzero or the last trigger set, else the default clip.
	/// </summary>
	public class Animator : Behaviour
	{
		string defaultclip = "idle";
		List<KeyValuePair<string, string>> table = new List<KeyValuePair<string, string>>();
		Dictionary<string, int> values = new Dictionary<string, int>();
		string trigger;

		public void Table(string defaultclip, params (string parameter, string clip)[] entries)
		{
			this.defaultclip = defaultclip;
			foreach ((string parameter, string clip) e in entries) table.Add(new KeyValuePair<string, string>(e.parameter, e.clip));
		}
		internal override Component CopyFor(GameObject owner)
		{
			Animator a = (Animator)base.CopyFor(owner);
			a.values = new Dictionary<string, int>();
			a.trigger = null;
			return a;
		}
		public void SetBool(string name, bool value) { values[name] = value ? 1 : 0; }
		public void SetInteger(string name, int value) { values[name] = value; }
		/// <summary>
		/// The trigger stays set until another trigger replaces it; in Unity a transition consumes
		/// it.
		/// </summary>
		public void SetTrigger(string name) { trigger = name; }
		public bool GetBool(string name) { return values.TryGetValue(name, out int v) && v != 0; }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
		{
			string current = defaultclip;
			foreach (KeyValuePair<string, string> e in table)
			{
				if (e.Key == trigger || GetBool(e.Key)) { current = e.Value; break; }
			}
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = current } } };
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
