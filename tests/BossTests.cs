/*
 * Drives the boss level with scripted commands (wait, show, walk, fire) through Run from the
 * statically imported Player, most tests starting from the ToBoss prefix with Unlocked, and checks
 * the text it prints. Sections splits that output at each show command, so an assertion can target
 * what one show printed. The tests cover the opening, pumpkins falling until game over returns to
 * level selection, bombs against a barrel, the boss and a rock, and the boss's defeat with its
 * star rank and the return to the menu.
 */
using System.Linq;
using Xunit;
using static Player;

public class BossTests
{
  [Fact]
  public void Boss_level_starts_with_ready_go_the_camera_sweep_and_the_laugh ()
  {
    var output = Run (ToBoss + "wait 1\nshow\nwait 3.1\nshow\nshow scare_crow\nshow Main Camera", Unlocked);
    var shows = Sections (output, "show");
    Assert.Contains ("  ready texture", shows[0]);
    Assert.Contains ("Cow [Player] (174.0, 0.0, 97.0)", shows[0]);
    Assert.Contains ("[sound] sound_boss_laugh", output);
    Assert.Contains ("boss_life_33 texture -", shows[1]);
    Assert.Contains ("lifes_number_1 texture yellow_font_3", shows[1]);
    Assert.Contains ("Boss state=1", output);
    Assert.Contains ("level_time=4.03", output);
    Assert.Contains ("Main Camera [MainCamera] (172.0, 160.0, -121.0)", output);
  }

  [Fact]
  public void Pumpkins_fall_on_the_player_until_game_over_returns_to_level_selection ()
  {
    var output = Run (ToBoss + "wait 4.5\nshow Floor\nwait 6\nshow\nwait 4.2\nshow", Unlocked);
    Assert.Contains ("pumpkin(Clone)", output);
    Assert.Contains ("[sound] sound_hit", output);
    Assert.Contains ("BossLevel static current_lifes=2", output);
    var shows = Sections (output, "show");
    Assert.Contains ("[sound] sound_game_over", output);
    Assert.Contains ("game_over texture", shows[0]);
    Assert.Contains ("scene 0", shows[1]);
    Assert.Contains ("level_1 texture", shows[1]);
  }

  [Fact]
  public void Bombs_thrown_break_a_barrel_in_six_hits_and_hit_the_boss_and_a_rock_stops_them ()
  {
    // Each throwTwice fires, waits a second, fires again, waits and shows, so the four of them
    // throw eight bombs with a show after each pair.
    var throwTwice = Fire + "wait 1\n" + Fire + "wait 1\nshow\n";
    // After the eight bombs, a further walk toward negative x and one more bomb follow; the last
    // assertion expects that bomb to rest with x and z between 100 and 110.
    var output = Run (ToBoss + "wait 4\n" + Walk (-1, 0, 4.4f) + throwTwice + throwTwice + throwTwice + throwTwice + "wait 2\nshow\nshow Floor\n"
        + Walk (-1, 0, 3) + Fire + "wait 1\nshow\n", Unlocked);
    var shows = Sections (output, "show");
    Assert.Contains ("barrel [Untagged] (130.0, 0.0, 115.0)", shows[2]);
    Assert.DoesNotContain ("barrel [Untagged] (130.0, 0.0, 115.0)", shows[4]);
    Assert.Contains ("score=250", Sections (output, "show Floor")[0]);
    Assert.Contains ("[sound] sound_zombie_die", output);
    Assert.Contains ("boss_life_33 texture mini_bar_red", shows[4]);
    Assert.Contains ("boss_life_32 texture -", shows[4]);
    Assert.Matches (@"gravity_bomb\(Clone\) \[Untagged\] \(10\d\.\d, \d+\.\d, 10\d\.\d\)", shows[5]);
  }

  [Fact]
  public void The_boss_falls_at_its_33rd_hit_for_10000_and_the_stars_then_the_menu ()
  {
    var output = Run (Fight (17) + "wait 1\nshow Floor\nwait 1\nshow\nwait 1.5\nshow", Unlocked);
    Assert.Contains ("boss_life_2 texture mini_bar_red", output);
    Assert.Contains ("[sound] sound_level_complete", output);
    var stats = Stats (output);
    Assert.Contains ("win_star3 texture star_rank", stats);
    Assert.DoesNotContain ("scare_crow [boss]", stats);
    Assert.Contains ("score=10000", output);
    Assert.Contains ("mainMenuGUI texture", Sections (output, "show").Last ());
  }
}
