/*
 * Stands in for the Unity engine's camera, GL drawing, application, logging, resources and WWW.
 * The camera looks straight down; GL only counts the triangles drawn; WWW does its request in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>Looks straight down from transform.position with fieldOfView degrees vertically.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				return Host.objects.Where(o => !o.destroyed && !o.isTemplate).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			}
		}

		float pixelsPerUnit(float height)
		{
			return Screen.height * 0.5f / (height * (float)Math.Tan(fieldOfView * Math.PI / 360));
		}

		/// <summary>World x maps to screen x and world z to screen y; z of the result is the height above the point.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float height = eye.y - position.y;
			float scale = pixelsPerUnit(height);
			return new Vector3(Screen.width * 0.5f + (position.x - eye.x) * scale, Screen.height * 0.5f + (position.z - eye.z) * scale, height);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float scale = pixelsPerUnit(position.z);
			return new Vector3(eye.x + (position.x - Screen.width * 0.5f) / scale, eye.y - position.z, eye.z + (position.y - Screen.height * 0.5f) / scale);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = transform.position, direction = Vector3.Normalize(ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position) };
		}
	}

	/// <summary>Counts the triangles drawn for the host.</summary>
	public static class GL
	{
		public const int TRIANGLES = 4;
		static int mode;
		static int vertices;

		public static void PushMatrix() { }

		public static void PopMatrix() { }

		public static void LoadOrtho() { }

		public static void Begin(int drawMode)
		{
			mode = drawMode;
			vertices = 0;
		}

		public static void Color(Color color) { }

		public static void Vertex(Vector3 vertex) { vertices++; }

		public static void End()
		{
			if (mode == TRIANGLES) Host.triangles += vertices / 3;
			vertices = 0;
		}
	}

	public static class Application
	{
		/// <summary>The game's data folder, set by the host.</summary>
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();

		public static void Quit() { Host.quitRequested = true; }

		public static void OpenURL(string url)
		{
			Host.openedUrls.Add(url);
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { write(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { write("Error: " + message); }

		static void write(string line)
		{
			Host.log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Resources
	{
		/// <summary>dataPath/Resources/path with .txt, .png, .jpg or .ttf; null when absent.</summary>
		public static Object Load(string path)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(basePath + ".txt")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(basePath + ".txt") };
			foreach (string extension in new[] { ".png", ".jpg" })
			{
				if (File.Exists(basePath + extension)) return Texture2D.fromPng(File.ReadAllBytes(basePath + extension), basePath + extension);
			}
			if (File.Exists(basePath + ".ttf")) return new Font { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
	}

	/// <summary>Does its request in the constructor: file:// reads the file, http:// GETs or POSTs the form.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url;
		byte[] bytes;
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				HttpResponseMessage response = client.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
				bytes = new byte[0];
			}
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture { get { return error == null ? Texture2D.fromPng(bytes, new Uri(url).AbsolutePath) : null; } }
	}
}
