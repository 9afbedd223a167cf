/*
 * Drives the menu scene with scripts of enter, exit, click, key and show commands, each test on a
 * fresh host, and splits the echoed output into the sections each show printed. Sound, URL and
 * scene-load lines follow the echoed command that caused them, so several assertions match both
 * together as one substring.
 */
using Xunit;
using static Player;

public class MenuTests
{
  [Fact]
  public void Escape_on_the_main_screen_quits ()
  {
    // Two shows are typed but only one section comes back: once escape quits, the host prints
    // nothing for the later command.
    var output = Run ("show\nkey escape\nshow");
    Assert.Contains ("mainMenuGUI texture", Sections (output, "show")[0]);
    Assert.Contains ("> key escape\n[quit]", output);
    Assert.Single (Sections (output, "show"));
  }

  [Fact]
  public void Play_lights_on_hover_and_opens_character_selection ()
  {
    // Hovering menu_credits first lets the test check that hovering menu_play replaces the credits
    // panel; the hover ends only when menu_play_bg, not menu_play, is exited.
    var output = Run ("enter menu_credits\nenter menu_play\nshow\nexit menu_play_bg\nshow\nclick menu_play\nshow");
    var shows = Sections (output, "show");
    Assert.Contains ("menu_play texture menu_playgame_on", shows[0]);
    Assert.Contains ("menu_play_bg texture", shows[0]);
    Assert.DoesNotContain ("menu_credits_bg", shows[0]);
    Assert.DoesNotContain ("menu_games_author1", shows[0]);
    Assert.Contains ("menu_play texture menu_playgame_off", shows[1]);
    Assert.DoesNotContain ("menu_play_bg", shows[1]);
    Assert.Contains ("> click menu_play\n[sound] sound_click_option", output);
    Assert.Contains ("selectCharacterMenuGUI texture", shows[2]);
    Assert.DoesNotContain ("mainMenuGUI", shows[2]);
  }

  [Fact]
  public void Credits_show_the_panel_and_both_authors_until_the_panel_is_left ()
  {
    var output = Run ("enter menu_credits\nshow\nexit menu_credits_bg\nshow");
    var shows = Sections (output, "show");
    // The panel holds while the pointer stays over menu_credits_bg; exiting that background clears
    // all four pieces at once, as the second loop checks.
    foreach (var name in new[] { "menu_credits_bg", "menu_games_bg", "menu_games_author1", "menu_games_author2", "menu_credits texture menu_credits_on" })
      Assert.Contains (name, shows[0]);
    foreach (var name in new[] { "menu_credits_bg", "menu_games_bg", "menu_games_author1", "menu_games_author2" })
      Assert.DoesNotContain (name, shows[1]);
  }

  [Fact]
  public void Studio_links_open_the_studio_page ()
  {
    var output = Run ("click menu_more_games\nclick menu_studio_games");
    Assert.Contains ("> click menu_more_games\n[url] http://www.studio.example/\n", output);
    // The two addresses differ by a trailing slash, and only this button's assertion also requires
    // the click sound right after its URL line.
    Assert.Contains ("> click menu_studio_games\n[url] http://www.studio.example\n[sound] sound_click_option", output);
  }

  [Fact]
  public void Character_selection_previews_selects_and_goes_back ()
  {
    // Cow is preselected: hovering the Pig box turns Pig's name on and Cow's off, and leaving it
    // restores Cow. Back and escape each return to the main menu; the last part picks Pig, takes
    // level 1 and expects Pig spawned and charSelected set.
    var output = Run ("click menu_play\nenter box_Pig_selection\nshow\nexit box_Pig_selection\nshow\nclick box_Pig_selection\n"
        + "click select_char_back\nshow\nclick menu_play\nkey escape\nshow\nclick menu_play\nclick select_char_next\nclick level_1\nwait 0.1\nshow Pig");
    var shows = Sections (output, "show");
    Assert.Contains ("selectPig texture Pig_name_on", shows[0]);
    Assert.Contains ("selectCow texture Cow_name_off", shows[0]);
    Assert.Contains ("selectCow texture Cow_name_on", shows[1]);
    Assert.Contains ("> click box_Pig_selection\n[sound] moo_Pig", output);
    Assert.Contains ("menu_play texture", shows[2]);
    Assert.DoesNotContain ("selectCharacterMenuGUI", shows[2]);
    Assert.DoesNotContain ("menu_games_author1", shows[2]);
    Assert.Contains ("menu_play texture", shows[3]);
    Assert.Contains ("Pig [Player]", output);
    Assert.Contains ("charSelected=Pig", output);
  }

  [Fact]
  public void Next_opens_level_selection_and_back_or_escape_returns ()
  {
    // next_bg_selector and select_char_next both open level selection, and back or escape from it
    // returns to character selection, not to the main menu.
    var output = Run ("click menu_play\nclick next_bg_selector\nshow\nclick select_level_back\nshow\nclick select_char_next\nkey escape\nshow");
    var shows = Sections (output, "show");
    Assert.Contains ("level_1 texture", shows[0]);
    Assert.DoesNotContain ("selectCharacterMenuGUI", shows[0]);
    Assert.Contains ("selectCharacterMenuGUI texture", shows[1]);
    Assert.DoesNotContain ("level_1", shows[1]);
    Assert.Contains ("selectCharacterMenuGUI texture", shows[2]);
  }

  [Fact]
  public void Level_selection_opens_levels_by_stars_and_starts_with_stored_powerups ()
  {
    // With two stars on level 1, level 2 is open and level 3 dimmed, so the level_3 click prints
    // nothing; the level_2 click loads scene 1 with the seeded bombs and expansion carried into
    // the level.
    var output = Run (ToLevels + "show\nenter selectLevelBorder_2\nshow\nclick level_3\nclick level_2\nwait 0.1\nshow Floor",
        "level_stars_1 int 2\ncurrent_bombs int 3\ncurrent_expansion float 2\n");
    var shows = Sections (output, "show");
    Assert.Contains ("level_2 texture - alpha 1.0", shows[0]);
    Assert.Contains ("level_3 texture - alpha 0.3", shows[0]);
    Assert.Contains ("star_2 texture level_star_1 alpha 1.0\n  star_3 texture - alpha 1.0\n  selectLevelBorder_2", shows[0]);
    Assert.Contains ("selectLevelBorder_2 texture level_box_selection_on", shows[1]);
    Assert.Contains ("> click level_3\n> click level_2\n[sound] sound_click_option\n[scene] 1 loaded", output);
    Assert.Contains ("current_bombs=3 current_level=2 current_world=1 current_expansion=2", output);
  }

  [Fact]
  public void Boss_entry_shows_once_level_15_has_stars_and_starts_the_boss_level ()
  {
    // Without stars on level 15 the boss button is hidden; a single star is enough to show it.
    Assert.Contains ("menu_go_to_boss is not shown", Run ("click menu_go_to_boss"));
    var output = Run ("click menu_go_to_boss", "level_stars_15 int 1\n");
    Assert.Contains ("> click menu_go_to_boss\n[sound] sound_click_option\n[scene] 4 loaded", output);
  }

  [Fact]
  public void Sound_toggle_mutes_the_menu_and_the_levels ()
  {
    var output = Run ("click sound_on_off\nshow\nclick menu_play\n" + "click select_char_next\nclick level_1\nwait 2.2\nclick game_sound\nshow\n" + Fire + "wait 0.1\nshow Floor");
    var shows = Sections (output, "show");
    Assert.Contains ("sound_on_off texture sound_icon_off", shows[0]);
    // Muting in the menu silences everything, menu clicks and the ready-go included, until the
    // in-level game_sound click starts the music again.
    Assert.DoesNotContain ("[sound]", output.Substring (0, output.IndexOf ("> click game_sound")));
    Assert.Contains ("game_sound texture sound_icon_on", shows[1]);
    Assert.Contains ("> click game_sound\n[sound] music", output);
    Assert.Contains ("[sound] sound_bomb_drop", output);
    Assert.Contains ("sound=True", output);
    // Off, the boss level is silent too: its ready-go, the pumpkins, the bombs thrown and the boss hit.
    var boss = Run ("click sound_on_off\n" + ToBoss + "wait 4\n" + Fire + "wait 1\n" + Fire + "wait 2\nshow", Unlocked);
    // The red mini bar shows the thrown bombs hit the boss, yet no sound line follows the boss
    // scene load.
    Assert.Contains ("boss_life_33 texture mini_bar_red", boss);
    Assert.DoesNotContain ("[sound]", boss.Substring (boss.IndexOf ("[scene] 4 loaded")));
  }
}
