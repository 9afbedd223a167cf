/*
 * Hovering the credits entry drops the play button highlight and shows the credits panel. The
 * panel is made of its background, the games background and two author images, and the credits
 * label switches to its on texture. menuCreditsBG hides the same images when the pointer leaves.
 */
using UnityEngine;

[System.Serializable]
public class menuCredits : MonoBehaviour {

public virtual void OnMouseEnter(){
	(GameObject.Find("menu_play_bg").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=false;
	(GameObject.Find("menu_play").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = Resources.Load("menu_playgame_off") as Texture;
	
(GameObject.Find("menu_credits_bg").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=true;
(GameObject.Find("menu_games_bg").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=true;
(GameObject.Find("menu_games_author1").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=true;
(GameObject.Find("menu_games_author2").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=true;
	
	(GameObject.Find("menu_credits").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = Resources.Load("menu_credits_on") as Texture;
	
	}
	
}
