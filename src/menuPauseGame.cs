/*
 * Toggles the game pause from a button click or the Escape key. OnMouseUp only allows the toggle
 * on a boss level, or on a normal level while level time and lives remain. The static PauseGame,
 * which the resume button also calls, sets GlobalConfig.pause, freezes or restores time, swaps the
 * icon texture and shows or hides the paused overlay.
 */
using System;
using UnityEngine;

[Serializable]
public class menuPauseGame : MonoBehaviour
{
	private Init init;
	private BossLevel boss_level;

	public virtual void  Start()
	{
	    init = GameObject.Find("Floor").GetComponent(typeof(Init)) as Init;
	    // Floor carries either an Init or a BossLevel, and boss_level is looked up only when Init
	    // is missing.
	    if (init == null) boss_level = GameObject.Find("Floor").GetComponent(typeof(BossLevel)) as BossLevel;
	}

	public virtual void  Update()
	{
		// Escape counts only while this button's texture is visible.
		if ((Input.GetKeyUp(KeyCode.Escape) && (guiTexture != null)) && guiTexture.enabled) OnMouseUp();
	}

	public virtual void  OnMouseUp()
	{
	    var pause = !GlobalConfig.pause;
	    
	    if(boss_level != null)
	        PauseGame(pause);
	    else if (init.level_time > 0 && Init.current_lifes > 0)
	        PauseGame(pause);
	}

	public static void  PauseGame( bool _pause )
	{
	    GlobalConfig.pause = _pause;
	    
	    GUITexture pause_icon = GameObject.Find("pause_game").GetComponent(typeof(GUITexture)) as GUITexture;
	    Texture pause_texture = Resources.Load("pause_icon_on") as Texture;
	    Texture play_texture = Resources.Load("pause_icon_off") as Texture;

	    if (GlobalConfig.pause)
	    {
	        Time.timeScale = 0;
	        if(pause_icon)
	            pause_icon.texture = pause_texture;
	    }
	    else
	    {
	        Time.timeScale = 1.0f;
	        if(pause_icon)
	            pause_icon.texture = play_texture;
	    }

	    // The overlay is toggled only when the pause_game icon is found.
	    if(pause_icon)
	    {
	        GameObject.Find("paused_BG").guiTexture.enabled = _pause;
	        GameObject.Find("paused_quit_button").guiTexture.enabled = _pause;
	        GameObject.Find("paused_resume_button").guiTexture.enabled = _pause;
	        GameObject.Find("paused_title").guiTexture.enabled = _pause;
	    }
	    
	    // The physics step follows timeScale: 0 while paused, 0.02 when running.
	    Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
}
