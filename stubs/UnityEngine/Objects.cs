/*
 * Stands in for the Unity engine: objects, components, transforms, messages and coroutines.
 * Only the members the game calls are here, plus the host API in Host.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextInstanceID = 1;
		readonly int instanceID = nextInstanceID++;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceID; }

		static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && isNull(this); }

		public override int GetHashCode() { return instanceID; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here: a component throws an InvalidCastException,
			// which Unity accepts. The rotation argument is also ignored, whereas Unity applies
			// it.
			GameObject clone = ((GameObject)original).cloneTree(null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			return clone;
		}

		/// <summary>Takes effect at the end of the frame, for the object's children too.</summary>
		public static void Destroy(Object target)
		{
			if (!isNull(target)) Host.pendingDestroy.Add(target);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isTemplate;
		public int layer;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => !o.destroyed && !o.isTemplate && o.name == name);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// No Awake or OnEnable is sent here, unlike Unity, which calls Awake as the component
			// is added. Scripts first hear from the host at Start.
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>Reaches this object and all its descendants: every component with an instance method of that name.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject target in selfAndDescendants())
			{
				foreach (Component component in target.components.ToList())
				{
					if (component.destroyed) continue;
					MethodInfo method = Host.findMethod(component.GetType(), methodName);
					if (method == null) continue;
					received = true;
					object[] arguments = method.GetParameters().Length == 1 ? new[] { parameter } : new object[0];
					Host.invoke(component, method, arguments);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		internal List<GameObject> selfAndDescendants()
		{
			List<GameObject> all = new List<GameObject> { this };
			foreach (Transform child in transform.children.ToList())
			{
				if (!child.gameObject.destroyed) all.AddRange(child.gameObject.selfAndDescendants());
			}
			return all;
		}

		internal GameObject cloneTree(Transform parent)
		{
			GameObject clone = new GameObject(name);
			clone.layer = layer;
			clone.transform.position = transform.position;
			clone.transform.parent = parent;
			foreach (Component component in components)
			{
				if (component is Transform) continue;
				Component copy = component.copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.cloneTree(clone.transform);
			}
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public Component GetComponent(string type) { return gameObject.GetComponent(type); }

		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }

		public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }

		/// <summary>
		/// This is a shallow copy, so reference-typed fields of a clone point at the same objects
		/// as the original's. Unity, by contrast, remaps references that fall inside the copied
		/// hierarchy.
		/// </summary>
		internal Component copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal int startFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Runs to the first yield at once, then resumes once a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The value a routine yields is ignored, and it always resumes on the next frame.
			// Unity, by contrast, honours yield instructions such as WaitForSeconds.
			Coroutine coroutine = new Coroutine { routine = routine, startFrame = Host.frameCount };
			if (routine.MoveNext()) coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!ReferenceEquals(value, null)) value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count(c => !c.gameObject.destroyed); } }

		public IEnumerator GetEnumerator() { return children.Where(c => !c.gameObject.destroyed).ToList().GetEnumerator(); }
	}
}
