// Stand-in for Unity 4's UnityEngine.Object, GameObject and component base classes (the engine
// cannot be had here). Objects live in EngineLoop's scene; messages are sent by name as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>
		/// Destruction is immediate here, unlike Unity, which delays Destroy until after the
		/// current frame's update.
		/// </summary>
		public static void Destroy(Object obj) { DestroyImmediate(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if(obj is GameObject go)
			{
				foreach(Transform child in go.transform.children.ToArray())
					DestroyImmediate(child.gameObject);
				foreach(Component c in go.components.ToArray())
					Release(c);
				go.transform.parent = null;
				go.destroyed = true;
				EngineLoop.objects.Remove(go);
			}
			else if(obj is Component c)
			{
				c.gameObject.components.Remove(c);
				Release(c);
			}
		}

		// A behaviour that woke gets OnDestroy before it is gone.
		static void Release(Component c)
		{
			if(c is MonoBehaviour b && b.awoken)
				EngineLoop.Call(b, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>
		/// This does nothing here, unlike Unity, where the object survives loading another scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach(GameObject go in EngineLoop.objects)
				if(go.activeInHierarchy && go.GetComponent<T>() is T found)
					return found;
			return null;
		}

		// Copies the whole hierarchy; references among the copied objects point to the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, map);
			foreach(Object o in map.Values)
				for(Type t = o.GetType(); o is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(o);
						if(value is Object[] array)
						{
							Array remapped = (Array)array.Clone();
							for(int i = 0; i < array.Length; i++)
								if((object)array[i] != null && map.TryGetValue(array[i], out Object mapped))
									remapped.SetValue(mapped, i);
							f.SetValue(o, remapped);
						}
						else if(value is Object reference && map.TryGetValue(reference, out Object mapped))
							f.SetValue(o, mapped);
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// The copy is always activated, unlike Unity, where a copy of an inactive object stays
			// inactive.
			copy.SetActive(true);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.active = parent != null && source.active;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach(Component c in source.components)
				if(!(c is Transform))
				{
					Component clone = (Component)c.MemberwiseClone();
					clone.gameObject = go;
					if(clone is MonoBehaviour b)
						b.awoken = b.started = false;
					go.components.Add(clone);
					map[c] = clone;
				}
			foreach(Transform child in source.transform.children)
				Copy(child.gameObject, go.transform, map);
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if(!was && activeInHierarchy)
				EngineLoop.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			EngineLoop.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : Object
		{
			foreach(Component c in components)
				if(c is T found)
					return found;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Object
		{
			List<T> all = GetComponentsInChildren<T>();
			return all.Count > 0 ? all[0] : null;
		}

		internal List<T> GetComponentsInChildren<T>(List<T> found = null) where T : Object
		{
			found = found ?? new List<T>();
			foreach(Component c in components)
				if(c is T t)
					found.Add(t);
			foreach(Transform child in transform.children)
				child.gameObject.GetComponentsInChildren(found);
			return found;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach(Component c in components.ToArray())
				EngineLoop.Call(c, methodName, value);
		}

		/// <summary>
		/// Only whole names match here, unlike Unity, which also accepts a path with "/".
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineLoop.objects.Find(go => go.activeInHierarchy && go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return EngineLoop.objects.Find(go => go.activeInHierarchy && go.tag == tag);
		}
	}

	public class Component : Object
	{
		GameObject owner;

		// A destroyed component's object can no longer be reached, as in Unity.
		public GameObject gameObject
		{
			get { if(destroyed) throw new MissingReferenceException("The " + GetType().Name + " has been destroyed"); return owner; }
			internal set { owner = value; }
		}
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Object { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Object { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Object { return gameObject.GetComponentsInChildren<T>().ToArray(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { EngineLoop.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
	}
}
