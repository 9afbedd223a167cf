/*
 * Next button on character selection. Hovering lights next_bg_selector, and clicking plays the
 * click sound and moves to level selection right away through DoFade. The static
 * goToLevelSelection, which menuSelectionNextBG also calls, hides the main menu and character
 * selection roots and all their textures. It then enables every texture under selectLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class menuSelectionNext : MonoBehaviour
{
    public virtual void OnMouseEnter()
    {
        GameObject.Find("next_bg_selector").guiTexture.texture = Resources.Load("menu_light_active_options") as Texture;
    }

    public virtual void OnMouseUp()
    {
        (GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");

        DoFade(1.5f);
    }

    /// <summary>
    /// Goes straight to goToLevelSelection with no fade.
    /// </summary>
    public virtual void DoFade( float fadeLength )
    {
        menuSelectionNext.goToLevelSelection();
    }

    public static void  goToLevelSelection()
    {
        GameObject.Find("mainMenuGUI").guiTexture.enabled = false;
        
        Component[] main_guiTextures = GameObject.Find("mainMenuGUI").GetComponentsInChildren(typeof(GUITexture));

        foreach(GUITexture mainTexture in main_guiTextures)
        {
            mainTexture.enabled = false;
        }
	    
        GameObject.Find("selectCharacterMenuGUI").guiTexture.enabled = false;

        Component[] char_guiTextures = GameObject.Find("selectCharacterMenuGUI").GetComponentsInChildren(typeof(GUITexture));
        foreach(GUITexture charTexture in char_guiTextures)
        {
            charTexture.enabled = false;
        }

        // The root is disabled here, but the loop below includes the root's own GUITexture and
        // enables it again.
        GameObject.Find("selectLevel").guiTexture.enabled = false;
        Component[] level_guiTextures = GameObject.Find("selectLevel").GetComponentsInChildren(typeof(GUITexture));
        foreach(GUITexture levelTexture in level_guiTextures)
        {
            levelTexture.enabled = true;
        }
    }
}
