// The example host: plays Unity's part for the game, building scenes, running frames and feeding input read from stdin.
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
  static void Main (string[] args)
  {
    // Parsing and printing use the invariant culture, so a command such as "wait 1.5" and the
    // printed times and positions use a dot on any machine locale.
    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
    // The prefs file path is set only when the arguments are exactly "--prefs" and one path; any
    // other arguments are ignored.
    if (args.Length == 2 && args[0] == "--prefs") PlayerPrefs.path = args[1];
    // Scenes.Build must be in place before Engine.Load, which calls it to make scene 0.
    Engine.builder = Scenes.Build;
    Engine.Load (0);
    string line;
    // Text after '#' is a comment and blank lines are skipped; each command is echoed after "> "
    // so the output that follows can be traced back to it. The loop ends at end of input or once
    // the game has quit.
    while (!Engine.quit && (line = Console.ReadLine ()) != null) {
      int hash = line.IndexOf ('#');
      var cmd = (hash >= 0 ? line.Substring (0, hash) : line).Trim ();
      if (cmd.Length == 0) continue;
      Console.WriteLine ("> " + cmd);
      Run (cmd.Split (' ', StringSplitOptions.RemoveEmptyEntries));
    }
    // When input runs out first, the game is still ended through Application.Quit.
    if (!Engine.quit) Application.Quit ();
  }

  static void Run (string[] w)
  {
    // The words after the command are joined with single spaces, so "click Main Camera" targets
    // "Main Camera"; a one-word command gives an empty name.
    var name = string.Join (" ", w, 1, w.Length - 1);
    switch (w[0]) {
      case "click": case "enter": case "exit":
        // The lookup and message are deferred into Engine.input, which Frame runs after pending
        // Start calls and before physics and Update, so the event lands inside a frame as real
        // mouse input would.
        Engine.input = () => {
          var go = GameObject.Find (name);
          var gui = go ? go.GetComponent<GUITexture> () : null;
          // A disabled GUI texture cannot be clicked, but an object without one gets the message
          // whenever it exists.
          if (!go) Console.WriteLine (name + " is not in the scene");
          else if (gui && !gui.enabled) Console.WriteLine (name + " is not shown");
          else Engine.Send (go, w[0] == "click" ? "OnMouseUp" : w[0] == "enter" ? "OnMouseEnter" : "OnMouseExit");
        };
        Engine.Frame ();
        break;
      case "key":
        // The key sits in Input.keysUp for one frame only, since Frame clears Input at its end.
        Input.keysUp.Add (w[1]);
        Engine.Frame ();
        break;
      case "mouse":
        // "mouse down X Y" or "mouse up X Y"; any other second word only moves the pointer, with
        // both flags false.
        Input.mousePosition = new Vector3 (float.Parse (w[2]), float.Parse (w[3]), 0);
        Input.mouseDown = w[1] == "down";
        Input.mouseUp = w[1] == "up";
        Engine.Frame ();
        break;
      case "wait":
        // Seconds become frames at 30 per second: "wait 1.5" runs 45 frames, stopping early if the
        // game quits.
        for (int n = (int)Math.Round (double.Parse (w[1]) * 30); n > 0 && !Engine.quit; n--) Engine.Frame ();
        break;
      case "show":
        if (w.Length > 1) ShowObject (name); else Show ();
        break;
      case "prefs":
        foreach (var pair in PlayerPrefs.Values) Console.WriteLine (pair.Key + " = " + pair.Value);
        break;
      case "quit":
        Application.Quit ();
        break;
      default:
        Console.WriteLine ("unknown command: " + w[0]);
        break;
    }
  }

  static void Show ()
  {
    Console.WriteLine ("scene " + Engine.level + ", time " + Time.time.ToString ("0.00"));
    foreach (var go in Engine.objects) {
      // Inactive objects are skipped; shown GUI textures print their texture and alpha, other
      // objects print only with an enabled renderer or collider, so hidden GUI and empty holders
      // are left out.
      if (!go.activeInHierarchy) continue;
      var gui = go.GetComponent<GUITexture> ();
      if (gui && gui.enabled)
        Console.WriteLine ("  " + go.name + " texture " + (gui.texture ? gui.texture.name : "-") + " alpha " + gui.color.a.ToString ("0.0#"));
      else if ((go.renderer && go.renderer.enabled) || (go.collider && go.collider.enabled))
        Console.WriteLine ("  " + go.name + " [" + go.tag + "] " + go.transform.position);
    }
  }

  static void ShowObject (string name)
  {
    var go = GameObject.Find (name);
    if (!go) { Console.WriteLine (name + " is not in the scene"); return; }
    Console.WriteLine (go.name + " [" + go.tag + "] " + go.transform.position);
    foreach (var c in go.components) {
      Console.Write ("  " + c.GetType ().Name);
      if (c is MonoBehaviour) Fields (c, BindingFlags.Instance);
      Console.WriteLine ();
    }
    // After the object, the public static fields of these three game classes are printed, since
    // much of the game's state is kept there.
    foreach (var t in new[] { typeof (GlobalConfig), typeof (Init), typeof (BossLevel) }) {
      Console.Write ("  " + t.Name + " static");
      Fields (t, BindingFlags.Static);
      Console.WriteLine ();
    }
  }

  static void Fields (object o, BindingFlags kind)
  {
    // A Type argument means its static fields, read with a null target; any other object gives the
    // instance fields of its runtime type.
    var type = o as Type ?? o.GetType ();
    // Only fields declared in the assembly that holds Init are printed.
    foreach (var f in type.GetFields (BindingFlags.Public | kind))
      if (f.DeclaringType.Assembly == typeof (Init).Assembly)
        Console.Write (" " + f.Name + "=" + Value (f.GetValue (o is Type ? null : o)));
  }

  static string Value (object v)
  {
    // Unity objects print by name, or "null" when missing or destroyed; collections print only
    // their count, such as "[3]".
    if (v is UnityEngine.Object u) return u ? u.name : "null";
    if (v is System.Collections.ICollection c) return "[" + c.Count + "]";
    return Convert.ToString (v, CultureInfo.InvariantCulture) ?? "null";
  }
}
