// Stand-in for Unity: time, screen, input, immediate GUI, application, stored preferences and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
  public static class Time
  {
    public static float time, deltaTime;
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
  }

  public static class Screen
  {
    /// <summary>
    /// Fixed at 700 by 550 whatever the window, unlike Unity, which reports the real screen size.
    /// </summary>
    public static int width { get { return 700; } }
    public static int height { get { return 550; } }
  }

  public enum KeyCode { Escape }
  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

  public struct Touch
  {
    public int fingerId;
    public Vector2 position;
    public TouchPhase phase;
  }

  public static class Input
  {
    internal static readonly List<string> keysUp = new List<string> ();
    internal static readonly List<Touch> touches = new List<Touch> ();
    internal static bool mouseDown, mouseUp;
    public static Vector3 mousePosition;
    public static bool GetKeyUp (string key) { return keysUp.Contains (key.ToLowerInvariant ()); }
    public static bool GetKeyUp (KeyCode key) { return GetKeyUp (key.ToString ()); }
    public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
    public static bool GetMouseButtonUp (int button) { return button == 0 && mouseUp; }
    public static int touchCount { get { return touches.Count; } }
    public static Touch GetTouch (int i) { return touches[i]; }
    internal static void Clear () { keysUp.Clear (); touches.Clear (); mouseDown = mouseUp = false; }
  }

  public class GUIStyle { }
  public enum ScaleMode { StretchToFill, ScaleToFit }

  public static class GUI
  {
    public static Color color = Color.white;
    // GUI rectangles count y from the top of the screen, the mouse from the bottom.
    public static bool Button (Rect r, string text, GUIStyle style)
    {
      return Input.mouseUp && r.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
    }
    /// <summary>
    /// Draws nothing, unlike Unity.
    /// </summary>
    public static void DrawTexture (Rect r, Texture t, ScaleMode mode, bool alphaBlend, float aspect = 0) { }
  }

  public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

  public static class Application
  {
    public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    public static void LoadLevel (int n) { Engine.pendingLevel = n; }
    /// <summary>
    /// Only prints the address instead of opening it as Unity does.
    /// </summary>
    public static void OpenURL (string url) { Console.WriteLine ("[url] " + url); }
    /// <summary>
    /// Prints and sets a flag for the engine instead of closing the application.
    /// </summary>
    public static void Quit () { Console.WriteLine ("[quit]"); Engine.quit = true; }
  }

  // Kept in a text file, one "key<TAB>int|float<TAB>value" a line, written by Save.
  public static class PlayerPrefs
  {
    internal static string path = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
    static SortedDictionary<string, object> values;

    internal static SortedDictionary<string, object> Values
    {
      get {
        if (values != null) return values;
        values = new SortedDictionary<string, object> ();
        if (File.Exists (path))
          foreach (var line in File.ReadAllLines (path)) {
            var f = line.Split ('\t');
            if (f.Length == 3) values[f[0]] = f[1] == "int" ? (object)int.Parse (f[2], CultureInfo.InvariantCulture) : float.Parse (f[2], CultureInfo.InvariantCulture);
          }
        return values;
      }
    }

    public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue (key, out var v) && v is int i ? i : defaultValue; }
    public static float GetFloat (string key, float defaultValue = 0) { return Values.TryGetValue (key, out var v) && v is float f ? f : defaultValue; }
    public static void SetInt (string key, int value) { Values[key] = value; }
    public static void SetFloat (string key, float value) { Values[key] = value; }
    public static void Save ()
    {
      var lines = new List<string> ();
      foreach (var pair in Values)
        lines.Add (pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Convert.ToString (pair.Value, CultureInfo.InvariantCulture));
      File.WriteAllLines (path, lines);
    }
  }

  public static class Resources
  {
    static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

    // A prefab the scene registered, else the placeholder file Resources/NAME.png or .wav, else null.
    public static Object Load (string name)
    {
      if (Engine.prefabs.TryGetValue (name, out var prefab)) return prefab;
      if (loaded.TryGetValue (name, out var o)) return o;
      var dir = Path.Combine (AppContext.BaseDirectory, "Resources");
      if (File.Exists (Path.Combine (dir, name + ".png"))) o = new Texture2D { name = name };
      else if (File.Exists (Path.Combine (dir, name + ".wav"))) o = new AudioClip { name = name };
      return loaded[name] = o;
    }
    public static T Load<T> (string name) where T : Object { return Load (name) as T; }
  }

  public enum WrapMode { Loop, PingPong }
}
