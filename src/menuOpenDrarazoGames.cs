/*
 * Clicking opens an external web page, then plays the main menu click sound through menuGUI.
 */
using UnityEngine;

[System.Serializable]
public class menuOpenDrarazoGames : MonoBehaviour {

	public virtual void OnMouseUp (){
	Application.OpenURL("http://www.studio.example");
	
		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");
}
}
