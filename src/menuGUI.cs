/*
 * Main menu controller. It rescales menu GUITextures from the 700x550 layout to the screen, fades
 * a full-screen texture out over the first second and quits on Escape, and other menu scripts play
 * their click sound through it. Start runs the setup once: it reveals the boss entry, rescales,
 * requests an ad on mobile, jumps to level selection when asked and finds the click AudioSource.
 */
using UnityEngine;

[System.Serializable]
public class menuGUI : MonoBehaviour {


	public Texture2D theTexture;
	private float StartTime;
	private bool animate = true;
	private AudioSource sound_player;
	private AudioClip sound_click;
	
/////////////////	
	//
	public virtual void fixGUIRects(Transform hObject, float wr, float hr){
		// Scales every GUITexture under hObject, including its own. Insets are multiplied, so each
		// object may be scaled only once.
		if(!hObject) return; //no need here
		foreach(GUITexture t in hObject.GetComponentsInChildren<GUITexture>()) {
			if(!t){
				continue;
			}
			var r=t.guiTexture.pixelInset;
			r.width = r.width * wr;
			r.height = r.height * hr;
			
			r.x = r.x * wr;
			r.y = r.y * hr;
			
			t.guiTexture.pixelInset=r;
		}
	}
//////
	public virtual void fixGUIRect(Transform hObject, float wr, float hr){
		// Scales only the GUITexture on hObject itself, not those of its children.
		if(!hObject) return; //no need here
		GUITexture t=hObject.GetComponent<GUITexture>();
		if(!t) return; //just needed in this case
		var r=t.guiTexture.pixelInset;
		r.width = r.width * wr;
		r.height = r.height * hr;
		
		r.x = r.x * wr;
		r.y = r.y * hr;
		
		t.guiTexture.pixelInset=r;
	}
	
	public virtual void fixGUITextures(){
		Rect r;
		var w = Screen.width;
		var h = Screen.height;
		//developing @ 700x550
		var wr = w/700f;
		var hr = h/550f;
		//moved for the first/main menu
		fixGUIRects(transform, wr, hr);
		
		
		//could use fixGUIRects, but not all
		Transform hObject = GameObject.Find("selectLevel").transform;
		if(hObject){
			foreach(GUITexture t in hObject.GetComponentsInChildren<GUITexture>()) {
				//not always the right one
				if(!t) continue;
				r=t.guiTexture.pixelInset;
				r.width = r.width*wr;
				r.height = r.height*hr;
				
				r.x = r.x * wr;
				r.y = r.y * hr;
				
				t.guiTexture.pixelInset=r;
			}
		}
		hObject = GameObject.Find("selectCharacterMenuGUI").transform;
		if(hObject){
			foreach(GUITexture t in hObject.GetComponentsInChildren<GUITexture>()) {
				//not always the right one
				if(!t) continue;
				r=t.guiTexture.pixelInset;
				r.width = r.width*wr;
				r.height = r.height*hr;
				
				r.x = r.x * wr;
				r.y = r.y * hr;
				
				t.guiTexture.pixelInset=r;
			}
		}

// These two objects are scaled on their own GUITexture only.
fixGUIRect(GameObject.Find("sound_on_off").transform, wr, hr);
fixGUIRect(GameObject.Find("grey_background").transform, wr, hr);
	}
	
///////////////
	// Use this for initialization
	public virtual void Start () {

	
		// Any saved stars for level 15 reveal the boss entry; the default 0 leaves it hidden.
		if(PlayerPrefs.GetInt("level_stars_15", 0) > 0){
			GameObject o1 = GameObject.Find("menu_go_to_boss");
			if(o1 != null) 
				o1.guiTexture.enabled=true;
		}
		
		//moved so we don't need the function again
		fixGUITextures();
		//show ad?
		if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
		GameObject.Find("ui").SendMessage("showAd");
		
		// StartTime anchors both the fade in OnGUI and the three-second cutoff in Update.
		StartTime = Time.time;
		// Set by the in-game back button and cleared here, so later loads of the menu scene open
		// normally.
		if(GlobalConfig.goDirectlyToLevelSelection){
				menuSelectionNext.goToLevelSelection();
				GlobalConfig.goDirectlyToLevelSelection = false;
		}
		

	// Keeps the first AudioSource under Floor whose clip is already sound_click_option. If none
	// matches, sound_player stays null and sound_play does nothing.
	foreach(AudioSource mysource in (GameObject.Find("Floor").GetComponentsInChildren(typeof(AudioSource)))){
		if(mysource.clip.name=="sound_click_option"){
			sound_player=mysource;
			sound_click=Resources.Load("sound_click_option") as AudioClip;
			break;
		}
	}
	
	}

public virtual void OnLevelWasLoaded(){

}


	// Update is called once per frame
	public virtual void Update ()

	{
		// After three seconds OnGUI stops drawing the overlay. Its alpha already reached 0 at one
		// second, since Mathf.Lerp clamps t to 1.
		if(animate && ( (Time.time-StartTime)>=3 )){
			animate=false;
		}
		
		if (Input.GetKeyUp ("escape")) {
			// Escape quits only while this object's own GUITexture is shown.
			if(guiTexture!=null && guiTexture.enabled)
				Application.Quit();
		}
	}
		
///////////////		
 	public virtual void OnGUI() {
		if(animate){
			GUI.color = Color.white;
			// Alpha falls linearly with elapsed time; for example, at 0.5 s the overlay is half
			// transparent.
			var color = GUI.color; color.a = Mathf.Lerp( 1,0, (Time.time-StartTime)); GUI.color = color;
			GUI.DrawTexture( new Rect( 0,0, Screen.width,Screen.height ), theTexture, ScaleMode.StretchToFill, true); 
		}
	 }


public virtual void sound_play(string name){

if(sound_player==null) return;
switch(name){
	case "click":
			// Puts the click clip back if the clip was changed. Other names play whatever clip is
			// set, and nothing plays while GlobalConfig.sound is off.
			if(sound_player.clip.name !="sound_click_option"){
			sound_player.clip=sound_click;
			}
			break;
		}
	if(GlobalConfig.sound)
	sound_player.Play();
}

}
