// Stand-in for Unity: the player loop that loads scenes, sends the script messages and runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  public class YieldInstruction { }

  public sealed class WaitForSeconds : YieldInstruction
  {
    internal readonly float seconds;
    public WaitForSeconds (float seconds) { this.seconds = seconds; }
  }

  public sealed class Coroutine : YieldInstruction
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string method;
    internal bool done;
    internal long readyFrame;
    internal double readyTime;
    internal Coroutine waitFor;
  }

  internal static class Engine
  {
    internal static readonly List<GameObject> objects = new List<GameObject> ();
    internal static readonly List<Object> destroyQueue = new List<Object> ();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
    internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
    internal static Action<int> builder;
    internal static Action input;
    internal static int pendingLevel = -1, level;
    internal static bool loading, quit;
    internal static long frame;
    internal static double time;
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

    internal static void Load (int n)
    {
      foreach (var go in objects.ToArray ()) DestroyNow (go);
      objects.Clear (); destroyQueue.Clear (); coroutines.Clear (); prefabs.Clear ();
      Physics.Reset ();
      level = n;
      loading = true;
      builder (n);
      loading = false;
      foreach (var go in objects.ToArray ())
        foreach (var c in go.components.ToArray ())
          if (c is MonoBehaviour mb) Awaken (mb);
      Console.WriteLine ("[scene] " + n + " loaded");
    }

    // Takes a game object the builder made out of the scene and keeps it as a prefab for Resources.Load.
    internal static void Prefab (GameObject go, string resourceName)
    {
      objects.Remove (go);
      foreach (var child in go.transform.children) Prefab (child.gameObject, null);
      if (resourceName != null) prefabs[resourceName] = go;
    }

    internal static void Awaken (MonoBehaviour mb)
    {
      if (!mb.gameObject.activeInHierarchy) return;
      Call (mb, "Main");
      Call (mb, "Awake");
    }

    internal static void Frame ()
    {
      frame++;
      // Each frame counts as a thirtieth of a second times Time.timeScale, not the real time
      // between frames as in Unity; a timeScale of 0 freezes Time.time and WaitForSeconds.
      Time.deltaTime = Time.timeScale / 30f;
      time += Time.deltaTime;
      Time.time = (float)time;
      var behaviours = Live<MonoBehaviour> ();
      foreach (var mb in behaviours)
        if (!mb.started && mb.enabled && !mb.destroyed) { mb.started = true; Call (mb, "Start"); }
      input?.Invoke ();
      input = null;
      if (Time.timeScale > 0) Physics.Step ();
      foreach (var mb in behaviours)
        if (mb.started && mb.enabled && !mb.destroyed) Call (mb, "Update");
      foreach (var co in coroutines.ToArray ()) Resume (co);
      coroutines.RemoveAll (co => co.done);
      foreach (var mb in behaviours)
        if (mb.started && mb.enabled && !mb.destroyed) Call (mb, "OnGUI");
      foreach (var o in destroyQueue.ToArray ()) DestroyNow (o);
      destroyQueue.Clear ();
      Input.Clear ();
      if (pendingLevel >= 0) { int n = pendingLevel; pendingLevel = -1; Load (n); }
    }

    // The components of type T on the active objects of the scene, in load order.
    internal static List<T> Live<T> () where T : Component
    {
      var all = new List<T> ();
      foreach (var go in objects)
        if (go.activeInHierarchy)
          foreach (var c in go.components) if (c is T t) all.Add (t);
      return all;
    }

    internal static void DestroyNow (Object o)
    {
      if (!o) return;
      if (o is GameObject go) {
        foreach (var child in go.transform.children.ToArray ()) DestroyNow (child.gameObject);
        foreach (var c in go.components) c.destroyed = true;
        go.transform.parent = null;
        objects.Remove (go);
      } else if (o is Component c) c.gameObject.components.Remove (c);
      o.destroyed = true;
    }

    // Sends a message to every script on the object, as Unity does; an IEnumerator result runs as a coroutine.
    internal static void Send (GameObject go, string message, params object[] args)
    {
      foreach (var c in go.components.ToArray ())
        if (c is MonoBehaviour mb && !go.destroyed) Call (mb, message, args);
    }

    internal static void Call (MonoBehaviour mb, string message, params object[] args)
    {
      var key = (mb.GetType (), message, args.Length);
      if (!methods.TryGetValue (key, out var m)) {
        m = null;
        for (var t = mb.GetType (); t != null && m == null; t = t.BaseType)
          foreach (var candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            if (candidate.Name == message && candidate.GetParameters ().Length == args.Length) { m = candidate; break; }
        methods[key] = m;
      }
      if (m == null) return;
      try {
        var result = m.Invoke (mb, args);
        if (result is IEnumerator routine) StartCoroutine (mb, routine);
      } catch (TargetInvocationException e) {
        Report (mb.GetType ().Name + "." + message, e.InnerException);
      }
    }

    static void Report (string where, Exception e)
    {
      Console.WriteLine ("[exception] " + where + ": " + e.GetType ().Name + ": " + e.Message);
    }

    internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
    {
      var name = routine.GetType ().Name;
      var co = new Coroutine { owner = owner, routine = routine, method = owner.GetType ().Name + "." + (name.StartsWith ("<") ? name.Substring (1, name.IndexOf ('>') - 1) : name) };
      coroutines.Add (co);
      Step (co);
      return co;
    }

    static void Resume (Coroutine co)
    {
      if (co.done) return;
      // A coroutine ends here only when its owner or its object is destroyed, unlike Unity, which
      // also stops the coroutines of an object that is deactivated.
      if (!co.owner.gameObject || co.owner.destroyed) { co.done = true; return; }
      if (co.waitFor != null ? !co.waitFor.done : frame < co.readyFrame || time < co.readyTime - 1e-6) return;
      Step (co);
    }

    static void Step (Coroutine co)
    {
      co.waitFor = null;
      try {
        if (!co.routine.MoveNext ()) { co.done = true; return; }
      } catch (Exception e) {
        co.done = true;
        Report (co.method, e);
        return;
      }
      var y = co.routine.Current;
      co.readyFrame = frame + 1;
      co.readyTime = y is WaitForSeconds w ? time + w.seconds : 0;
      co.waitFor = y as Coroutine;
    }
  }
}
