using System.Linq;
using Xunit;
using static Player;

// The rules and branches the jobs rest on.
public class RuleTests
{
  static readonly string PickPowerUp = Fire + Hide + "wait 3.3\n" + Walk (-1, 0, 1) + "wait 1\n";

  [Fact]
  public void The_hud_shows_minutes_seconds_and_seven_score_digits ()
  {
    var show = Sections (Run (Level (1) + PickPowerUp + "wait 70\nshow"), "show")[0];
    foreach (var digit in new[] { "timer_min_1 texture yellow_font_0", "timer_min_2 texture yellow_font_1", "timer_sec_1 texture yellow_font_1", "timer_sec_2 texture yellow_font_5",
        "score_number_3 texture yellow_font_0", "score_number_4 texture yellow_font_1", "score_number_5 texture yellow_font_2", "score_number_6 texture yellow_font_5", "score_number_7 texture yellow_font_0" })
      Assert.Contains (digit, show);
  }

  [Fact]
  public void An_enemy_near_the_player_attacks_it_and_goes_back_to_its_start ()
  {
    var output = Run (Level (1) + Hide + Walk (0, 1, 1) + Walk (1, 0, 1) + Walk (0, 1, 1.2f) + "wait 2.3\nshow\nwait 0.2\nshow");
    var shows = Sections (output, "show");
    Assert.Contains ("[sound] sound_hit", output);
    Assert.Contains ("lifes_number_1 texture yellow_font_2", shows[0]);
    Assert.Contains ("Cow [Player] (150.0, 0.0, 150.0)", shows[0]);
    Assert.Matches (@"wolf \[enemies\] \((175|176)\.\d, 0\.0, 190\.0\)", shows[0]);
    Assert.Matches (@"wolf \[enemies\] \((189|190|191)\.\d, 0\.0, 190\.0\)", shows[1]);
  }

  [Fact]
  public void An_enemy_walking_at_a_bomb_turns_back ()
  {
    var script = Level (1) + Hide + Walk (0, 1, 1) + Walk (1, 0, 1) + Walk (0, 1, 1.9f) + Fire + Walk (0, -1, 1.9f);
    for (int k = 0; k < 12; k++) script += "wait 0.2\nshow\n";
    var output = Run (script);
    Assert.Contains ("bomb(Clone) [bombs] (170.0, 0.8, 190.0)", output);
    var wolf = Sections (output, "show").Select (s => float.Parse (System.Text.RegularExpressions.Regex.Match (s, @"wolf \[enemies\] \((\S+),").Groups[1].Value,
        System.Globalization.CultureInfo.InvariantCulture)).ToList ();
    Assert.InRange (wolf.Min (), 177.5f, 182);
    Assert.True (wolf.Last () > wolf.Min () + 5);
    Assert.DoesNotContain ("[sound] sound_enemy_die", output);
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
