/*
 * Stand-in for Unity's built-in components and assets (not Unity's code): renderers, materials,
 * particles, the Animator, audio, cameras and textures. Nothing is drawn: each keeps the state
 * that the scripts write and read back, and textures hold real pixels that encode to real PNGs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color;
			mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial = new Material();
		[NonSerialized] bool instanced;
		// As in Unity, reading material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();
		public int positionCount
		{
			get => positions.Count;
			set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
		}
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		HashSet<string> triggers = new HashSet<string>();
		internal List<(string trigger, string method, float delay)> events = new List<(string, string, float)>();
		public bool isPlayback { get; private set; }
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		// A trigger that has an event attached is taken by its transition: the event's method is sent
		// to this object after the delay.
		public void SetTrigger(string name)
		{
			triggers.Add(name);
			foreach (var e in events.Where(e => e.trigger == name))
			{
				triggers.Remove(name);
				Engine.SendLater(gameObject, e.method, e.delay);
			}
		}
		public void ResetTrigger(string name) => triggers.Remove(name);
		public void StartPlayback() => isPlayback = true;
		public void StopPlayback() => isPlayback = false;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length => (float)samples / frequency;
		/// <summary>
		/// channels and stream are ignored, and the clip holds no sample data, only a sample count
		/// and rate for its length; in Unity the created clip holds samples that SetData fills.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
	}

	/// <summary>Plays its clip for the clip's length on the engine's unscaled clock.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		[NonSerialized] float startedAt = -1f;
		float Elapsed => Time.realtimeSinceStartup - startedAt;
		public bool isPlaying => startedAt >= 0f && clip != null && (loop || Elapsed < clip.length);
		public int timeSamples
		{
			get => isPlaying ? (int)(Elapsed * clip.frequency) % Math.Max(1, clip.samples) : 0;
			set { if (isPlaying) startedAt = Time.realtimeSinceStartup - (float)value / clip.frequency; }
		}
		public void Play() => startedAt = Time.realtimeSinceStartup;
		public void Stop() => startedAt = -1f;
	}

	public class Camera : Behaviour
	{
		static List<Camera> all = new List<Camera>();
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		public Camera() { all.Add(this); }
		internal static void ResetAll() => all.Clear();
		public static Camera main => all.FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject != null && !c.gameObject.isPrefab
			&& c.gameObject.activeInHierarchy && c.tag == "MainCamera");
		/// <summary>Nothing is drawn: the target is filled with the background colour.</summary>
		public void Render() => targetTexture?.Fill(backgroundColor);
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		internal Color[] pixels;
		internal void Fill(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width; this.height = height; this.depth = depth;
			pixels = new Color[width * height];
		}
		/// <summary>
		/// Create only reports success, whereas in Unity it allocates the texture on the GPU.
		/// </summary>
		public bool Create() => true;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// format and mipmap are ignored, and every texture keeps one Color per pixel, whereas in
		/// Unity the format decides how pixels are stored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		/// <summary>Copies from RenderTexture.active; the rectangle starts at the bottom-left corner.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (dx >= width || dy >= height) continue;
					pixels[dy * width + dx] = from != null && sx < from.width && sy < from.height ? from.pixels[sy * from.width + sx] : Color.black;
				}
		}
		/// <summary>
		/// Apply does nothing here because pixels are read straight from the array; in Unity it
		/// uploads changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp(v, 0f, 1f) * 255f));
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			Put(header, 0, width); Put(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			Put(len, 0, data.Length);
			uint c = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			Put(crc, 0, (int)~c);
			s.Write(len); s.Write(body); s.Write(crc);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit = 100f;
	}

	/// <summary>A 3D collider; the host delivers its OnTriggerEnter messages.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
}
