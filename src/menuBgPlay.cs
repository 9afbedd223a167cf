/*
 * The play button's background: leaving it hides the highlight and restores the off texture, and
 * clicking it opens character selection and plays the menu click sound.
 */
using UnityEngine;

[System.Serializable]
public class menuBgPlay : MonoBehaviour {

public virtual void OnMouseExit(){
	(GameObject.Find("menu_play_bg").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=false;
	(GameObject.Find("menu_play").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = Resources.Load("menu_playgame_off") as Texture;
}
public virtual void OnMouseUp(){
	menuPlay.showCharSelection();
	
		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");
	}
}
