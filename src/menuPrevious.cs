/*
 * Returns from character selection to the main menu. It hides every character-selection texture
 * and re-enables the main menu textures, except the credits, games and author panels, which stay
 * hidden. Escape does the same while this button is visible.
 */
using System;
using UnityEngine;

[Serializable]
public class menuPrevious : MonoBehaviour
{
    public virtual void OnMouseUp()
    {
        (GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");

        GameObject.Find("selectCharacterMenuGUI").guiTexture.enabled = false;

        Component[] _guiTextures = GameObject.Find("selectCharacterMenuGUI").GetComponentsInChildren(typeof(GUITexture));

        foreach(GUITexture charTexture in _guiTextures)
        {
            charTexture.enabled = false;
        }
        
        var main_guiTextures = GameObject.Find("mainMenuGUI").GetComponentsInChildren(typeof(GUITexture));
        foreach(GUITexture mainTexture in main_guiTextures)
        {
            // These four panels are skipped so the main menu comes back with only its ordinary
            // entries showing.
            if(mainTexture.name == "menu_credits_bg" || mainTexture.name == "menu_games_bg" || mainTexture.name == "menu_games_author1" || mainTexture.name == "menu_games_author2")
                continue;
            
            mainTexture.enabled = true;
        }
    }

    public virtual void Update()
    {
        if ((Input.GetKeyUp(KeyCode.Escape) && (guiTexture != null)) && guiTexture.enabled)
            OnMouseUp();
    }
}
