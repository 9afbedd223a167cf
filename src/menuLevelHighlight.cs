/*
 * A level tile on the selection screen. Start makes the tile fully opaque when its level or the
 * previous one has saved stars; tiles left translucent ignore hover and click. Hovering resets all
 * fifteen border tiles and highlights this one. Clicking plays the click and calls
 * StartWorldLevel, which copies lives and saved upgrades into Init or BossLevel statics and loads
 * the world's scene.
 */
using UnityEngine;

[System.Serializable]
public class menuLevelHighlight : MonoBehaviour {
	public int level;
	public int world;
	private GUITexture mygui;

	private Texture box_texture_on;
	private Texture box_texture;
	// Use this for initialization
	public virtual void Start () {
		mygui = this.gameObject.GetComponent(typeof(GUITexture)) as GUITexture;
		// The default of -1 counts as no stars; any count above zero unlocks. For example, level 4
		// turns opaque once level_stars_3 or level_stars_4 is positive.
		var num=PlayerPrefs.GetInt("level_stars_" + level, -1);
		var lastnum=PlayerPrefs.GetInt("level_stars_" + (level-1), -1);
		if(num>0 || lastnum > 0){
			var color = mygui.color; color.a = 1; mygui.color = color;
		}
		
		box_texture_on = Resources.Load("level_box_selection_on") as Texture;
		box_texture = Resources.Load("level_box_selection") as Texture;
		
	}
	
 	public virtual void OnMouseEnter ()
	{
		// Alpha below 0.5 marks a tile Start did not unlock.
		if(guiTexture.color.a < 0.5f) return;
		ushort i;
		for(i=1;i<16;i++)
			(GameObject.Find("selectLevelBorder_" + i).GetComponent(typeof(GUITexture)) as GUITexture).texture=box_texture;
		(this.gameObject.GetComponent(typeof(GUITexture)) as GUITexture).texture=box_texture_on;
	}
	
	
	public static void StartWorldLevel(uint _world, uint _level) {
	
		// Levels above 16 set up BossLevel only, leaving Init's level and world unchanged.
		if(_level>16){
			BossLevel.current_lifes=3;
			BossLevel.current_expansion=PlayerPrefs.GetFloat("current_expansion", 1);
			BossLevel.current_bombs=(ushort)PlayerPrefs.GetInt("current_bombs", 2);
			BossLevel.current_speed=PlayerPrefs.GetFloat("current_speed", 1.2f);
		}
		else{

			Init.current_level = (ushort)_level;
			Init.current_world = (ushort)_world;
			Init.current_lifes = 3;
			// check # of bombs current expansion and speed
			Init.current_expansion=PlayerPrefs.GetFloat("current_expansion", 1);
			Init.current_bombs=(ushort)PlayerPrefs.GetInt("current_bombs", 2);
			Init.current_speed=PlayerPrefs.GetFloat("current_speed", 1.2f);


	
		}
		// The world number is used directly as the scene build index.
		Application.LoadLevel((int)_world);
	}
	
	public virtual void OnMouseUp(){
	if(guiTexture.color.a < 0.5f) return;
		(GameObject.Find("mainMenuGUI").GetComponent(typeof(menuGUI)) as menuGUI).sound_play("click");

		menuLevelHighlight.StartWorldLevel((uint)world, (uint)level);
		

		
	}
}
