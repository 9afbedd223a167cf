using UnityEngine;
using System.Collections;

[System.Serializable]
public class Init : MonoBehaviour {

  public static ushort current_lifes = 3;
  public static ushort current_bombs = 2;
  public static ushort current_level = 1;
  public static ushort current_world = 1;
  public static float current_expansion = 1;
  public static float current_speed = 1.2f;

  public ArrayList yArray;
  public uint score;
  public ArrayList bombs = new ArrayList();
  public bool level_done;
  public float level_time;
  public Camera game_camera;
  public ushort num_enemies;
  GameObject character;
  Vector3 camera_target;
  bool animate_camera;
  AudioSource player_sound_source;
  ArrayList surprise_boxes = new ArrayList();
  Vector3 cell_origin;

  /// <summary>
  /// Runs as a coroutine: level_time stays 0, so the HUD and pause wait, until the 2.1 seconds of
  /// ready-go timing finish.
  /// </summary>
  public virtual IEnumerator Start ()
  {
    // Instantiate new character on the start cell
    Vector3 start = GameObject.Find ("start_pos").transform.position;
    character = Instantiate (Resources.Load (GlobalConfig.charSelected),
        new Vector3(start.x, 0, start.z),
        Quaternion.identity) as GameObject;
    character.name = GlobalConfig.charSelected;

    (character.GetComponent(typeof(CharController)) as CharController).walkSpeed = current_speed;

    //Get the sound source
    int i = 0;
    Component[] children  = gameObject.GetComponentsInChildren(typeof(AudioSource));
    while (i < children.Length)
    {
      AudioSource audio = children[i] as AudioSource;
      if (audio.clip != null && audio.clip.name == "sound_bomb_drop")
      {
        // With sound off, startup audio is stopped and the character's play-on-awake is cleared.
        if (!GlobalConfig.sound)
        {
          audio.playOnAwake = false;
          character.audio.playOnAwake = false;
          audio.Stop ();
        }
        player_sound_source = audio;
      }
      i++;
    }

    build_grid ();
    num_enemies = (ushort) GameObject.FindGameObjectsWithTag ("enemies").Length;

    // Play ready animation: "ready" for 1.6 s, then "go" for 0.5 s.
    sound_play (Resources.Load ("sound_ready_steady_go") as AudioClip);
    show_hide_ready_gui(true);
    yield return new WaitForSeconds (1.6f);
    (GameObject.Find ("ready").GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
    (GameObject.Find ("ready_go").GetComponent(typeof(GUITexture)) as GUITexture).enabled = true;
    yield return new WaitForSeconds (0.5f);
    show_hide_ready_gui(false);
    show_hide_hud_gui(true);

    // Unlock play controller; the play clock starts here, after the intro.
    (character.GetComponent(typeof(CharController)) as CharController).isControllable = true;
    level_time = Time.time;
  }

  /// <summary>
  /// yArray[j][i]: row j toward -z from the highest z, column i along x from the lowest x, cells
  /// 10 units apart, that the level's objects stand on. A cell holds the object standing on it,
  /// boxes last, or its centre when it is free.
  /// </summary>
  void build_grid ()
  {
    ArrayList cells = new ArrayList();
    string[] tags = {"start", "end", "cubes", "straw", "rock", "pumpkin"};
    foreach (string tag in tags)
      cells.AddRange (GameObject.FindGameObjectsWithTag (tag));
    foreach (BreakeableBox box in FindObjectsOfType (typeof(BreakeableBox)))
      cells.Add (box.gameObject);

    Vector3 min = (cells[0] as GameObject).transform.position;
    Vector3 max = min;
    foreach (GameObject go in cells)
    {
      Vector3 pos = go.transform.position;
      min = new Vector3(Mathf.Min (min.x, pos.x), 0, Mathf.Min (min.z, pos.z));
      max = new Vector3(Mathf.Max (max.x, pos.x), 0, Mathf.Max (max.z, pos.z));
    }
    cell_origin = new Vector3(min.x, 0, max.z);

    yArray = new ArrayList();
    for (int j = 0; j <= Mathf.RoundToInt ((max.z - min.z) / 10); j++)
    {
      ArrayList row = new ArrayList();
      for (int i = 0; i <= Mathf.RoundToInt ((max.x - min.x) / 10); i++)
        row.Add (new Vector3(min.x + 10 * i, 0, max.z - 10 * j));
      yArray.Add (row);
    }

    foreach (GameObject go in cells)
    {
      int i = cell_index (go.transform.position.x - min.x);
      int j = cell_index (max.z - go.transform.position.z);
      (yArray[j] as ArrayList)[i] = go;
      BreakeableBox box = go.GetComponent(typeof(BreakeableBox)) as BreakeableBox;
      if (box != null)
      {
        box.i = i;
        box.j = j;
      }
    }

    // A power-up or the exit on a box's cell is what that box hides.
    foreach (PowerUP powerup in FindObjectsOfType (typeof(PowerUP)))
    {
      BreakeableBox box = box_at (powerup.transform.position);
      if (box != null)
      {
        box.SetHiddenPowerUp (powerup);
        surprise_boxes.Add (box);
      }
    }
    foreach (EndPlaneRotation end in FindObjectsOfType (typeof(EndPlaneRotation)))
    {
      BreakeableBox box = box_at (end.transform.position);
      if (box != null)
      {
        box.SetHiddenEndBox (end);
        surprise_boxes.Add (box);
      }
    }
  }


  int cell_index (float offset)
  {
    return Mathf.RoundToInt (offset / 10);
  }

  BreakeableBox box_at (Vector3 pos)
  {
    ArrayList row = yArray[cell_index (cell_origin.z - pos.z)] as ArrayList;
    GameObject go = row[cell_index (pos.x - cell_origin.x)] as GameObject;
    return go == null ? null : go.GetComponent(typeof(BreakeableBox)) as BreakeableBox;
  }

  public virtual bool is_bomb_in_pos (Vector3 pos)
  {
    foreach (GameObject bomb in bombs)
    {
      if (bomb != null
          && Mathf.Abs (bomb.transform.position.x - pos.x) < 5
          && Mathf.Abs (bomb.transform.position.z - pos.z) < 5)
        return true;
    }
    return false;
  }

  public virtual int get_owner_bombs_count (GameObject owner)
  {
    int count = 0;
    foreach (GameObject bomb in bombs)
    {
      if (bomb != null && (bomb.GetComponent(typeof(Bomb)) as Bomb).owner == owner)
        count++;
    }
    return count;
  }

  public virtual void Update ()
  {
    if (animate_camera)
    {
      game_camera.transform.position = Vector3.Lerp(game_camera.transform.position,
          camera_target,
          Time.time /77.6f);

      if (Mathf.Floor(game_camera.transform.position.y)
          >= Mathf.Floor(camera_target.y) - 2)
      {
        animate_camera = false;
        game_camera.transform.position = camera_target;
      }
    }
  }

  // sound_play
  public virtual void sound_play (string name)
  {
    if (name == "bomb_drop")
      sound_play (Resources.Load ("sound_bomb_drop") as AudioClip);
    else if (name == "click")
      sound_play (Resources.Load ("sound_click_option") as AudioClip);
    else if (name == "game_over")
      sound_play (Resources.Load ("sound_game_over") as AudioClip);
    else if (name == "level_complete")
      sound_play (Resources.Load ("sound_level_complete") as AudioClip);
  }

  public virtual void sound_play (AudioClip clip)
  {
    // With sound off no clip is changed or played.
    if (!GlobalConfig.sound) return;
    player_sound_source.clip = clip;
    player_sound_source.Stop ();
    player_sound_source.Play ();
  }

  //zoom to char_position
  public virtual void zoom_to_char ()
  {
    camera_target.x = character.transform.position.x - 9.4651f;
    camera_target.y = 168.1f;
    camera_target.z = character.transform.position.z - 78.6871f;
    animate_camera = true;
  }

  /// <summary>
  /// After the last enemy dies, every box still standing shows what it hides.
  /// </summary>
  public virtual void show_surprise_box ()
  {
    foreach (BreakeableBox box in surprise_boxes)
    {
      if (box != null)
        box.showHalo (false);
    }
  }

  public static void show_hide_ready_gui (bool show)
  {
    (GameObject.Find ("ready").GetComponent(typeof(GUITexture)) as GUITexture).enabled = show;
    if (!show)
      (GameObject.Find ("ready_go").GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
  }

  /// <summary>
  /// The boss level has no score digits, so missing parts are skipped. lifes_number_2 is only
  /// hidden here: gameGUI shows it from ten lives on.
  /// </summary>
  public static void show_hide_hud_gui (bool show)
  {
    string[] names = {"timer_min_1", "timer_min_2", "timer_sec_1", "timer_sec_2",
        "lifes_number_1", "lifes_number_2", "score_number_1", "score_number_2", "score_number_3",
        "score_number_4", "score_number_5", "score_number_6", "score_number_7", "pause_game",
        "game_timer_seperator", "game_player_portrait"};
    foreach (string name in names)
    {
      GameObject go = GameObject.Find (name);
      if (go != null && (show == false || name != "lifes_number_2"))
        (go.GetComponent(typeof(GUITexture)) as GUITexture).enabled = show;
    }
  }

  public static void show_game_over_gui (bool show)
  {
    (GameObject.Find ("game_over").GetComponent(typeof(GUITexture)) as GUITexture).enabled = show;
  }

  /// <summary>
  /// The power-ups end with the game: they go back to their starting values, stored so, and each
  /// level's power-up can be won again.
  /// </summary>
  public static void reset_powerups ()
  {
    current_expansion = 1;
    current_bombs = 2;
    current_speed = 1.2f;
    PlayerPrefs.SetFloat ("current_expansion", current_expansion);
    PlayerPrefs.SetInt ("current_bombs", current_bombs);
    PlayerPrefs.SetFloat ("current_speed", current_speed);
    for (int level = 1; level <= 15; level++)
      PlayerPrefs.SetInt ("picked_power_up_" + level, 0);
    PlayerPrefs.Save ();
  }

}
