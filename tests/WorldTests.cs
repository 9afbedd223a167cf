/*
 * Plays level 1 through the Player helper and checks the scene listing, the Floor state and the
 * stored prefs. Cells are 10 units apart, up on the pad is +z and the start cell is (150, 0, 150).
 * Timing rests on Walk: one cell at speed 1.2 holds the pad for round(10 / 1.2) - 1 = 7 frames,
 * about 0.23 s, and the waits are sized around that.
 */
using Xunit;
using static Player;

public class WorldTests
{
  [Fact]
  public void Level_start_spawns_the_character_then_ready_go_then_the_hud ()
  {
    // At 1 s the ready image shows without the HUD, at 1.7 s ready_go, and at 2.2 s the HUD with
    // three lives and the Cow on the start cell; speed 1.5 from prefs becomes the character's
    // walkSpeed.
    var output = Run (ToLevels + "click level_1\nwait 1\nshow\nwait 0.7\nshow\nwait 0.5\nshow\nshow Cow", "current_speed float 1.5\n");
    var shows = Sections (output, "show");
    Assert.Contains ("[sound] sound_ready_steady_go", output);
    Assert.Contains ("  ready texture", shows[0]);
    Assert.DoesNotContain ("timer_sec_2", shows[0]);
    Assert.Contains ("ready_go texture", shows[1]);
    Assert.DoesNotContain ("ready", shows[2]);
    Assert.Contains ("lifes_number_1 texture yellow_font_3", shows[2]);
    Assert.Contains ("score_number_7 texture yellow_font_0", shows[2]);
    Assert.Contains ("timer_sec_2 texture yellow_font_1", shows[2]);
    Assert.Contains ("Cow [Player] (150.0, 0.0, 150.0)", shows[2]);
    Assert.Contains ("walkSpeed=1.5 isControllable=True", output);
  }

  [Fact]
  public void The_pad_moves_the_character_and_the_camera_follows ()
  {
    var output = Run (Level (1) + Walk (1, 0, 1) + "show Cow\nshow Main Camera\n" + Walk (0, 1, 1) + Walk (-1, 0, 1) + "show Cow");
    // A 7-frame walk right stops at x 159.6, short of the cell centre at 160.
    Assert.Contains ("Cow [Player] (159.6, 0.0, 150.0)", output);
    Assert.Contains ("Main Camera [MainCamera] (137.6, 150.0, -118.0)", output);
    // Back left, the box over the power-up stops it one cell up.
    Assert.Contains ("Cow [Player] (158.4, 0.0, 159.6)", output);
  }

  [Fact]
  public void Fire_drops_bombs_on_the_nearest_free_cell_up_to_the_limit ()
  {
    // The third press comes about 1.5 s after the first drop (0.23 + 0.5 + 0.8), with both bombs
    // still standing, so no third bomb appears.
    var output = Run (Level (1) + Fire + Walk (1, 0, 1) + "wait 0.5\n" + Fire + "wait 0.8\n" + Fire + "wait 0.1\nshow");
    var show = Sections (output, "show")[0];
    Assert.Contains ("bomb(Clone) [bombs] (150.0, 0.8, 150.0)", show);
    Assert.Contains ("bomb(Clone) [bombs] (160.0, 0.8, 150.0)", show);
    Assert.Equal (2, show.Split ("bomb(Clone)").Length - 1);
  }

  [Fact]
  public void A_bomb_explodes_after_two_seconds_and_is_gone_after_three ()
  {
    // Hide's two walks put the first show about 1.7 s after the drop, bomb still there; the
    // explosion sound opens the 0.3 s wait, and the four InnerCore pieces are gone by about 3.1 s.
    var output = Run (Level (1) + Fire + Hide + "wait 1.2\nshow\nwait 0.3\nshow\nwait 1.1\nshow");
    var shows = Sections (output, "show");
    Assert.Contains ("bomb(Clone) [bombs]", shows[0]);
    Assert.DoesNotContain ("InnerCore", shows[0]);
    Assert.StartsWith ("wait 0.3\n[sound] sound_explosion", Sections (output, "wait 0.3")[0]);
    Assert.DoesNotContain ("bomb(Clone)", shows[1]);
    Assert.Equal (4, shows[1].Split ("InnerCore").Length - 1);
    Assert.DoesNotContain ("InnerCore", shows[2]);
  }

  [Fact]
  public void A_blast_breaks_boxes_in_reach_and_shows_what_they_hide_and_a_rock_stops_it ()
  {
    // With reach 2 the first bomb breaks the boxes one cell up and two cells right, raising the
    // score from 0 to 500. The second bomb, at (170, 170), has the rock at (180, 170) in its line,
    // so the box past it survives.
    var output = Run (Level (1) + Fire + Hide + "wait 2\nshow\nshow Floor\nwait 1.2\nshow\nshow Floor\n" + Walk (0, 1, 1) + Walk (1, 0, 1) + Fire
        + Walk (-1, 0, 1) + Walk (0, -1, 1) + "wait 3.5\nshow", "current_expansion float 2\n");
    var shows = Sections (output, "show");
    Assert.Contains ("box [straw] (150.0, 0.0, 160.0)", shows[0]);
    Assert.Contains ("power_up [rollerskate] (150.0, 0.0, 160.0)", shows[0]);
    Assert.Contains ("exit_particles", shows[0]);
    Assert.DoesNotContain ("box [straw] (150.0, 0.0, 160.0)", shows[1]);
    Assert.DoesNotContain ("box [straw] (170.0, 0.0, 150.0)", shows[1]);
    Assert.Contains ("score=0", Sections (output, "show Floor")[0]);
    Assert.Contains ("score=500", Sections (output, "show Floor")[1]);
    Assert.Contains ("rock [rock] (180.0, 0.0, 170.0)", shows[2]);
    Assert.Contains ("box [straw] (190.0, 0.0, 170.0)", shows[2]);
  }

  [Fact]
  public void The_reach_of_a_blast_grows_with_the_expansion ()
  {
    var script = Level (1) + Fire + Hide + "wait 3.5\nshow";
    // The box at (170, 150) is two cells right of the bomb: the default reach leaves it standing,
    // reach 2 breaks it.
    Assert.Contains ("box [straw] (170.0, 0.0, 150.0)", Sections (Run (script), "show")[0]);
    Assert.DoesNotContain ("box [straw] (170.0, 0.0, 150.0)", Sections (Run (script, "current_expansion float 2\n"), "show")[0]);
  }

  [Fact]
  public void Enemies_walk_the_grid_die_in_a_blast_for_their_score_and_the_last_shows_the_hidden_power_up ()
  {
    // Each bomb, two cells below the top corridor, catches an enemy walking along it: the dragon, up from
    // its row, then the wolf.
    var bomb = Fire + Walk (-1, 0, 1) + Walk (0, -1, 2) + "show\nwait 3.3\nshow Floor\n";
    var output = Run (Level (1) + Hide + Walk (0, 1, 1) + Walk (1, 0, 1) + "wait 5.8\n" + bomb + Walk (0, 1, 2) + Walk (1, 0, 1) + "wait 3.7\n" + bomb + "show",
        "current_expansion float 2\n");
    var shows = Sections (output, "show");
    Assert.Matches (@"dragon \[enemies\] \(18\d\.\d, 0\.0, 190\.0\)", shows[0]);
    var floors = Sections (output, "show Floor");
    Assert.Contains ("score=2250", floors[0]);
    Assert.Contains ("num_enemies=1", floors[0]);
    // Between the two readings the score rises by 1500 as the last enemy dies, and the final
    // listing then shows the box at (150, 160) together with the power-up it hides.
    Assert.Contains ("score=3750", floors[1]);
    Assert.Contains ("num_enemies=0", floors[1]);
    Assert.DoesNotContain ("[enemies]", shows[2]);
    Assert.Contains ("box [straw] (150.0, 0.0, 160.0)", shows[2]);
    Assert.Contains ("power_up [rollerskate] (150.0, 0.0, 160.0)", shows[2]);
  }

  [Fact]
  public void A_revealed_power_up_is_picked_by_walking_into_it_once_per_level ()
  {
    var output = Run (Level (1) + Fire + Hide + "wait 3.3\n" + Walk (-1, 0, 1) + "wait 1\nshow\nshow Floor\nprefs");
    Assert.DoesNotContain ("power_up", Sections (output, "show")[0]);
    Assert.Contains ("[sound] sound_pickup", output);
    Assert.Contains ("score=1250", output);
    // The pick raises current_speed from 1.2 to 1.35 and scores 1250, and prefs store both the
    // speed and picked_power_up_1.
    Assert.Contains ("current_speed=1.35", output);
    Assert.Contains ("picked_power_up_1 = 1", output);
    Assert.Contains ("current_speed = 1.35", output);
  }

  [Fact]
  public void Hits_cost_a_life_and_send_back_to_start_until_game_over_resets_the_powerups ()
  {
    // The first bomb hits the Cow one cell right of it, costing a life and sending it back to the
    // start cell; two more self-hits there end the game, which returns to scene 0 and resets the
    // stored power-ups, including the seeded picked_power_up_3.
    var output = Run (Level (1) + Fire + Walk (1, 0, 1) + "wait 2\nshow Cow\nwait 1.2\n" + Fire + "wait 3.3\n" + Fire + "wait 3.3\nshow\nwait 4.2\nshow\nprefs",
        "current_speed float 1.5\ncurrent_bombs int 3\npicked_power_up_3 int 1\n");
    Assert.Contains ("Cow [Player] (150.0, 0.0, 150.0)", output);
    Assert.Contains ("damaged=True", output);
    Assert.Contains ("current_lifes=2", output);
    var shows = Sections (output, "show");
    Assert.Contains ("[sound] sound_game_over", output);
    Assert.Contains ("game_over texture", shows[0]);
    Assert.DoesNotContain ("lifes_number_1", shows[0]);
    Assert.Contains ("level_1 texture", shows[1]);
    Assert.Contains ("scene 0", shows[1]);
    Assert.Contains ("current_bombs = 2\ncurrent_expansion = 1\ncurrent_speed = 1.2\npicked_power_up_1 = 0", output);
    Assert.Contains ("picked_power_up_3 = 0", output);
  }

  // Breaks the box over the power-up and picks it, then the box over the exit, and walks in.
  public static readonly string ToTheExit = Fire + Hide + "wait 2.8\n" + Walk (-1, 0, 1) + Walk (1, 0, 1, 1.35f) + Walk (0, -1, 1, 1.35f)
      + Fire + Walk (0, 1, 1, 1.35f) + Walk (1, 0, 1, 1.35f) + "wait 2.7\n" + Walk (0, -1, 1, 1.35f);

  [Fact]
  public void The_exit_gives_stars_shows_the_stats_and_leads_to_the_next_level ()
  {
    // ToTheExit walks at 1.35 after the pick, so each of those walks holds round(10 / 1.35) - 1 =
    // 6 frames. With the power-up taken, all three stars are given and stored, and the next button
    // loads scene 1 as level 2.
    var output = Run (Level (1) + ToTheExit + "wait 3\nshow\nclick win_next_button\nwait 0.1\nshow Floor\nprefs");
    Assert.Contains ("[sound] sound_level_complete", output);
    var show = Sections (output, "show")[0];
    Assert.Contains ("Cow [Player] (170.0, 0.0, 150.0)", show);
    Assert.Contains ("win_star2 texture star_rank", show);
    Assert.Contains ("win_star3 texture star_rank", show);
    Assert.Contains ("win_second1 texture numbers_level_font_1 ", show);
    Assert.Contains ("win_second2 texture numbers_level_font_0 ", show);
    Assert.Contains ("level_stars_1 = 3", output);
    Assert.Contains ("> click win_next_button\n[sound] sound_click_option\n[scene] 1 loaded", output);
    Assert.Contains ("current_level=2 current_world=1", output);
  }

  [Fact]
  public void Pause_and_resume_by_button_or_escape_and_quit_to_level_selection ()
  {
    var output = Run (Level (1) + "key escape\nwait 1\nshow\nkey escape\nwait 1\nshow\nclick pause_game\nclick paused_resume_button\nwait 1\nshow\n"
        + "click pause_game\nclick paused_quit_button\nwait 0.1\nshow");
    var shows = Sections (output, "show");
    Assert.Contains ("paused_BG texture", shows[0]);
    Assert.Contains ("pause_game texture pause_icon_on", shows[0]);
    // Scene time stops while paused: it reads 2.33 after the paused second, 3.33 after one resumed
    // second, and 4.37 after the button pause, resume and another second.
    Assert.Contains ("scene 1, time 2.33", shows[0]);
    Assert.DoesNotContain ("paused_BG", shows[1]);
    Assert.Contains ("pause_game texture pause_icon_off", shows[1]);
    Assert.Contains ("scene 1, time 3.33", shows[1]);
    Assert.DoesNotContain ("paused_BG", shows[2]);
    Assert.Contains ("scene 1, time 4.37", shows[2]);
    Assert.Contains ("scene 0", shows[3]);
    Assert.Contains ("level_1 texture", shows[3]);
  }
}
