/*
 * Sound toggle icon. Start sets the main camera's AudioListener and the icon from
 * GlobalConfig.sound, stopping Floor's AudioSource when sound is off. Each click flips the
 * listener, the icon and the flag together, and stops or plays Floor's AudioSource to match.
 */
using UnityEngine;

[System.Serializable]
public class menuGameSoundOnOff : MonoBehaviour {

	private Texture icon_on;
	private Texture icon_off;
	private GUITexture my_gui;
	private AudioListener my_audio_listener;
	
	// Use this for initialization
	public virtual void Start () {
		icon_on = Resources.Load("sound_icon_on") as Texture;
		icon_off = Resources.Load("sound_icon_off") as Texture;
		my_gui = this.gameObject.GetComponent(typeof(GUITexture)) as GUITexture;
		my_audio_listener = Camera.main.GetComponent(typeof(AudioListener)) as AudioListener;
	
		if(GlobalConfig.sound){
			my_audio_listener.enabled=true;
			my_gui.texture = icon_on;
		}
		else{
			my_audio_listener.enabled=false;
			my_gui.texture = icon_off;
			(GameObject.Find("Floor").GetComponent(typeof(AudioSource)) as AudioSource).Stop();
		}
	}

	public virtual void Update () {
	
	}
	
public virtual void OnMouseUp(){
	// The listener's current state, not GlobalConfig.sound, decides which way the toggle goes.
	if(my_audio_listener.enabled == true){
		my_audio_listener.enabled=false;
		my_gui.texture = icon_off;
		
		GlobalConfig.sound=false;
		(GameObject.Find("Floor").GetComponent(typeof(AudioSource)) as AudioSource).Stop();							
	}
	else{
		my_audio_listener.enabled=true;
		my_gui.texture = icon_on;
		GlobalConfig.sound=true;
		(GameObject.Find("Floor").GetComponent(typeof(AudioSource)) as AudioSource).Play();									
	}
	
}

}
