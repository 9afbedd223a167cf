using System.Linq;
using Xunit;
using static Player;

// Rules of play: the HUD, enemies, stars, bombs and power-ups.
public class RuleTests
{
  static readonly string PickPowerUp = Fire + Hide + "wait 3.3\n" + Walk (-1, 0, 1) + "wait 1\n";

  [Fact]
  public void The_hud_shows_minutes_seconds_and_seven_score_digits ()
  {
    // Back on the start cell, below the power-up's, the player keeps a life through the 70 s.
    var show = Sections (Run (Level (1) + PickPowerUp + Walk (0, -1, 1) + "wait 70\nshow"), "show")[0];
    foreach (var digit in new[] { "timer_min_1 texture yellow_font_0", "timer_min_2 texture yellow_font_1", "timer_sec_1 texture yellow_font_1", "timer_sec_2 texture yellow_font_5",
        "score_number_3 texture yellow_font_0", "score_number_4 texture yellow_font_1", "score_number_5 texture yellow_font_2", "score_number_6 texture yellow_font_5", "score_number_7 texture yellow_font_0" })
      Assert.Contains (digit, show);
  }

  [Fact]
  public void An_enemy_near_the_player_attacks_it_and_goes_back_to_its_start ()
  {
    // The dragon comes down the column beside the player's cell.
    var output = Run (Level (1) + Hide + "wait 48.2667\nshow\nwait 0.3\nshow");
    var shows = Sections (output, "show");
    Assert.Contains ("[sound] sound_hit", output);
    Assert.Contains ("lifes_number_1 texture yellow_font_2", shows[0]);
    Assert.Contains ("Cow [Player] (150.0, 0.0, 150.0)", shows[0]);
    Assert.Matches (@"dragon \[enemies\] \(170\.0, 0\.0, 16\d\.\d\)", shows[0]);
    Assert.Contains ("dragon [enemies] (230.0, 0.0, 170.0)", shows[1]);
  }

  [Fact]
  public void An_enemy_walking_at_a_bomb_turns_back_and_one_walled_in_waits_for_the_blast ()
  {
    // The dragon comes down the bomb's column and goes back up from the cell above it.
    var output = Run (Level (1) + Hide + Walk (0, 1, 1) + Walk (1, 0, 1) + "wait 46.1\n" + Fire + Walk (-1, 0, 1) + "show\n" + Walk (0, -1, 2) + "show\nwait 2");
    Assert.Contains ("bomb(Clone) [bombs] (170.0, 0.8, 170.0)", output);
    var dragon = Sections (output, "show").Select (s => float.Parse (System.Text.RegularExpressions.Regex.Match (s, @"dragon \[enemies\] \(170\.0, 0\.0, (\S+)\)").Groups[1].Value,
        System.Globalization.CultureInfo.InvariantCulture)).ToList ();
    Assert.InRange (dragon[0], 177.5f, 182);
    Assert.True (dragon[1] > dragon[0] + 5);
    Assert.DoesNotContain ("[sound] sound_enemy_die", output);

    // A bomb laid at the top of the dead end under the top corridor walls in the wolf walking down
    // it, and the wolf waits there until the blast kills it.
    output = Run (Level (1) + Hide + Walk (0, 1, 1) + Walk (1, 0, 1) + "wait 15\n" + Walk (0, 1, 2.3f) + Walk (1, 0, 1.7f) + Fire + "wait 1.5\nshow\nwait 2\nshow Floor");
    Assert.Contains ("wolf [enemies] (190.0, 0.0, 180.0)", Sections (output, "show")[0]);
    Assert.Contains ("bomb(Clone) [bombs] (190.0, 0.8, 190.0)", Sections (output, "show")[0]);
    Assert.Contains ("score=1500", output);
    Assert.Contains ("num_enemies=1", output);
  }

  [Fact]
  public void Stars_at_the_exit_need_the_power_up_for_three_and_stored_stars_are_never_lowered ()
  {
    var output = Run (Level (1) + Walk (1, 0, 1) + Fire + Walk (0, 1, 1) + Walk (1, 0, 1) + "wait 3.5\n" + Walk (0, -1, 1) + "wait 3\nshow", "level_stars_1 int 3\n");
    var show = Sections (output, "show")[0];
    Assert.Contains ("win_star2 texture star_rank", show);
    Assert.Contains ("win_star3 texture - ", show);
    Assert.Contains ("level_stars_1 = 3", output);
  }

  [Fact]
  public void A_hit_leaves_one_star_at_the_boss ()
  {
    var output = Run (Fight (20, true), Unlocked);
    Assert.Contains ("[sound] sound_hit", output);
    Assert.Contains ("win_star2 texture - ", Stats (output));
  }

  [Fact]
  public void A_fire_press_is_lost_while_the_nearest_cell_holds_a_bomb ()
  {
    var output = Run (Level (1) + Fire + "wait 1\n" + Fire + "wait 0.1\nshow Floor\n");
    Assert.Single (Sections (output, "mouse up 650 100").Where (s => s.Contains ("sound_bomb_drop")).Concat (Sections (output, "wait 1").Where (s => s.Contains ("sound_bomb_drop"))));
    Assert.Contains ("bombs=[1]", output);
  }

  [Fact]
  public void A_power_up_already_won_on_this_level_scores_but_changes_nothing ()
  {
    var output = Run (Level (1) + PickPowerUp + "show Floor\nprefs", "picked_power_up_1 int 1\n");
    Assert.Contains ("[sound] sound_pickup", output);
    Assert.Contains ("score=1250", output);
    Assert.Contains ("current_speed=1.2", output);
    Assert.DoesNotContain ("current_speed =", output);
  }
}
