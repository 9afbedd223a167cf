/*
 * Clicking plays the click sound and opens world 4, level 17 through
 * menuLevelHighlight.StartWorldLevel.
 */
using System;
using UnityEngine;

[Serializable]
public class menuSelectBossLevel : MonoBehaviour
{
	public virtual void  Start()
	{
	}

	public virtual void  Update()
	{
	}

	public virtual void  OnMouseUp()
	{
		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");
	    
	    menuLevelHighlight.StartWorldLevel(4u, 17u);
	}
}
