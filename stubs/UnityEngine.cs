// Stand-in for the Unity engine: the objects, components and frame loop that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Live().OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public bool activeSelf = true;
		internal readonly List<Component> Components = new List<Component>();

		public GameObject()
		{
			Engine.Objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			Components.Add(component);
			if (activeSelf)
			{
				Engine.Enable(component);
			}
			return component;
		}

		public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			bool enable = value && !activeSelf;
			activeSelf = value;
			if (enable)
			{
				// Each activation reruns Awake on every component, unlike Unity, which calls Awake
				// once per component and only OnEnable on later activations.
				Components.ToList().ForEach(Engine.Enable);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private Transform _parent;
		private readonly List<Transform> _children = new List<Transform>();

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}

		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		public void SetParent(Transform parent)
		{
			Vector3 world = position;
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
			position = world;
		}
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

		public static Vector3 zero => new Vector3(0f, 0f, 0f);

		public static Vector3 one => new Vector3(1f, 1f, 1f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
		}
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
	}

	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();

		public static void Frame(float seconds)
		{
			// Only Update is called each frame, whereas Unity also calls Start before a
			// component's first Update.
			foreach (Component component in Live().ToList())
			{
				Call(component, "Update");
			}
			DG.Tweening.Tween.Step(seconds);
		}

		public static void Unload()
		{
			Objects.Clear();
			DG.Tweening.Tween.Running.Clear();
		}

		/// <summary>
		/// Only each object's own activeSelf counts, so components under an inactive parent still
		/// update, unlike Unity.
		/// </summary>
		internal static IEnumerable<Component> Live() => Objects.Where(o => o.activeSelf).SelectMany(o => o.Components);

		internal static void Enable(Component component)
		{
			Call(component, "Awake");
			Call(component, "OnEnable");
		}

		private static void Call(Component component, string name)
		{
			component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
		}
	}
}
