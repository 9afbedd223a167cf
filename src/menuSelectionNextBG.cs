/*
 * Background behind the Next button. It swaps its texture on hover enter and exit. A click plays
 * the click sound and runs the same goToLevelSelection as the Next button, so clicking either one
 * opens level selection.
 */
using System;
using UnityEngine;

[Serializable]
public class menuSelectionNextBG : MonoBehaviour
{
    public virtual void OnMouseEnter()
    {
        guiTexture.texture = Resources.Load("menu_light_active_options") as Texture;
    }

    public virtual void OnMouseExit()
    {
        guiTexture.texture = Resources.Load("menu_background_dark_credits") as Texture;
    }

    public virtual void OnMouseUp()
    {
        (GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");

        menuSelectionNext.goToLevelSelection();
    }
}
