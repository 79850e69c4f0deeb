/*
 * Stands in for the Unity engine's plain data types: vectors, colours, rects, maths, screen, time,
 * input, layers, and the assets and components the game touches (textures, fonts, materials,
 * audio, renderer, collider).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && this == v; }

		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Normalize(Vector3 value)
		{
			float length = value.magnitude;
			return length > 1e-5f ? value / length : zero;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public override bool Equals(object other) { return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }

		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1; }

	}

	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }

	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Sin(float f) { return (float)Math.Sin(f); }

		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static int Min(int a, int b) { return Math.Min(a, b); }

		public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
	}

	public static class Screen
	{
		/// <summary>
		/// This stub always reports a 1024 by 768 screen, whereas Unity gives the current size of
		/// the game view or window; the camera stub's centre and scale, and every screen position
		/// in the tests, follow from these two numbers.
		/// </summary>
		public static int width { get { return 1024; } }

		public static int height { get { return 768; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float timeSinceLevelLoad { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	public static class Input
	{
		/// <summary>From the last mouse input, with its origin at the bottom left.</summary>
		public static Vector3 mousePosition { get; internal set; }
	}

	public static class LayerMask
	{
		public static List<string> layerNames = new List<string>();

		public static int NameToLayer(string layerName) { return layerNames.IndexOf(layerName); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>A texture sized from a PNG's header and named after its file, or null for other data.</summary>
		internal static Texture2D fromPng(byte[] data, string fileName)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
			Texture2D texture = new Texture2D(bigEndian(data, 16), bigEndian(data, 20));
			texture.name = System.IO.Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(fileName));
			return texture;
		}

		static int bigEndian(byte[] data, int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
	}

	public class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;

		/// <summary>
		/// Always returns true in this stub and sets nothing up for drawing, whereas Unity returns
		/// false when the pass should not be rendered.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	/// <summary>No physics: a ray never hits.</summary>
	public class Collider : Component
	{
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	/// <summary>Prints the clip it plays.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		/// <summary>
		/// Does nothing in this stub, whereas Unity stops the clip the source is playing.
		/// </summary>
		public void Stop() { }

		public void PlayOneShot(AudioClip clip) { Debug.Log("Playing " + (clip == null ? "nothing" : clip.name)); }
	}
}
