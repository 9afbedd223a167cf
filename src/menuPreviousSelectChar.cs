/*
 * Returns from level selection to character selection. It hides every GUITexture under selectLevel
 * and enables every one under selectCharacterMenuGUI. Escape triggers the same while this button
 * is visible.
 */
using System;
using UnityEngine;

[Serializable]
public class menuPreviousSelectChar : MonoBehaviour
{
	public virtual void OnMouseUp()
	{
		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");

		Component[] _guiTextures = GameObject.Find("selectLevel").GetComponentsInChildren(typeof(GUITexture));

        foreach(GUITexture levelTexture in _guiTextures)
        {
            levelTexture.enabled = false;
        }
	    
        // The loop below includes the root's own GUITexture, so the root ends up enabled after
        // all.
        GameObject.Find("selectCharacterMenuGUI").guiTexture.enabled = false;

        Component[]  char_guiTextures = GameObject.Find("selectCharacterMenuGUI").GetComponentsInChildren(typeof(GUITexture));
        
        foreach(GUITexture charTexture in char_guiTextures)
        {
            charTexture.enabled = true;
        }
	}

	public virtual void Update ()
	{
		if ((Input.GetKeyUp(KeyCode.Escape) && (guiTexture != null)) && guiTexture.enabled)
			OnMouseUp();
	}
}
