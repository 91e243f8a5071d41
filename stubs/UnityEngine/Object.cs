// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		internal bool destroyed;
		public string name { get; set; }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID () { return instanceId; }

		public static bool operator == (Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) {
				return an && bn;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return instanceId; }
		/// <summary>
		/// Unity prints the type's full name, such as UnityEngine.GameObject, where this stub
		/// prints only the short name.
		/// </summary>
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		/// <summary>
		/// The delay t is ignored, so the object is queued at once, while Unity waits t seconds
		/// before destroying it.
		/// </summary>
		public static void Destroy (Object o, float t = 0f)
		{
			if ((object)o == null) {
				return;
			}
			PlayerLoop.destroyQueue.Add (o);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, while Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate (Object o, bool allowDestroyingAssets = false)
		{
			if ((object)o != null) {
				o.DestroyNow ();
			}
		}

		internal virtual void DestroyNow ()
		{
			destroyed = true;
		}

		/// <summary>
		/// This is empty in this stub, while Unity keeps the object alive across a scene load.
		/// </summary>
		public static void DontDestroyOnLoad (Object o)
		{
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }

		public static T Instantiate<T> (T original, Transform parent) where T : Object
		{
			T o = Instantiate (original);
			GameObject go = o is Component ? (o as Component).gameObject : o as GameObject;
			if (go != null && parent != null) {
				go.transform.SetParent (parent, false);
			}
			return o;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate (original);
			GameObject go = o is Component ? (o as Component).gameObject : o as GameObject;
			if (go != null) {
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return o;
		}

		public static Object Instantiate (Object original)
		{
			if (original is GameObject) {
				return GameObject.Clone ((GameObject)original);
			}
			if (original is Component) {
				GameObject go = GameObject.Clone (((Component)original).gameObject);
				return go.GetComponent (original.GetType ());
			}
			Object copy = (Object)original.MemberwiseClone ();
			copy.instanceId = ++nextId;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in GameObject.all) {
				if (!go.destroyed && go.activeInHierarchy) {
					Component c = go.GetComponent (type);
					if (c != null) {
						return c;
					}
				}
			}
			return null;
		}
	}

	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public partial class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool isAsset;
		bool active = true;
		/// <summary>
		/// Any int is accepted as the layer and any string as the tag in this stub. Unity rejects a
		/// layer outside 0 to 31 and throws for a tag not defined in the tag manager.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; }

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			tag = "Untagged";
			Transform t = types != null && Array.IndexOf (types, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			t.gameObject = this;
			components.Add (t);
			all.Add (this);
			foreach (Type type in types) {
				if (type != typeof(RectTransform)) {
					AddComponent (type);
				}
			}
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (!active || destroyed || isAsset) {
					return false;
				}
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value)
		{
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was != now) {
				PlayerLoop.ActiveChanged (this, now);
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			if (c is Transform) {
				Transform old = transform;
				c.gameObject = this;
				components [0] = c;
				((Transform)c).CopyFrom (old);
				return c;
			}
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			foreach (object a in type.GetCustomAttributes (typeof(RequireComponent), true)) {
				Type req = ((RequireComponent)a).m_Type0;
				if (req != null && GetComponent (req) == null) {
					AddComponent (req);
				}
			}
			if (activeInHierarchy) {
				PlayerLoop.Awaken (c);
			}
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof(T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType (c)) {
					return c;
				}
			}
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && c.GetType ().Name == type) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components) {
				if (!c.destroyed && c is T) {
					list.Add ((T)(object)c);
				}
			}
			return list.ToArray ();
		}

		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all [0] : default(T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> list = new List<T> ();
			Collect (this, list, includeInactive);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeSelf) {
				return;
			}
			foreach (Component c in go.components) {
				if (!c.destroyed && c is T) {
					list.Add ((T)(object)c);
				}
			}
			foreach (Transform child in go.transform.children) {
				Collect (child.gameObject, list, includeInactive);
			}
		}

		public T GetComponentInParent<T> ()
		{
			// Inactive GameObjects are searched too, while Unity's GetComponentInParent without
			// includeInactive returns components only from active GameObjects.
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) {
					return c;
				}
			}
			return default(T);
		}

		/// <summary>
		/// options is ignored, so a missing receiver goes unreported. With RequireReceiver, Unity
		/// logs an error when no component has the method.
		/// </summary>
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && !c.destroyed) {
					PlayerLoop.Invoke (c, methodName, value == null ? null : new object[] { value });
				}
			}
		}

		public void SendMessage (string methodName, SendMessageOptions options)
		{
			SendMessage (methodName, null, options);
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in all.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				if (name.IndexOf ('/') < 0 ? go.name == name : go.transform.parent == null && go.transform.Find (name.Substring (name.IndexOf ('/') + 1)) != null && go.name == name.Substring (0, name.IndexOf ('/'))) {
					return name.IndexOf ('/') < 0 ? go : go.transform.Find (name.Substring (name.IndexOf ('/') + 1)).gameObject;
				}
			}
			return null;
		}

		internal override void DestroyNow ()
		{
			if (destroyed) {
				return;
			}
			foreach (Transform child in transform.children.ToArray ()) {
				child.gameObject.DestroyNow ();
			}
			bool live = activeInHierarchy;
			foreach (Component c in components.ToArray ()) {
				PlayerLoop.Dispose (c, live);
			}
			destroyed = true;
			if (transform.parent != null) {
				transform.parent.children.Remove (transform);
			}
			all.Remove (this);
		}

		internal static GameObject Clone (GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject copy = CloneTree (original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields (pair.Key, pair.Value, map);
				}
			}
			if (copy.activeInHierarchy) {
				PlayerLoop.ActiveChanged (copy, true);
			}
			return copy;
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject (src.name);
			go.active = src.active;
			go.layer = src.layer;
			go.tag = src.tag;
			map [src] = go;
			Transform t = src.transform;
			if (t is RectTransform) {
				go.components [0] = (Component)Activator.CreateInstance (t.GetType (), true);
				go.components [0].gameObject = go;
			}
			go.transform.CopyFrom (t);
			map [t] = go.transform;
			if (parent != null) {
				go.transform.parent = parent;
			}
			for (int i = 1; i < src.components.Count; i++) {
				Component c = (Component)Activator.CreateInstance (src.components [i].GetType (), true);
				c.gameObject = go;
				c.name = src.components [i].name;
				go.components.Add (c);
				map [src.components [i]] = c;
			}
			foreach (Transform child in t.children) {
				CloneTree (child.gameObject, go.transform, map);
			}
			return go;
		}

		static bool Serialized (FieldInfo f)
		{
			if (!f.IsPublic && !f.IsDefined (typeof(SerializeField)) || f.IsDefined (typeof(NonSerializedAttribute)) || f.IsInitOnly) {
				return false;
			}
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType () : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof(List<>) ? f.FieldType.GetGenericArguments () [0] : f.FieldType;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom (t) || t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined (typeof(SerializableAttribute), false);
		}

		static void CopyFields (object src, object dst, Dictionary<object, object> map)
		{
			for (Type type = src.GetType (); type != typeof(Component); type = type.BaseType) {
				if (type == typeof(MonoBehaviour)) {
					continue;
				}
				foreach (FieldInfo f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (type.Assembly != typeof(Object).Assembly && !Serialized (f)) {
						continue;
					}
					object v = f.GetValue (src);
					object mapped;
					if (v != null && map.TryGetValue (v, out mapped)) {
						v = mapped;
					}
					f.SetValue (dst, v);
				}
			}
		}
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public Component GetComponent (string type) { return gameObject.GetComponent (type); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }

		internal override void DestroyNow ()
		{
			if (destroyed) {
				return;
			}
			if (this is Transform) {
				gameObject.DestroyNow ();
				return;
			}
			PlayerLoop.Dispose (this, gameObject.activeInHierarchy);
			gameObject.components.Remove (this);
		}
	}

	public partial class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) {
					return;
				}
				_enabled = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && ((MonoBehaviour)this).awoken) {
					PlayerLoop.Invoke (this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine> ();

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine (this, routine);
			coroutines.Add (c);
			c.Step ();
			return c;
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine ((IEnumerator)PlayerLoop.Invoke (this, methodName, null));
		}

		public void StopCoroutine (Coroutine routine)
		{
			if (routine != null) {
				routine.done = true;
				coroutines.Remove (routine);
			}
		}

		public void StopCoroutine (IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.root == routine) {
					StopCoroutine (c);
				}
			}
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in coroutines) {
				c.done = true;
			}
			coroutines.Clear ();
		}

		public void Invoke (string methodName, float time)
		{
			StartCoroutine (InvokeLater (methodName, time));
		}

		IEnumerator InvokeLater (string methodName, float time)
		{
			yield return new WaitForSeconds (time);
			PlayerLoop.Invoke (this, methodName, null);
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public partial class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		Transform _parent;
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		// As in the engine, any change of these raises hasChanged until someone clears it.
		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; hasChanged = true; } }
		public bool hasChanged { get; set; } = true;

		internal void CopyFrom (Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
			if (this is RectTransform && t is RectTransform) {
				((RectTransform)this).CopyRect ((RectTransform)t);
			}
		}

		public Transform parent {
			get { return _parent; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform p)
		{
			SetParent (p, true);
		}

		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) {
				_parent.children.Remove (this);
			}
			_parent = p;
			if (p != null) {
				p.children.Add (this);
			}
			// Only world position and rotation are kept. Unity also adjusts localScale so that the
			// world scale stays the same.
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			bool now = gameObject.activeInHierarchy;
			if (was != now) {
				PlayerLoop.ActiveChanged (gameObject, now);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		/// <summary>
		/// A root transform reports 0 in this stub, whereas Unity gives its index among the scene's
		/// root objects.
		/// </summary>
		public int GetSiblingIndex () { return _parent == null ? 0 : _parent.children.IndexOf (this); }

		public void SetSiblingIndex (int i)
		{
			// On a root transform this does nothing, while Unity reorders the scene's root
			// objects.
			if (_parent != null) {
				_parent.children.Remove (this);
				_parent.children.Insert (Mathf.Clamp (i, 0, _parent.children.Count), this);
			}
		}

		public void SetAsLastSibling () { SetSiblingIndex (int.MaxValue); }
		public void SetAsFirstSibling () { SetSiblingIndex (0); }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform found = null;
				foreach (Transform c in t.children) {
					if (c.gameObject.name == part) {
						found = c;
						break;
					}
				}
				if (found == null) {
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild (string path) { return Find (path); }

		public Vector3 lossyScale {
			get { return _parent == null ? localScale : Vector3.Scale (_parent.lossyScale, localScale); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint (localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			return position + rotation * Vector3.Scale (lossyScale, p);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate (Vector3 euler) { localRotation = localRotation * Quaternion.Euler (euler); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		/// <summary>
		/// The offset is added in the parent's space in this stub. Unity's Translate(Vector3)
		/// defaults to Space.Self and moves along the object's own rotated axes.
		/// </summary>
		public void Translate (Vector3 v) { localPosition += v; }
	}

	public partial class RectTransform : Transform
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent (Type t) { m_Type0 = t; }
	}
}
