// Stand-in for the Unity engine (UnityEngine): game objects, their components and the ones the
// game's scripts call. Unity can't run here; this keeps only the members the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones a game object with a copy of each of its components; each copied behaviour
		// is woken as Unity wakes a new one.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.layer = source.layer;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform)) copy.Attach((Component)c.MemberwiseClone());
			}
			foreach (Transform child in source.transform.children)
			{
				((GameObject)Instantiate(child.gameObject, child.position, child.rotation)).transform.parent = copy.transform;
			}
			return copy;
		}

		// The scripts destroy only whole game objects.
		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour) FrameLoop.Remove((MonoBehaviour)c);
			}
			go.components.Clear();
			GameObject.live.Remove(go);
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public int layer;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			live.Add(this);
		}

		public static GameObject Find(string name)
		{
			return live.Find(go => go.name == name);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) FrameLoop.Add((MonoBehaviour)c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		// The object itself first, then its children's hierarchies in order.
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++)
			{
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();

		// Only the parent's list of children is kept: GetComponentInChildren and Instantiate read it.
		public Transform parent
		{
			set { value.children.Add(this); }
		}

		public void Rotate(Vector3 eulers)
		{
			rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;

		// Normals are for the renderer, which the stand-in does not have.
		public void RecalculateNormals()
		{
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
