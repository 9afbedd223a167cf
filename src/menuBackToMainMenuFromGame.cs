/*
 * On click, unpauses the game, plays the click through Init or BossLevel, whichever Floor has, and
 * asks the main menu to open at level selection. It then loads scene 0.
 */
using UnityEngine;

[System.Serializable]
public class menuBackToMainMenuFromGame : MonoBehaviour {

	private Init init;
	private BossLevel boss_level;

	// Use this for initialization
	public virtual void Start () {
		init = GameObject.Find("Floor").GetComponent(typeof(Init)) as Init;
		
		if(!init)
			boss_level = GameObject.Find("Floor").GetComponent(typeof(BossLevel)) as BossLevel;
		
	}
	
public virtual void OnMouseUp(){
	menuPauseGame.PauseGame(false);
	
		if(init != null)
			init.sound_play("click");
		else{
		if(boss_level != null)
			boss_level.sound_play("click");
	}
	
	// menuGUI.Start reads this flag and clears it.
	GlobalConfig.goDirectlyToLevelSelection = true;
	Application.LoadLevel(0);
	
}
}
