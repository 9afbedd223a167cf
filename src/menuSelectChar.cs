/*
 * One instance per character button, keyed by charName. Hovering plays that character's win
 * animation and lights its name and box while dimming the other three. Leaving restores the
 * highlight to GlobalConfig.charSelected and returns the hovered character to idle unless it is
 * the selection. Clicking commits the choice, swapping animations and sounds between the old and
 * new characters.
 */
using System;
using UnityEngine;

[Serializable]
public class menuSelectChar : MonoBehaviour
{
    public string charName;

    public menuSelectChar()
    {
        charName = "Cow";
    }
    
    public virtual void OnMouseEnter()
    {
        GameObject go = GameObject.Find(charName);
        go.animation.Play("win");
        
        // Object and resource names are built from each entry; for Cat these are selectCat,
        // Cat_name_on or Cat_name_off, and box_Cat_selection.
        string[] chars = new string[] {"Cow", "Cat", "Chicken", "Pig"};
        
        foreach(string item in chars)
        {
            if(item == charName)
            {
                GameObject.Find("select" + item).guiTexture.texture = Resources.Load(item + "_name_on") as Texture;
                GameObject.Find("box_" + item + "_selection").guiTexture.texture = Resources.Load("box_char_selection_active") as Texture;
            }
            else
            {
                GameObject.Find("select" + item).guiTexture.texture = Resources.Load(item + "_name_off") as Texture;
                GameObject.Find("box_" + item + "_selection").guiTexture.texture = Resources.Load("box_char_selection") as Texture;
            }
        }
    }

    public virtual void OnMouseExit()
    {
        GameObject go;
        
        // The selected character keeps its win pose after the pointer leaves.
        if(GlobalConfig.charSelected != charName)
        {
            go = GameObject.Find(charName);
            go.animation.CrossFade("idle");
        }

        string[] chars = new string[] {"Cow", "Cat", "Chicken", "Pig"};
        foreach(string item in chars)
        {
            if(item == GlobalConfig.charSelected)
            {
                GameObject.Find("select" + item).guiTexture.texture = Resources.Load(item + "_name_on") as Texture;
                GameObject.Find("box_" + item + "_selection").guiTexture.texture = Resources.Load("box_char_selection_active") as Texture;

            }
            else
            {
                GameObject.Find("select" + item).guiTexture.texture = Resources.Load(item + "_name_off") as Texture;
                GameObject.Find("box_" + item + "_selection").guiTexture.texture = Resources.Load("box_char_selection") as Texture;
            }
        }
    }

    public virtual void  OnMouseUp()
    {
        // Clicking the current selection does nothing, so its sound and animation are not
        // restarted.
        if (charName == GlobalConfig.charSelected)
            return;

        GameObject oldChar = GameObject.Find(GlobalConfig.charSelected);
        GameObject newChar = GameObject.Find(charName);

	    if (GlobalConfig.sound)
	    {
	        // Both sounds are stopped first so only the new character's sound plays.
	        oldChar.audio.Stop();
	        newChar.audio.Stop();
	        newChar.audio.Play();
	    }

        oldChar.animation.CrossFade("idle");
        newChar.animation.CrossFade("win");

        // Updated last, and later read by OnMouseExit to decide which character stays highlighted.
        GlobalConfig.charSelected = charName;
    }
}
