using System;
using UnityEngine;

/// <summary>
/// Back button from the character screen to the main menu.
/// </summary>
[Serializable]
public class menuPrevious : MonoBehaviour
{
    public virtual void OnMouseUp()
    {
        (GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");

        GameObject.Find("selectCharacterMenuGUI").guiTexture.enabled = false;

        Component[] _guiTextures = GameObject.Find("selectCharacterMenuGUI").GetComponentsInChildren(typeof(GUITexture));
        GUITexture guiTexture = null;

        foreach(GUITexture charTexture in _guiTextures)
        {
            guiTexture = charTexture as GUITexture;
            guiTexture.enabled = false;
        }
        
        var main_guiTextures = GameObject.Find("mainMenuGUI").GetComponentsInChildren(typeof(GUITexture));
        foreach(GUITexture mainTexture in main_guiTextures)
        {
            guiTexture = mainTexture as GUITexture;
            
            // These panels start hidden and only appear when hovered, so returning leaves them
            // off.
            if(guiTexture.name == "menu_credits_bg" || guiTexture.name == "menu_games_bg" || guiTexture.name == "menu_games_author1" || guiTexture.name == "menu_games_author2")
                continue;
            
            guiTexture.enabled = true;
        }
    }

    public virtual void Update()
    {
        if ((Input.GetKeyUp(KeyCode.Escape) && (guiTexture != null)) && guiTexture.enabled)
            OnMouseUp();
    }
}
