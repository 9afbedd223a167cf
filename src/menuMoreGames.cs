/*
 * Clicking this object opens an external web page through Application.OpenURL.
 */
using UnityEngine;

[System.Serializable]
public class menuMoreGames : MonoBehaviour {

	public virtual void OnMouseUp() {

  		Application.OpenURL("http://www.studio.example/");
  		
	}
}
