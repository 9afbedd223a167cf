/*
 * Runs a boss stage: it spawns the selected character, plays a timed ready/go countdown, flies the
 * camera into place, then gives control to the player and starts the boss. On a win it scores
 * stars and returns to scene 0. Start is a coroutine that ends by setting state to 1. Update then
 * steps through states 1 to 3, using the shared fields animate_camera, original_camera_pos and
 * next_camera_clip. zoom_to_char retargets those same fields so that state 2 reuses the camera
 * flight, and sound_play routes every effect through one AudioSource.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossLevel : MonoBehaviour {

  public ushort state;
  /// <summary>
  /// These are static, so they keep their values across Application.LoadLevel. Start copies
  /// current_speed into the character's walkSpeed, and GravityBomb uses current_expansion to scale
  /// its force and ring size.
  /// </summary>
  public static ushort current_lifes = 3;
  public static float current_expansion = 1;
  public static ushort current_bombs = 2;
  public static float current_speed = 1.2f;

  public static  bool level_done;
  public static float level_time;
  public static uint score;

  /// <summary>
  /// Reset to 0 in Awake, and each GravityBomb decrements it when it destroys itself.
  /// </summary>
  public ushort bombs;
  public GameObject bossBombModel;
  public GameObject charBombModel;
  public GameObject bossModel;
  public Camera game_camera;
  GameObject character;
  /// <summary>
  /// Target of every camera flight: first the camera position captured in Awake, later the point
  /// set by zoom_to_char.
  /// </summary>
  Vector3 original_camera_pos;
  bool animate_camera;
  /// <summary>
  /// Near clip plane applied when a flight arrives: 400 after the intro flight, 100 after the win
  /// zoom.
  /// </summary>
  float next_camera_clip;
  AudioSource player_sound_source;
  AudioClip sound_bomb_drop;
  AudioClip sound_click;

  public virtual void Awake () {
    state = 0;
    bombs = 0;
    original_camera_pos = game_camera.transform.position;
    animate_camera = false;
  }

  public virtual IEnumerator Start ()
  {
    // Instantiate new character
    character = Instantiate (Resources.Load (GlobalConfig.charSelected),
        new Vector3(174,0,97),
        Quaternion.identity) as GameObject;
    character.name = GlobalConfig.charSelected;

    (character.GetComponent(typeof(CharController)) as CharController).walkSpeed = current_speed;

    // Make sure the Boss controller has the current level
    (bossModel.GetComponent(typeof(Boss)) as Boss).boss_level = this;

    //Get the sound source
    int i = 0;
    // Takes the child AudioSource whose clip is named sound_bomb_drop as the shared player source;
    // if several match, the last one wins.
    Component[] children  = gameObject.GetComponentsInChildren(typeof(AudioSource));
    while (i < children.Length)
    {
      AudioSource audio = children[i] as AudioSource;
      if (audio.clip.name == "sound_bomb_drop")
      {
        if (!GlobalConfig.sound)
        {
          audio.audio.playOnAwake = false;
          character.audio.playOnAwake = false;
          audio.Stop ();
        }
        player_sound_source   = audio;
        sound_bomb_drop  = Resources.Load ("sound_bomb_drop") as AudioClip;
        sound_click  = Resources.Load ("sound_click_option") as AudioClip;
      }
      i++;
    }

    // Begin camera animation, start at the end
    game_camera.transform.position = new Vector3(172.01f, 131.2249f, 125.5578f);
    game_camera.nearClipPlane = 100;
    // Play ready animation
    player_sound_source.clip = Resources.Load ("sound_ready_steady_go") as AudioClip;
    player_sound_source.Stop ();
    if (GlobalConfig.sound) player_sound_source.Play ();
    Init.show_hide_ready_gui(true);
    // The countdown shows ready for 1.6 s, then ready_go for 0.5 s, before the HUD appears.
    yield return new WaitForSeconds (1.6f);
    (GameObject.Find ("ready").GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
    (GameObject.Find ("ready_go").GetComponent(typeof(GUITexture)) as GUITexture).enabled = true;
    yield return new WaitForSeconds (0.5f);
    (GameObject.Find ("ready_go").GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
    Init.show_hide_ready_gui(false);
    Init.show_hide_hud_gui(true);

    // Show score etc
    GameObject sc = GameObject.Find ("scare_crow_char");
    int j = 0;
    Component[] children2  = sc.GetComponentsInChildren(typeof(GUITexture));
    while (j < children2.Length)
    {
      (children2[j] as GUITexture).enabled = true;
      j++;
    }
    animate_camera = true;
    next_camera_clip = 400;
    (GameObject.Find ("game_timer_seperator").GetComponent(typeof(GUITexture)) as GUITexture).enabled = true;
    (GameObject.Find ("game_player_portrait").GetComponent(typeof(GUITexture)) as GUITexture).enabled = true;
    state = 1;
  }

  public virtual void Update ()
  {
    if (state == 0) return;

    // State1; level state initializing
    if (state == 1)
    {
      if (animate_camera)
      {
        // The lerp factor is absolute game time divided by 66.6, so each frame closes a larger
        // share of the remaining gap; from 66.6 s of game time on, Vector3.Lerp clamps it to 1 and
        // the camera jumps to the target.
        game_camera.transform.position = Vector3.Lerp(game_camera.transform.position,
            original_camera_pos,
            Time.time /66.6f);

        // Arrival is tested on floored heights. For a target height of 168.1 the threshold is 168
        // - 2 = 166, so a camera at 165.9 keeps moving and one at 166.0 or above stops.
        if (Mathf.Floor(game_camera.transform.position.y)
            >= Mathf.Floor(original_camera_pos.y) - 2)
        {
          animate_camera = false;
          game_camera.nearClipPlane = next_camera_clip;
          game_camera.transform.position = original_camera_pos;

          // Unlock play controller
          (character.GetComponent(typeof(CharController)) as CharController).isControllable = true;

          // Start boss
          (bossModel.GetComponent(typeof(Boss)) as Boss).state = 1;
          sound_play ("boss_laugh");
          state = 2;

          level_time = Time.time;
        }
      }
    }

    // State2; level state initialized
    else if (state == 2)
    {
      // Begin level transition
      if (animate_camera)
      {
        // This flight only runs after zoom_to_char sets animate_camera during win, and it uses the
        // slower divisor 77.6.
        game_camera.transform.position = Vector3.Lerp(game_camera.transform.position,
            original_camera_pos,
            Time.time /77.6f);

        if (Mathf.Floor(game_camera.transform.position.y)
            >= Mathf.Floor(original_camera_pos.y) - 2)
        {
          animate_camera = false;
          game_camera.nearClipPlane = next_camera_clip;
          game_camera.transform.position = original_camera_pos;
          state = 3;
        }
      }
    }

    // State3; playing the level
    else if (state == 3)
    {
    }
  }

  // sound_play
  public virtual void sound_play (string name)
  {
    if (!GlobalConfig.sound) return;
    // Returns early when sound is off. An unknown name keeps the last assigned clip and replays
    // it, and boss_bomb and attack share the bomb-drop clip.
    if (name == "boss_bomb")
      player_sound_source.clip = sound_bomb_drop;
    else if (name == "click")
      player_sound_source.clip = sound_click;
    else if (name == "attack")
      player_sound_source.clip = sound_bomb_drop;
    else if (name == "boss_laugh")
      player_sound_source.clip = Resources.Load ("sound_boss_laugh") as AudioClip;
    else if (name == "win")
      player_sound_source.clip = Resources.Load ("sound_level_complete") as AudioClip;
    else if (name == "game_over")
      player_sound_source.clip = Resources.Load ("sound_game_over") as AudioClip;
    player_sound_source.Stop ();
    player_sound_source.Play ();
  }

  //zoom to char_position
  public virtual void zoom_to_char ()
  {
    // Puts the target at a fixed offset from the character: one at x 174, z 97 gives (164.5349,
    // 168.1, 18.3129).
    original_camera_pos.x = character.transform.position.x - 9.4651f;
    original_camera_pos.y = 168.1f;
    original_camera_pos.z = character.transform.position.z - 78.6871f;
    animate_camera = true;
    next_camera_clip = 100;
    game_camera.nearClipPlane = 100;
  }

  public virtual IEnumerator win ()
  {
    (character.GetComponent(typeof(CharController)) as CharController).isControllable = false;
    sound_play ("win");
    character.animation.Play ("win");
    zoom_to_char ();

    // Hide scarecrow
    GameObject sc = GameObject.Find ("scare_crow_char");
    int i = 0;
    Component[] children  = sc.GetComponentsInChildren(typeof(GUITexture));
    while (i < children.Length)
    {
      (children[i] as GUITexture).enabled = false;
      i++;
    }

    // Turns the character by 0.3 about its local up axis every 0.05 s for two seconds, which is
    // roughly 40 steps.
    float startTime = Time.time;
    while(Time.time - startTime < 2)
    {
      character.transform.RotateAroundLocal(new Vector3(0, 1, 0), 0.3f);
      yield return new WaitForSeconds (0.05f);
    }

    // Star calculation
    ushort stars = 0;
    // Stars depend on gameGUI's time and the character's damaged flag. For example, 70 s without
    // damage misses the 66 s limit but meets 122 s, which gives 2 stars.
    float mytime = (GameObject.Find ("gameGUI").GetComponent( typeof(gameGUI)) as gameGUI).thetime;
    bool damaged = (character.GetComponent (typeof(CharController)) as CharController).damaged;
    if ((mytime <= 60 + 6)
        && !damaged)
    {
      //if player spent at most 66 seconds and no bomb hit him
      stars = 3;
    }
    else if ((mytime <= 120 + 2)
        && !damaged)
    {
      // if player spent at most 122 seconds and no bomb hit him
      stars = 2;
    }
    else
    {
      // if player took too long or was hit by a bomb
      stars = 1;
    }

    Init.show_hide_hud_gui(false);
    StartCoroutine ((GameObject.Find ("gameGUI").GetComponent(typeof(gameGUI)) as gameGUI).show_game_completed_stats(
          stars, mytime));

    // Leaves the completion stats on screen for 1.1 s before loading scene index 0.
    yield return new WaitForSeconds (1.1f);
    Application.LoadLevel(0);
  }

}
