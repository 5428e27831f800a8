// Stand-in for the engine (not rebuilt): its objects, components and scene hierarchy, with only what
// src/ and examples/Scene call. Engine.cs runs their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		public override string ToString ()
		{
			return name;
		}

		// Copies the original's object with its components and their field values, active.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored and only this object, not its children, is copied,
			// unlike Unity, which applies the rotation and clones the whole hierarchy.
			GameObject source = ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component part in source.GetComponents<Component>())
			{
				if (part is Transform)
					continue;
				copy.Attach((Component)part.MemberwiseClone());
			}
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			copy.Refresh();
			return copy.GetComponent(original.GetType());
		}

		// The scripts destroy whole objects only.
		public static void Destroy (Object obj, float t)
		{
			((GameObject)obj).destroyIn = t;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		private List<Component> components = new List<Component>();
		internal float destroyIn = float.PositiveInfinity;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			}
			Component component = Attach((Component)Activator.CreateInstance(type));
			Refresh();
			return component;
		}

		internal Component Attach (Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T> ()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T>().ToArray();
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			Refresh();
		}

		// Awake once, when first active in the hierarchy; OnEnable and OnDisable on each change, here
		// and below.
		internal void Refresh ()
		{
			bool on = Engine.loaded && activeInHierarchy && !destroyed;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				if (behaviour.enabledNow == on)
					continue;
				behaviour.enabledNow = on;
				if (on && !behaviour.awoken)
				{
					behaviour.awoken = true;
					Engine.Send(behaviour, "Awake");
				}
				Engine.Send(behaviour, on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in transform.children)
				child.gameObject.Refresh();
		}

		internal void Remove ()
		{
			destroyed = true;
			Refresh();
			foreach (Component component in components)
				component.destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool enabledNow;
		internal bool started;
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// This is a plain field, so moving a parent does not move its children, unlike Unity,
		/// where a child's world position follows its parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// The transform is not removed from an earlier parent's children, and a null
				// parent throws, unlike Unity, where reparenting moves the transform and null
				// unparents it.
				parentTransform = value;
				value.children.Add(this);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children[index];
		}
	}
}
