// The example host's scenes (shared/SCENES.md): what Unity's scene files would hold, built in code with blank art.
using UnityEngine;

/// <summary>
/// Build is set as Engine.builder and runs inside Engine.Load; the scripts added here wake only
/// after the whole scene has been made.
/// </summary>
static class Scenes
{
  // The world levels' grid, north (+z) at the top: # wall, S start, b box, r rock, E box over the exit,
  // P box over the power-up, w and d enemies (wolf, dragon), . free. Cell (i, j) stands at x 140+10i, z 140+10j.
  static readonly string[] map = {
    "###########",
    "#....w....#",
    "#.#.#.#.#.#",
    "#...rb...d#",
    "#P..#.#.#.#",
    "#S.E..b...#",
    "###########",
  };

  internal static void Build (int n)
  {
    // Scene 0 is the menu, 1 to 3 all use the one world map, and any higher number is the boss
    // level: Build (2) gives World ().
    if (n == 0) Menu ();
    else if (n < 4) World ();
    else Boss ();
  }

  /// <summary>
  /// A null parent leaves the object at the root; the position is local, so a child's coordinates
  /// are relative to its parent.
  /// </summary>
  static GameObject Obj (string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
  {
    var go = new GameObject (name) { tag = tag };
    go.transform.parent = parent?.transform;
    go.transform.localPosition = new Vector3 (x, y, z);
    return go;
  }

  /// <summary>
  /// GUI textures start shown at half alpha unless told otherwise; most are made hidden and shown
  /// later by the scripts.
  /// </summary>
  static GameObject Gui (string name, GameObject parent, bool shown = true, float alpha = 0.5f)
  {
    var go = Obj (name, parent);
    var texture = go.AddComponent<GUITexture> ();
    texture.enabled = shown;
    // Setting only the alpha works because color is a field of GUITexture here.
    texture.color.a = alpha;
    return go;
  }

  static AudioSource Sound (GameObject go, string clip)
  {
    var source = go.AddComponent<AudioSource> ();
    // When no clip resource exists, a new clip named after the resource is used, so the sound can
    // still be reported by name.
    source.clip = Resources.Load<AudioClip> (clip) ?? new AudioClip { name = clip };
    return source;
  }

  /// <summary>
  /// A cube collider with edge size whose centre is raised by y: size 10 and y 5 span heights 0 to
  /// 10.
  /// </summary>
  static BoxCollider Box (GameObject go, float size, float y)
  {
    var box = go.AddComponent<BoxCollider> ();
    box.center = new Vector3 (0, y, 0);
    box.size = new Vector3 (size, size, size);
    return box;
  }

  static Camera MainCamera (float x, float y, float z)
  {
    // The MainCamera tag lets Camera.main find this camera; it also carries the scene's audio
    // listener.
    var go = Obj ("Main Camera", null, "MainCamera", x, y, z);
    go.AddComponent<AudioListener> ();
    return go.AddComponent<Camera> ();
  }

  static void Menu ()
  {
    MainCamera (0, 0, 0);
    Sound (Obj ("Floor"), "sound_click_option");
    var main = Gui ("mainMenuGUI", null);
    main.AddComponent<menuGUI> ().theTexture = new Texture2D { name = "blank" };
    Gui ("menu_play", main).AddComponent<menuPlay> ();
    Gui ("menu_play_bg", main, false).AddComponent<menuBgPlay> ();
    Gui ("menu_credits", main).AddComponent<menuCredits> ();
    Gui ("menu_credits_bg", main, false).AddComponent<menuCreditsBG> ();
    Gui ("menu_games_bg", main, false);
    Gui ("menu_games_author1", main, false);
    Gui ("menu_games_author2", main, false);
    Gui ("menu_more_games", main).AddComponent<menuMoreGames> ();
    Gui ("menu_studio_games", main).AddComponent<menuOpenDrarazoGames> ();

    // Character selection starts hidden: a portrait per animal, a selection box whose
    // menuSelectChar carries the animal's name, then the back and next buttons.
    var chars = Gui ("selectCharacterMenuGUI", null, false);
    string[] names = { "Cow", "Cat", "Chicken", "Pig" };
    foreach (var c in names) Gui ("select" + c, chars, false);
    foreach (var c in names) Gui ("box_" + c + "_selection", chars, false).AddComponent<menuSelectChar> ().charName = c;
    Gui ("select_char_back", chars, false).AddComponent<menuPrevious> ();
    Gui ("next_bg_selector", chars, false).AddComponent<menuSelectionNextBG> ();
    Gui ("select_char_next", chars, false).AddComponent<menuSelectionNext> ();
    // Each animal also gets a root model with an animation and its own sound, such as "moo_Cow".
    foreach (var c in names) {
      var model = Obj (c);
      model.AddComponent<Animation> ();
      Sound (model, "moo_" + c);
    }

    var levels = Gui ("selectLevel", null, false);
    // Fifteen levels, five per world: world = (n - 1) / 5 + 1, so level 6 gives world 2 and level
    // 15 gives world 3. Level 1 starts at alpha 1 and the others at 0.3. The four buttons of each
    // level all carry its level and world, and the star names repeat from level to level.
    for (int n = 1; n <= 15; n++) {
      var border = Gui ("selectLevelBorder_" + n, levels, false, n == 1 ? 1 : 0.3f).AddComponent<menuLevelHighlight> ();
      border.level = n;
      border.world = (n - 1) / 5 + 1;
      foreach (var button in new[] { "level_" + n, "star_1", "star_2", "star_3" }) {
        var click = Gui (button, levels, false, n == 1 ? 1 : 0.3f).AddComponent<menuSelectLevelClick> ();
        click.level = n;
        click.world = (n - 1) / 5 + 1;
      }
    }
    Gui ("select_level_back", levels, false).AddComponent<menuPreviousSelectChar> ();
    Gui ("menu_go_to_boss", null, false).AddComponent<menuSelectBossLevel> ();
    Gui ("sound_on_off", null).AddComponent<menuGameSoundOnOff> ();
    Gui ("grey_background", null);
  }

  // The joystick and the HUD of the world and boss levels.
  static void Hud (bool world)
  {
    Obj ("Single Joystick").AddComponent<Joystick> ().btnShootStyle = new GUIStyle ();
    var hud = Obj ("gameGUI");
    hud.AddComponent<gameGUI> ();
    Gui ("paused_resume_button", hud, false).AddComponent<menuPausedResumeGame> ();
    // These digits start hidden; Init.show_hide_hud_gui later shows them by these same names.
    foreach (var name in "timer_min_1 timer_min_2 timer_sec_1 timer_sec_2 lifes_number_1 lifes_number_2".Split (' '))
      Gui (name, hud, false);
    // Score digits exist only in world levels; Init.show_hide_hud_gui skips the ones it cannot
    // find.
    for (int i = 1; world && i <= 7; i++) Gui ("score_number_" + i, hud, false);
    Gui ("pause_game", hud, false).AddComponent<menuPauseGame> ();
    foreach (var name in ("game_timer_seperator game_player_portrait ready ready_go game_over paused_BG paused_title win_dark_bg "
        + "win_rank_subtitle win_time_points win_time_title win_title win_yellow_bg win_star1 win_star2 win_star3 win_next_bg "
        + "win_minute1 win_minute2 win_second1 win_second2").Split (' '))
      Gui (name, hud, false);
    Gui ("paused_quit_button", hud, false).AddComponent<menuBackToMainMenuFromGame> ();
    var next = Gui ("win_next_button", hud, false);
    // In the boss level the next button exists but has no script.
    if (world) next.AddComponent<menuGameGoToNextLevel> ();
    Gui ("game_sound", hud).AddComponent<menuGameSoundOnOff> ();
  }

  /// <summary>
  /// Init.Start searches the floor's children for the source whose clip is "sound_bomb_drop" and
  /// plays its sounds through it; the floor's own music source fails that name test.
  /// </summary>
  static GameObject Floor ()
  {
    var floor = Obj ("Floor");
    floor.AddComponent<AudioSource> ().clip = new AudioClip { name = "music" };
    Sound (Obj ("player_sound", floor), "sound_bomb_drop");
    return floor;
  }

  /// <summary>
  /// A renderer plus a "Shadow" child with its own renderer.
  /// </summary>
  static GameObject Visible (GameObject go)
  {
    go.AddComponent<MeshRenderer> ();
    Obj ("Shadow", go).AddComponent<MeshRenderer> ();
    return go;
  }

  /// <summary>
  /// The four players become prefabs under their animal names, taken out of the scene, so
  /// Init.Start can instantiate only the selected one from resources; in the boss level bomb is
  /// null.
  /// </summary>
  static void Characters (GameObject bomb)
  {
    foreach (var name in new[] { "Cow", "Cat", "Chicken", "Pig" }) {
      var player = Obj (name, null, "Player");
      var controller = player.AddComponent<CharacterController> ();
      controller.radius = 3;
      controller.height = 4;
      var script = player.AddComponent<CharController> ();
      script.bomb = bomb;
      script.dieSound = new AudioClip { name = "sound_hit" };
      Sound (player, "moo_" + name);
      player.AddComponent<Animation> ();
      Engine.Prefab (Visible (player), name);
    }
  }

  static void World ()
  {
    var camera = MainCamera (132, 150, -118);
    // Init sits on the floor, so GetComponentsInChildren reaches the player_sound child.
    Floor ().AddComponent<Init> ().game_camera = camera;
    Hud (true);

    string[] powerups = { "rollerskate", "extra_life", "extra_flame", "extra_bomb" };
    for (int j = 0; j < map.Length; j++)
      for (int i = 0; i < map[j].Length; i++) {
        // Rows are read from the last text row up, so j 0 is the bottom row: 'S' in "#S.E..b...#"
        // is i 1, j 0, giving x 150, z 140.
        char c = map[map.Length - 1 - j][i];
        float x = 140 + 10 * i, z = 140 + 10 * j;
        // The tags used here (start, end, cubes, straw, rock) are the ones Init.build_grid
        // collects into its grid.
        if (c == '#') Box (Obj ("wall", null, "cubes", x, 0, z), 10, 5);
        if (c == 'S') Obj ("start_pos", null, "start", x, 0, z);
        if (c == 'r') Box (Obj ("rock", null, "rock", x, 0, z), 10, 5).gameObject.AddComponent<Rock> ();
        // E and P put a box on the same cell as the exit or power-up; build_grid writes boxes into
        // cells last, so the box holds the cell and is told what it hides.
        if (c == 'b' || c == 'E' || c == 'P') {
          var box = Obj ("box", null, "straw", x, 0, z);
          box.AddComponent<BreakeableBox> ();
          box.AddComponent<MeshRenderer> ();
          Box (box, 10, 5);
          box.AddComponent<Halo> ().enabled = false;
        }
        if (c == 'E') {
          var exit = Obj ("exit", null, "end", x, 0, z);
          exit.AddComponent<EndPlaneRotation> ();
          Box (exit, 6, 2);
          var particles = Obj ("exit_particles", exit);
          particles.AddComponent<ParticleEmitter> ().enabled = false;
          particles.AddComponent<ParticleRenderer> ().enabled = false;
        }
        if (c == 'P') {
          // The power-up kind follows the level current when the scene is built: (level - 1) % 4,
          // so level 1 gives rollerskate and level 6 gives extra_life.
          var powerup = Obj ("power_up", null, powerups[(Init.current_level - 1) % 4], x, 0, z);
          powerup.AddComponent<PowerUP> ().sound_pickup = new AudioClip { name = "sound_pickup" };
          // The power-up starts hidden, with its collider and light off.
          powerup.AddComponent<MeshRenderer> ().enabled = false;
          Box (powerup, 4, 2).enabled = false;
          Obj ("power_up_light", powerup).AddComponent<Light> ().enabled = false;
        }
        if (c == 'w' || c == 'd') {
          var enemy = Visible (Obj (c == 'w' ? "wolf" : "dragon", null, "enemies", x, 0, z));
          var script = enemy.AddComponent<Enemy> ();
          // The enemy's type is its object name, "wolf" or "dragon".
          script.type = enemy.name;
          script.speed = 0.5f;
          script.dieSound = new AudioClip { name = "sound_enemy_die" };
          var controller = enemy.AddComponent<CharacterController> ();
          controller.radius = 3;
          controller.height = 6;
          enemy.AddComponent<Animation> ();
        }
      }

    var bomb = Obj ("bomb");
    bomb.AddComponent<MeshRenderer> ();
    bomb.AddComponent<BoxCollider> ().size = new Vector3 (9.04f, 10.4f, 9.03f);
    Sound (bomb, "sound_explosion");
    // Five explosion children, each with a disabled InnerCore emitter whose particles live 0.3 s.
    for (int k = 1; k <= 5; k++) {
      var core = Obj ("InnerCore", Obj ("explosion" + k, bomb));
      var emitter = core.AddComponent<ParticleEmitter> ();
      emitter.enabled = false;
      emitter.lifetime = 0.3f;
      emitter.maxSize = 2;
      core.AddComponent<ParticleRenderer> ().enabled = false;
      core.AddComponent<WorldParticleCollider> ();
    }
    // The bomb becomes a prefab before the players get a reference to it, so it never wakes or
    // updates as a scene object.
    Engine.Prefab (bomb, "bomb");
    Characters (bomb);
  }

  static void Boss ()
  {
    var camera = MainCamera (172, 160, -121);
    Hud (false);
    var bars = Obj ("scare_crow_char");
    for (int i = 1; i <= 33; i++) Gui ("boss_life_" + i, bars, false);

    var floor = Floor ();
    var level = floor.AddComponent<BossLevel> ();
    level.game_camera = camera;
    // The ground's centre at y -1 with height 2 puts its top at y 0, covering x and z from 0 to
    // 400.
    var ground = floor.AddComponent<BoxCollider> ();
    ground.center = new Vector3 (200, -1, 200);
    ground.size = new Vector3 (400, 2, 400);

    var boss = Obj ("scare_crow", null, "boss", 172, 0, 195);
    boss.AddComponent<Boss> ();
    boss.AddComponent<Animation> ();
    boss.AddComponent<AudioSource> ();
    // The boss's body box spans y 0 to 40 around its origin at (172, 0, 195).
    var body = boss.AddComponent<BoxCollider> ();
    body.center = new Vector3 (0, 20, 0);
    body.size = new Vector3 (30, 40, 20);
    Obj ("scare_crow_body", boss).AddComponent<MeshRenderer> ();
    Obj ("scare_crow_head", boss).AddComponent<MeshRenderer> ();
    level.bossModel = boss;
    // Two barrels at x 130 and 220 and a rock at x 100, all at z 115.
    foreach (var x in new[] { 130f, 220f }) {
      var barrel = Obj ("barrel", null, "Untagged", x, 0, 115);
      barrel.AddComponent<BossBarrel> ();
      barrel.AddComponent<MeshRenderer> ();
      Box (barrel, 12, 6);
    }
    Box (Obj ("rock", null, "rock", 100, 0, 115), 12, 6).gameObject.AddComponent<Rock> ();

    var pumpkin = Obj ("pumpkin");
    pumpkin.AddComponent<PumpkinBomb> ();
    pumpkin.AddComponent<Rigidbody> ().mass = 2;
    // Both bomb prefabs use trigger boxes centred on the object.
    Box (pumpkin, 4, 0).isTrigger = true;
    pumpkin.AddComponent<MeshRenderer> ();
    pumpkin.AddComponent<AudioSource> ();
    Obj ("pumpkin_fire", pumpkin).AddComponent<ParticleEmitter> ().enabled = false;
    Engine.Prefab (pumpkin, "pumpkin");
    level.bossBombModel = pumpkin;

    var bomb = Obj ("gravity_bomb");
    bomb.AddComponent<GravityBomb> ();
    bomb.AddComponent<Rigidbody> ();
    Box (bomb, 2, 0).isTrigger = true;
    bomb.AddComponent<MeshRenderer> ();
    bomb.AddComponent<AudioSource> ();
    var ring = Obj ("ring", bomb);
    var emitter = ring.AddComponent<ParticleEmitter> ();
    emitter.enabled = false;
    emitter.localVelocity = new Vector3 (0, 0, 10);
    emitter.lifetime = 0.5f;
    ring.AddComponent<WorldParticleCollider> ();
    Obj ("trail", bomb).AddComponent<ParticleEmitter> ();
    Engine.Prefab (bomb, "gravity_bomb");
    level.charBombModel = bomb;
    // Boss-level players get no bomb prefab.
    Characters (null);
  }
}
