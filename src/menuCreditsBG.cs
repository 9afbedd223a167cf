/*
 * Undoes the hover from menuCredits. When the pointer leaves this background, the four panel
 * images are hidden and the credits label gets its off texture back.
 */
using UnityEngine;

[System.Serializable]
public class menuCreditsBG : MonoBehaviour {

public virtual void OnMouseExit(){
(GameObject.Find("menu_credits_bg").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=false;
(GameObject.Find("menu_games_bg").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=false;
(GameObject.Find("menu_games_author1").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=false;
(GameObject.Find("menu_games_author2").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.enabled=false;

	(GameObject.Find("menu_credits").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = Resources.Load("menu_credits_off") as Texture;
	
	}
	
}
