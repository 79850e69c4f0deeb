/*
 * Stands in for the Unity engine's player loop: the host API a start program or a test uses to
 * run frames, feed a click, a hover or typed text, and read what the last frame drew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One control or texture drawn by the last Repaint, in GUI pixels with a top left origin.</summary>
	public class DrawnItem
	{
		public string kind;
		public bool enabled;
		public Rect rect;
		public string tooltip;
		public string text;
		public Color background;

		public override string ToString()
		{
			return string.Join("\t", kind + (enabled ? "" : "-"), rect.x, rect.y, rect.width, rect.height, tooltip, text);
		}
	}

	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static int frameCount;
		static readonly Queue<Event> pendingEvents = new Queue<Event>();
		public static List<DrawnItem> drawn = new List<DrawnItem>();
		public static int triangles;
		public static bool quitRequested;
		public static List<string> log = new List<string>();
		public static List<Exception> errors = new List<Exception>();
		public static List<string> openedUrls = new List<string>();
		public static float timeStep = 0.1f;

		/// <summary>Empties the scene and all engine state, as loading a new scene does.</summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			pendingDestroy.Clear();
			pendingEvents.Clear();
			drawn = new List<DrawnItem>();
			triangles = 0;
			frameCount = 0;
			quitRequested = false;
			log.Clear();
			errors.Clear();
			openedUrls.Clear();
			Time.timeScale = 1f;
			Time.timeSinceLevelLoad = 0f;
			Time.deltaTime = 0f;
			Input.mousePosition = Vector3.zero;
			GUI.resetState();
			LayerMask.layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		}

		/// <summary>Marks an object and its children as a prefab: never started, updated or drawn, and not found by name.</summary>
		public static GameObject MakeTemplate(GameObject gameObject)
		{
			foreach (GameObject part in gameObject.selfAndDescendants()) part.isTemplate = true;
			return gameObject;
		}

		public static void Click(float x, float y)
		{
			Hover(x, y);
			pendingEvents.Enqueue(new Event { type = EventType.MouseDown, point = new Vector2(x, y) });
		}

		public static void Hover(float x, float y)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		}

		public static void Type(string text)
		{
			pendingEvents.Enqueue(new Event { type = EventType.KeyDown, typed = text, point = mouseGUIPoint() });
		}

		/// <summary>The mouse in GUI pixels, top left origin.</summary>
		internal static Vector2 mouseGUIPoint() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }

		/// <summary>
		/// One frame: Start for behaviours made before this frame, Update, coroutines, OnPostRender on
		/// the camera's object, OnGUI once per pending input event and once for Repaint, then the
		/// destroys asked for during the frame.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = timeStep * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<MonoBehaviour> behaviours = liveBehaviours();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started || !alive(behaviour)) continue;
				behaviour.started = true;
				send(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours) if (alive(behaviour)) send(behaviour, "Update");
			foreach (MonoBehaviour behaviour in behaviours) if (alive(behaviour)) resumeCoroutines(behaviour);

			triangles = 0;
			Camera camera = Camera.main;
			if (camera != null)
			{
				foreach (MonoBehaviour behaviour in camera.gameObject.components.OfType<MonoBehaviour>().Where(b => b.started).ToList())
				{
					send(behaviour, "OnPostRender");
				}
			}

			List<MonoBehaviour> drawers = behaviours.Where(b => b.started).ToList();
			while (pendingEvents.Count > 0) runGUI(drawers, pendingEvents.Dequeue());
			drawn = new List<DrawnItem>();
			runGUI(drawers, new Event { type = EventType.Repaint, point = mouseGUIPoint() });
			destroyPending();
		}

		static void runGUI(List<MonoBehaviour> drawers, Event guiEvent)
		{
			Event.current = guiEvent;
			foreach (MonoBehaviour behaviour in drawers)
			{
				if (!alive(behaviour)) continue;
				GUI.beginScript();
				send(behaviour, "OnGUI");
			}
		}

		static void resumeCoroutines(MonoBehaviour behaviour)
		{
			foreach (Coroutine coroutine in behaviour.coroutines.ToList())
			{
				if (coroutine.startFrame >= frameCount) continue;
				bool more = false;
				try
				{
					more = coroutine.routine.MoveNext();
				}
				catch (Exception e)
				{
					logException(e);
				}
				if (!more) behaviour.coroutines.Remove(coroutine);
			}
		}

		static List<MonoBehaviour> liveBehaviours()
		{
			return objects.Where(o => !o.destroyed && !o.isTemplate).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static bool alive(Component component) { return !component.destroyed && !component.gameObject.destroyed; }

		static void send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = findMethod(behaviour.GetType(), message);
			if (method != null && method.GetParameters().Length == 0) invoke(behaviour, method, new object[0]);
		}

		internal static MethodInfo findMethod(System.Type type, string name)
		{
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length == 0 ? 1 : 0)
					.FirstOrDefault();
				if (method != null) return method;
			}
			return null;
		}

		/// <summary>An exception thrown in a script's message is logged with its stack, and the frame goes on.</summary>
		internal static void invoke(Component target, MethodInfo method, object[] arguments)
		{
			try
			{
				method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				logException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				logException(e);
			}
		}

		static void logException(Exception e)
		{
			errors.Add(e);
			Debug.LogError(e.ToString());
		}

		static void destroyPending()
		{
			foreach (Object target in pendingDestroy.ToList())
			{
				if (target is GameObject gameObject)
				{
					foreach (GameObject part in gameObject.selfAndDescendants()) part.destroyed = true;
					gameObject.transform.parent = null;
				}
				else if (target is Component component)
				{
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}
			pendingDestroy.Clear();
			objects.RemoveAll(o => o.destroyed);
		}

		internal static void record(string kind, Rect rect, string tooltip, string text)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint) return;
			drawn.Add(new DrawnItem { kind = kind, enabled = GUI.enabled, rect = GUI.toScreen(rect), tooltip = tooltip ?? string.Empty, text = text ?? string.Empty, background = GUI.backgroundColor });
		}
	}
}
