using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Plays the example host as a player does: each run starts it afresh on scene 0 with its own
// PlayerPrefs file, types the commands and returns what it printed.
static class Player
{
  public const string ToLevels = "click menu_play\nclick select_char_next\n";

  public static string Run (string commands, string prefs = "")
  {
    var file = Path.GetTempFileName ();
    File.WriteAllText (file, prefs.Replace (' ', '\t'));
    var start = new ProcessStartInfo ("dotnet", "Example.dll --prefs " + file) {
      WorkingDirectory = AppContext.BaseDirectory,
      RedirectStandardInput = true, RedirectStandardOutput = true,
    };
    using var host = Process.Start (start);
    host.StandardInput.Write (commands + "\nprefs\n");
    host.StandardInput.Close ();
    var reading = host.StandardOutput.ReadToEndAsync ();
    var frozen = !host.WaitForExit (60000);
    if (frozen) host.Kill ();
    Assert.False (frozen, "the game froze");
    var output = reading.Result;
    File.Delete (file);
    return output;
  }

  // Level n from the menu, played up to the end of its ready-go intro.
  public static string Level (int n) { return ToLevels + "click level_" + n + "\nwait 2.2\n"; }

  // The pad held toward dx, dy (up is +z) long enough to walk that many cells.
  public static string Walk (int dx, int dy, float cells, float speed = 1.2f)
  {
    int frames = (int)Math.Round (cells * 10 / speed) - 1;
    return "mouse down 150 150\nmouse move " + (150 + 100 * dx) + " " + (150 + 100 * dy) + "\nwait " + (frames / 30f).ToString ("0.0000", System.Globalization.CultureInfo.InvariantCulture)
        + "\nmouse up " + (150 + 100 * dx) + " " + (150 + 100 * dy) + "\n";
  }

  public const string Fire = "mouse up 650 100\n";

  // From the start cell: one cell right and one up, off the lines of a bomb left on the start cell.
  public static readonly string Hide = Walk (1, 0, 1) + Walk (0, 1, 1);

  public const string ToBoss = "click menu_go_to_boss\n";
  public const string Unlocked = "level_stars_15 int 1\n";

  // The boss level in cycles of 3 s, one a pumpkin: steps aside as it falls, throws two bombs, and
  // looks at the scene at least once a second; standFirst lets the first pumpkin fall on the player.
  public static string Fight (int cycles, bool standFirst = false)
  {
    var script = ToBoss + "wait 4\n" + (standFirst ? "wait 3.0333\n" : "");
    for (int k = 0; k < cycles; k++)
      script += Walk (k % 2 == 0 ? 1 : -1, 0, 1) + "show\n" + Fire + "wait 1\nshow\n" + Fire + "wait 0.8\nshow\nwait 0.8333\nshow\n";
    return script;
  }

  // The stats screen shown at the end of a level.
  public static string Stats (string output)
  {
    return Sections (output, "show").First (s => s.Contains ("win_next_bg"));
  }

  // What each run of the command printed, in order.
  public static string[] Sections (string output, string command)
  {
    return output.Split ("\n> ").Where (s => s == command || s.StartsWith (command + "\n")).ToArray ();
  }

  public static string Line (string output, string start)
  {
    return output.Split ('\n').Select (l => l.Trim ()).FirstOrDefault (l => l.StartsWith (start)) ?? "";
  }
}
