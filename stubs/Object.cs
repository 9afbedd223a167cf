// Stand-in for Unity: objects, game objects in a transform hierarchy, and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    internal bool destroyed;
    string objectName = "";
    public virtual string name { get { return objectName; } set { objectName = value; } }

    static bool Dead (Object o) { return (object)o == null || o.destroyed; }
    public static implicit operator bool (Object o) { return !Dead (o); }
    public static bool operator == (Object a, Object b)
    {
      if (Dead (a) || Dead (b)) return Dead (a) && Dead (b);
      return ReferenceEquals (a, b);
    }
    public static bool operator != (Object a, Object b) { return !(a == b); }
    public override bool Equals (object o) { return o is Object other ? this == other : o == null && Dead (this); }
    public override int GetHashCode () { return base.GetHashCode (); }

    public static void Destroy (Object o) { if (o) Engine.destroyQueue.Add (o); }
    public static void DestroyObject (Object o) { Destroy (o); }
    public static void DestroyImmediate (Object o) { Engine.DestroyNow (o); }

    public static Object[] FindObjectsOfType (Type type)
    {
      return Engine.Live<Component> ().FindAll (c => type.IsInstanceOfType (c)).ToArray ();
    }

    /// <summary>
    /// Copies every instance field below Component, private ones included, whereas Unity copies
    /// only serialized fields. The copying waits until the whole hierarchy is cloned so that
    /// references can point at the copies, and Awake runs on each cloned MonoBehaviour only after
    /// all fields are set.
    /// </summary>
    public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
    {
      var src = original as GameObject ?? (original as Component).gameObject;
      var map = new Dictionary<Object, Object> ();
      var copy = Clone (src, null, map);
      foreach (var pair in map)
        if (pair.Key is Component c && !(c is Transform)) CopyFields (c, (Component)pair.Value, map);
      copy.transform.localPosition = position;
      copy.transform.rotation = rotation;
      copy.name = src.name + "(Clone)";
      foreach (var o in map.Values)
        if (o is MonoBehaviour mb) Engine.Awaken (mb);
      return original is GameObject ? copy : map[original];
    }

    static GameObject Clone (GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
      var go = new GameObject (src.name) { tag = src.tag, layer = src.layer, active = src.active };
      map[src] = go;
      map[src.transform] = go.transform;
      go.transform.parent = parent;
      go.transform.localPosition = src.transform.localPosition;
      go.transform.rotation = src.transform.rotation;
      go.transform.localScale = src.transform.localScale;
      foreach (var c in src.components)
        if (!(c is Transform)) {
          var nc = (Component)Activator.CreateInstance (c.GetType ());
          nc.gameObject = go;
          go.components.Add (nc);
          map[c] = nc;
        }
      foreach (var child in src.transform.children) Clone (child.gameObject, go.transform, map);
      return go;
    }

    static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
    {
      for (var t = from.GetType (); t != typeof (Component); t = t.BaseType)
        foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          var v = f.GetValue (from);
          // Each Material field gets a new Material built from the old one, unlike Unity, which
          // keeps the reference to the same material. A reference to anything inside the copied
          // hierarchy is pointed at its copy, and every other reference stays shared.
          if (v is Material m) v = new Material (m);
          else if (v is Object o && map.ContainsKey (o)) v = map[o];
          f.SetValue (to, v);
        }
    }
  }

  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component> ();
    public string tag = "Untagged";
    public int layer;
    public bool active = true;
    public readonly Transform transform;

    public GameObject (string name)
    {
      this.name = name;
      transform = new Transform { gameObject = this };
      components.Add (transform);
      Engine.objects.Add (this);
    }

    internal bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public Component GetComponent (Type type)
    {
      foreach (var c in components) if (type.IsInstanceOfType (c) && !c.destroyed) return c;
      return null;
    }
    public Component GetComponent (string type)
    {
      foreach (var c in components) if (c.GetType ().Name == type && !c.destroyed) return c;
      return null;
    }
    public T GetComponent<T> () where T : Component { return GetComponent (typeof (T)) as T; }

    public Component[] GetComponentsInChildren (Type type)
    {
      var found = new List<Component> ();
      Collect (type, found);
      return found.ToArray ();
    }
    void Collect (Type type, List<Component> found)
    {
      if (!active) return;
      foreach (var c in components) if (type.IsInstanceOfType (c) && !c.destroyed) found.Add (c);
      foreach (var child in transform.children) child.gameObject.Collect (type, found);
    }
    public T[] GetComponentsInChildren<T> () where T : Component { return Array.ConvertAll (GetComponentsInChildren (typeof (T)), c => (T)c); }
    public Component GetComponentInChildren (Type type)
    {
      var all = GetComponentsInChildren (type);
      return all.Length > 0 ? all[0] : null;
    }

    public Component AddComponent (Type type)
    {
      foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
        if (GetComponent (r.type) == null) AddComponent (r.type);
      var c = (Component)Activator.CreateInstance (type);
      c.gameObject = this;
      components.Add (c);
      if (c is MonoBehaviour mb && !Engine.loading && Engine.objects.Contains (this)) Engine.Awaken (mb);
      return c;
    }
    public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

    public void SendMessage (string message) { Engine.Send (this, message); }

    public Collider collider { get { return GetComponent<Collider> (); } }
    public AudioSource audio { get { return GetComponent<AudioSource> (); } }
    public Animation animation { get { return GetComponent<Animation> (); } }
    public Renderer renderer { get { return GetComponent<Renderer> (); } }
    public GUITexture guiTexture { get { return GetComponent<GUITexture> (); } }
    public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter> (); } }

    public static GameObject Find (string name)
    {
      foreach (var go in Engine.objects) if (go.name == name && go.activeInHierarchy) return go;
      return null;
    }
    /// <summary>
    /// A tag that no object carries gives an empty array here, where Unity throws for a tag that is
    /// not defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.objects.FindAll (go => go.tag == tag && go.activeInHierarchy).ToArray (); }
    public static GameObject FindGameObjectWithTag (string tag)
    {
      var all = FindGameObjectsWithTag (tag);
      return all.Length > 0 ? all[0] : null;
    }
    public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }
  }

  // Layer names by number: Unity's built-in layers; the scenes here put nothing on a layer of the project's own.
  public struct LayerMask
  {
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
    public static int NameToLayer (string layerName) { return Array.IndexOf (names, layerName); }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
    public Collider collider { get { return gameObject.collider; } }
    public AudioSource audio { get { return gameObject.audio; } }
    public Animation animation { get { return gameObject.animation; } }
    public Renderer renderer { get { return gameObject.renderer; } }
    public GUITexture guiTexture { get { return gameObject.guiTexture; } }
    public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
    public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
    public Component GetComponent (string type) { return gameObject.GetComponent (type); }
    public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
    public Component[] GetComponentsInChildren (Type type) { return gameObject.GetComponentsInChildren (type); }
    public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T> (); }
    public Component GetComponentInChildren (Type type) { return gameObject.GetComponentInChildren (type); }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;
    public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
    public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine (routine); }
  }

  public class Transform : Component
  {
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform> ();
    public Vector3 localPosition;
    /// <summary>
    /// Rotation is stored as a world rotation with no link to the parent, so turning a parent moves
    /// and turns none of its children, unlike Unity.
    /// </summary>
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3 (1, 1, 1);

    public Transform parent
    {
      get { return parentTransform; }
      internal set {
        parentTransform?.children.Remove (this);
        parentTransform = value;
        value?.children.Add (this);
      }
    }
    public Vector3 position
    {
      // World position is the parent's position plus localPosition, ignoring the parent's rotation
      // and scale, which Unity applies.
      get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
      set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    public void Rotate (float x, float y, float z) { rotation = rotation * Quaternion.Euler (x, y, z); }
    public void RotateAroundLocal (Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis (angle * 180 / Mathf.PI, axis); }
    public Transform FindChild (string name) { return children.Find (c => c.name == name); }
  }

  [AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
  public class RequireComponent : Attribute
  {
    public readonly Type type;
    public RequireComponent (Type type) { this.type = type; }
  }

  public class AddComponentMenu : Attribute
  {
    public AddComponentMenu (string menuName) { }
  }
}
