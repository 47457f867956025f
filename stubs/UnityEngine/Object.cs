// Stand-in for the Unity engine (UnityEngine): the objects, components and transforms that the
// game's scripts use, behaving as Unity documents them. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a GameObject can be cloned in this stub; any other Object fails the cast, unlike
		/// Unity, which clones any Object.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);

		public static void Destroy(Object obj) => Engine.Destroy(obj);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, destroyed, live;
		internal bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
		internal bool inScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.inScene);

		public void SetActive(bool value)
		{
			active = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.Attach(this);
			components.Add(component);
			if (live && component is MonoBehaviour behaviour)
				Engine.Wake(behaviour);
			return component;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, options);

		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; private set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		internal void Attach(GameObject owner) => gameObject = owner;

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }

	public class Renderer : Behaviour { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		// Setting the parent appends the object as the last child.
		public Transform parent
		{
			get => mParent;
			set
			{
				// Reparenting keeps localPosition here, unlike Unity, which keeps the world
				// position.
				SetParent(value);
				Engine.Refresh(gameObject);
			}
		}

		internal void SetParent(Transform value)
		{
			mParent?.children.Remove(this);
			mParent = value;
			value?.children.Add(this);
		}

		public Vector3 position
		{
			// Adds parent positions only, ignoring rotation and scale, unlike Unity.
			get => mParent == null ? localPosition : mParent.position + localPosition;
			set => localPosition = mParent == null ? value : value - mParent.position;
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];
	}
}
