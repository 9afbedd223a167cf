/*
 * Drives the level buttons and their star icons in level selection. Start unlocks a button, by
 * setting its alpha to 1, when its level or the level before has at least one recorded star. It
 * also fills star_ icons up to that count. A click is ignored while the alpha is below 0.5, and
 * otherwise opens the world and level.
 */
using System;
using UnityEngine;

[Serializable]
public class menuSelectLevelClick : MonoBehaviour
{
	public int level = 0;
	public int world;
	private GUITexture mygui;

	public virtual void  Start()
	{
	    mygui = gameObject.GetComponent(typeof(GUITexture)) as GUITexture;

	    // A default of -1 means no record. For level 3 the keys read are level_stars_3 and
	    // level_stars_2.
	    int nstars = PlayerPrefs.GetInt("level_stars_" + level, -1);
	    int prev_nstars = PlayerPrefs.GetInt("level_stars_" + (level-1), -1);

	    if (nstars > 0 || prev_nstars > 0)
	    {
	        Color c = mygui.color;
	        c.a = 1.0f;
	        mygui.color = c;

	        if (name.Substring(0, 5) == "star_")
	        {
	            // The last character of the name is the star's index. star_2 with 3 stars is
	            // filled, while star_3 with 2 stars is not.
	            int star_number = int.Parse(name.Substring(name.Length-1, 1));
	            if (star_number <= nstars)
	                mygui.texture = Resources.Load("level_star_1") as Texture;
	        }
	    }

	}

	public virtual void  OnMouseUp()
	{
	    // Alpha serves as the lock state, and a button with alpha under 0.5 counts as locked.
	    if (mygui.guiTexture.color.a < 0.5f)
	        return;

		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");
	    
	    menuLevelHighlight.StartWorldLevel((uint)world, (uint)level);
	}
}
