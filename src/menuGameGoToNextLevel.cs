/*
 * Next-level button: it plays the click and marks the level done, which stops HUD updates. It then
 * loads the current world's scene, or scene 0 after level 15.
 */
using UnityEngine;

[System.Serializable]
public class menuGameGoToNextLevel : MonoBehaviour {

public virtual void OnMouseUp(){
	Init init = (GameObject.Find("Floor").GetComponent(typeof(Init)) as Init);
	init.sound_play("click");
   init.level_done=true;
	if(Init.current_level > 15)
		Application.LoadLevel(0);
	else
		Application.LoadLevel(Init.current_world);
}
}
