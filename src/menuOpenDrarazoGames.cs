using UnityEngine;

[System.Serializable]
public class menuOpenDrarazoGames : MonoBehaviour {

	public virtual void OnMouseUp (){
	Application.OpenURL("http://www.studio.example");
	
		// The click sound plays after the URL is handed off.
		GameObject _go = GameObject.Find("mainMenuGUI");
		menuGUI _gui = _go.GetComponent(typeof(menuGUI)) as menuGUI;
		_gui.sound_play("click");
}
}
