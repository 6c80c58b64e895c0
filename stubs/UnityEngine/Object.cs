// A plain stand-in for the Unity engine (not Unity itself): the object model, GameObject trees with
// their components, Instantiate as a deep copy and Destroy that takes an object out of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None, HideAndDontSave = 61 }

	public class Object
	{
		string _name = string.Empty;
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get { return _name; } set { _name = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be copied here and any other Object fails the cast; Unity also
		/// clones components and assets.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var copy = GameObject.CopyTree((GameObject)original, new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>
		/// Destruction is immediate here and anything but a GameObject is ignored; Unity waits
		/// until the end of the frame and also destroys components and assets.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var go = obj as GameObject;
			if (go == null)
			{
				return;
			}
			go.transform.parent = null;
			foreach (var t in go.GetComponentsInChildren<Transform>(true))
			{
				Host.objects.Remove(t.gameObject);
				t.gameObject.destroyed = true;
			}
		}

		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		readonly List<Component> _components = new List<Component>();
		bool _active = true;
		public int layer;

		public GameObject(string name) : this(name, new Transform()) { }

		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			Attach(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public bool activeSelf { get { return _active; } }
		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the scripts.
		/// </summary>
		public void SetActive(bool value) { _active = value; }

		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go._active)
			{
				return;
			}
			found.AddRange(go._components.OfType<T>());
			foreach (var child in go.transform.children)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		/// <summary>
		/// No Awake or OnEnable runs here, unlike Unity, which calls them on a script added to an
		/// active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			_components.Add(component);
			return component;
		}

		// Copies the tree; references to objects inside it (bones, root bone, children) point at the copies.
		internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = CopyNode(source, map);
			foreach (var component in map.Values.OfType<Component>())
			{
				for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = field.GetValue(component);
						if (value is Array array)
						{
							var copied = (Array)array.Clone();
							for (int i = 0; i < copied.Length; i++)
							{
								copied.SetValue(Mapped(copied.GetValue(i), map), i);
							}
							field.SetValue(component, copied);
						}
						else if (value is Events.UnityEvent)
						{
							// Listeners added by scripts are not copied, as in Unity.
							field.SetValue(component, new Events.UnityEvent());
						}
						else
						{
							field.SetValue(component, Mapped(value, map));
						}
					}
				}
			}
			return copy;
		}

		static object Mapped(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			return value is Object o && map.TryGetValue(o, out mapped) ? mapped : value;
		}

		static GameObject CopyNode(GameObject source, Dictionary<Object, Object> map)
		{
			var transform = (Transform)source.transform.Clone();
			transform.Unlink();
			var copy = new GameObject(source.name, transform) { _active = source._active, layer = source.layer };
			map[source] = copy;
			map[source.transform] = transform;
			foreach (var component in source._components.Skip(1))
			{
				map[component] = copy.Attach((Component)component.Clone());
			}
			foreach (var child in source.transform.children)
			{
				CopyNode(child.gameObject, map).transform.SetParent(transform, false);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// There is no rotation here, so world position is the parent's position plus the local
		/// position scaled by the parent's lossy scale; Unity also applies rotation.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set { localPosition = _parent == null ? value : Vector3.Divide(value - _parent.position, _parent.lossyScale); }
		}

		internal Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 position = this.position, scale = lossyScale;
			Detach();
			_parent = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			if (worldPositionStays)
			{
				localScale = parent == null ? scale : Vector3.Divide(scale, parent.lossyScale);
				this.position = position;
			}
		}

		internal void Detach()
		{
			if (_parent != null)
			{
				_parent.children.Remove(this);
			}
			_parent = null;
		}

		internal void Unlink()
		{
			_parent = null;
			children = new List<Transform>();
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (var part in path.Split('/'))
			{
				found = found?.children.FirstOrDefault(child => child.name == part);
			}
			return found;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
	}

	public class ScriptableObject : Object { }
}
