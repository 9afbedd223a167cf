/*
 * Drives the Play entry of the main menu. Hovering highlights the Play entry, hides the credits
 * and games panels and resets the credits entry to its off texture, so only one entry looks
 * active. Clicking plays the click sound and switches to character selection. It does this by
 * disabling every GUITexture under mainMenuGUI and enabling every one under
 * selectCharacterMenuGUI.
 */
using System;
using UnityEngine;

[Serializable]
public class menuPlay : MonoBehaviour
{
	public virtual void OnMouseEnter()
    {
	    var gui_bg_play = GameObject.Find("menu_play_bg").GetComponent(typeof(GUITexture)) as GUITexture;
	    gui_bg_play.guiTexture.enabled = true;
	    
	    var gui_play = GameObject.Find("menu_play").GetComponent(typeof(GUITexture)) as GUITexture;
	    Texture play_on = Resources.Load("menu_playgame_on") as Texture;
	    gui_play.guiTexture.texture = play_on;

	    var gui_credits_bg = GameObject.Find("menu_credits_bg").GetComponent(typeof(GUITexture)) as GUITexture;
	    gui_credits_bg.guiTexture.enabled = false;
	    
	    //Games background
	    var gui_games_bg = GameObject.Find("menu_games_bg").GetComponent(typeof(GUITexture)) as GUITexture;
	    gui_games_bg.guiTexture.enabled = false;
	    var gui_games_juan = GameObject.Find("menu_games_author1").GetComponent(typeof(GUITexture)) as GUITexture;
	    gui_games_juan.guiTexture.enabled = false;
	    var gui_games_taykron = GameObject.Find("menu_games_author2").GetComponent(typeof(GUITexture)) as GUITexture;
	    gui_games_taykron.guiTexture.enabled = false;
	    
	    var gui_credits = GameObject.Find("menu_credits").GetComponent(typeof(GUITexture)) as GUITexture;
	    Texture credits_off = Resources.Load("menu_credits_off") as Texture;
        gui_credits.guiTexture.texture = credits_off;
	}

	public virtual void  OnMouseUp()
	{
		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");
	    showCharSelection();
	}

	/// <summary>
	/// Static, so it can be called without a menuPlay instance.
	/// </summary>
	public static void  showCharSelection()
	{
	    // GetComponentsInChildren also returns the root's own GUITexture, so the menu root is
	    // hidden along with its children.
	    Component[]  main_guiTextures = GameObject.Find("mainMenuGUI").GetComponentsInChildren(typeof(GUITexture));
	    
	    foreach(GUITexture mainTexture in main_guiTextures)
	    {
	        mainTexture.enabled = false;
	    }
	    
	    GameObject.Find("selectCharacterMenuGUI").guiTexture.enabled = true;

	    Component[]  char_guiTextures = GameObject.Find("selectCharacterMenuGUI").GetComponentsInChildren(typeof(GUITexture));
	    
	    foreach(GUITexture charTexture in char_guiTextures)
	    {
	        charTexture.enabled = true;
	    }
	}
}
