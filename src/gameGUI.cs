/*
 * Runs the in-game HUD, showing a clock, a seven-digit score and a two-digit life counter by
 * swapping digit textures on GUITexture objects. It also has a coroutine that fills in the win
 * screen. Start finds Init on "Floor", falling back to BossLevel when Init is absent, caches the
 * digit GUITextures and the ten digit textures, then rescales every child GUITexture to the
 * screen. Each OnGUI call reads score and lives from Init or from BossLevel's static fields and
 * advances its own seconds counter.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gameGUI : MonoBehaviour {

	public Init init;
	public BossLevel boss_level;
	/// <summary>
	/// Whole seconds counted by OnGUI since Start reset it to zero.
	/// </summary>
	public float thetime;
	/// <summary>
	/// Time.time at the last one-second tick; thetime advances only once at least a second has
	/// passed since this value.
	/// </summary>
	private float lastTime;
	
	private GUITexture _min1;
	private GUITexture _min2;
	private GUITexture _sec1;
	private GUITexture _sec2;
	private GUITexture _lifes1;
	private GUITexture _lifes2;
	
	/// <summary>
	/// Seven score digit GUITextures, with index 0 holding score_number_1. The list stays empty
	/// unless Init was found, so OnGUI fills score digits only in that case.
	/// </summary>
	private System.Collections.ArrayList score_numbers;
	/// <summary>
	/// Ten digit textures indexed by digit value, so texture_numbers[d] draws the digit d; every
	/// index used with it must be 0 to 9.
	/// </summary>
	private System.Collections.ArrayList texture_numbers;
	
	
	
	public virtual void Start(){
		thetime = 0f;
		lastTime = Time.time;
		init = GameObject.Find("Floor").GetComponent(typeof(Init)) as Init;
		
		// Floor carries either Init or BossLevel, and BossLevel is only looked up when Init is
		// missing.
		if(!init)
			boss_level = GameObject.Find("Floor").GetComponent(typeof(BossLevel)) as BossLevel;
		
		//Find all time parts
		_min1 = GameObject.Find("timer_min_1").GetComponent(typeof(GUITexture)) as GUITexture;
		_min2 = GameObject.Find("timer_min_2").GetComponent(typeof(GUITexture)) as GUITexture;
		_sec1 = GameObject.Find("timer_sec_1").GetComponent(typeof(GUITexture)) as GUITexture;
		_sec2 = GameObject.Find("timer_sec_2").GetComponent(typeof(GUITexture)) as GUITexture;
		
		_lifes1 = GameObject.Find("lifes_number_1").GetComponent(typeof(GUITexture)) as GUITexture;
		_lifes2 = GameObject.Find("lifes_number_2").GetComponent(typeof(GUITexture)) as GUITexture;
		
		score_numbers = new System.Collections.ArrayList();
		uint i;
		if(init){
			// Order matters: OnGUI writes the i-th lowest digit to index 7-i, so score_number_7
			// shows the units and score_number_1 the highest digit.
			for(i=1;i<=7;++i)
				score_numbers.Add(GameObject.Find("score_number_" + i).GetComponent(typeof(GUITexture)) as GUITexture);
		}
		

/**
	the texture array
**/
		texture_numbers = new System.Collections.ArrayList();
		for(i=0;i<10;++i) texture_numbers.Add(Resources.Load("yellow_font_" + i));	
		
		// Insets are multiplied rather than set, so this must run only once per scene load or the
		// HUD would be scaled twice.
		fixGUITextures();
	}
	
	
    /// <summary>
    /// Maps pixel insets laid out for 700x550 onto the current screen. For example, at 1400x1100 wr
    /// and hr are both 2, so an inset at (10,20) sized 50x30 becomes (20,40) sized 100x60.
    /// </summary>
    public virtual void fixGUITextures(){
        var w = Screen.width;
        var h = Screen.height;
        var wr = w/700f;
        var hr = h/550f;
        foreach(GUITexture t in GetComponentsInChildren<GUITexture>()) {
            var r=t.guiTexture.pixelInset;
            r.width = r.width * wr;
            r.height = r.height * hr;
            
            r.x = r.x * wr;
            r.y = r.y * hr;
            
            t.guiTexture.pixelInset=r;
        }
    }

//////////////////////////

	public virtual void OnGUI(){
		
		// Returning here also skips the timer block, so thetime does not count while the game is
		// paused.
		if(GlobalConfig.pause) //check if game is paused
			return;
		
		uint score=0;
		ushort var_lifes = 0;
		
		// Once the level is done or its time reaches zero, nothing below runs, so the digits and
		// the clock keep their last drawn values.
		if(init != null){
			
		//check if level is done
			if(init.level_done || init.level_time == 0) return;
			score = init.score;
			var_lifes = Init.current_lifes;
		}
		else{
			if(boss_level != null)
				if(BossLevel.level_done || BossLevel.level_time == 0) return;

			// Boss levels keep score and lives in static fields of BossLevel.
			score = BossLevel.score;
			var_lifes = BossLevel.current_lifes;
		}

	//score
		uint i = 0;
		if(init){
			// Takes one decimal digit per pass, lowest first. For a score of 1234, score_number_7
			// gets 4, _6 gets 3, _5 gets 2, _4 gets 1 and the rest get 0. Digits beyond the
			// seventh are not shown.
			for(i=1;i<=7;++i){
				GUITexture myscore = score_numbers[(int)(7-i)] as GUITexture;
				myscore.guiTexture.texture = texture_numbers[(int)(score % 10)] as Texture;
				score = (score/10);
			}
		}

	//timer
		if(Time.time-lastTime >= 1){
			// Adds at most one second per OnGUI call, and lastTime jumps to now, so the fractional
			// remainder of the interval is dropped.
			lastTime = Time.time;
			++thetime;
		}
		
		float minutes = thetime/60f;
		uint min1 = 0, min2 = 0, sec1 = 0, sec2 = 0;

		// Splits the seconds into mm:ss digits. For thetime 42, minutes is below 1, so sec1 is 4
		// and sec2 is 2. For thetime 75, minutes is 1.25 and mm is 1, giving min2 1; seconds is
		// floor(0.25*60) = 15, giving sec1 1 and sec2 5, which shows 01:15.
		if(minutes<1){
			if(thetime<10) 
				sec2 = (uint)Mathf.Abs(thetime);
			else{
				sec1 = (uint)Mathf.Abs(thetime/10);
				sec2 = (uint)Mathf.Abs(sec1*10 - Mathf.Abs(thetime));
			}
		}
		else{ 
			float mm = Mathf.Floor(minutes);
			if(mm<10) 
				min2 = (uint)Mathf.Abs(mm);
			else{
				min1 = (uint)Mathf.Abs(mm/10);
				min2 = (uint)Mathf.Abs(min1*10 - Mathf.Abs(mm));
			}
			
			float seconds = Mathf.Floor( (minutes-mm)*60 );
			if(seconds<10)
				sec2 = (uint)Mathf.Abs(seconds);
			else{
				sec1 = (uint)Mathf.Abs(seconds/10);
				sec2 = (uint)Mathf.Abs(sec1*10 - Mathf.Abs(seconds));
			}
		}

		// Each digit indexes texture_numbers directly.
		_min1.guiTexture.texture = texture_numbers[(int)min1] as Texture;
		_min2.guiTexture.texture = texture_numbers[(int)min2] as Texture;
		_sec1.guiTexture.texture = texture_numbers[(int)sec1] as Texture;
		_sec2.guiTexture.texture = texture_numbers[(int)sec2] as Texture;


//lifes
		
			if(var_lifes<10)
				_lifes1.texture = texture_numbers[var_lifes] as Texture;
			else{
				// With ten or more lives, _lifes1 shows the units and _lifes2 the tens; _lifes2 is
				// enabled the first time it is needed. For example, 12 lives shows 2 and 1.
				_lifes1.texture = texture_numbers[var_lifes % 10] as Texture;
		
				if(!_lifes2.enabled) _lifes2.enabled=true;
				_lifes2.texture = texture_numbers[(int)(var_lifes / 10 % 10)] as Texture;
			}

	}
	
///////////////////////////////
/// SHOW STATS WHEN YOU REACH THE GOAL ///
	 public virtual IEnumerator show_game_completed_stats(uint nstars, float thetime){
			/// FIRST SHOW STATIC GUI EVERYTHING IS ALREADY SET
			(GameObject.Find("win_dark_bg").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_rank_subtitle").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_time_points").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;


			(GameObject.Find("win_time_title").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_title").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_yellow_bg").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_star1").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_star2").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_star3").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;

			(GameObject.Find("win_next_bg").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_next_button").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;

			/// fill in needed star textures
			for(uint i=2;i<=nstars;++i)
				(GameObject.Find("win_star" + i).GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture=Resources.Load("star_rank") as Texture;


	


		// Uses the thetime parameter rather than the field and splits it with the same mm:ss
		// arithmetic as OnGUI. The digits here load the numbers_level_font_ textures by name
		// instead of using texture_numbers. Earlier, star1 keeps its scene texture while stars 2
		// through nstars receive the star_rank texture.
		float minutes = thetime/60f;
		uint min1 = 0, min2 = 0, sec1 = 0, sec2 = 0;

		if(minutes<1){
			if(thetime<10) 
				sec2 = (uint)Mathf.Abs(thetime);
			else{
				sec1 = (uint)Mathf.Abs(thetime/10);
				sec2 = (uint)Mathf.Abs(sec1*10 - Mathf.Abs(thetime));
			}
		}
		else{ 
			float mm = Mathf.Floor(minutes);
			if(mm<10) 
				min2 = (uint)Mathf.Abs(mm);
			else{
				min1 = (uint)Mathf.Abs(mm/10);
				min2 = (uint)Mathf.Abs(min1*10 - Mathf.Abs(mm));
			}
			
			float seconds = Mathf.Floor( (minutes-mm)*60 );
			if(seconds<10)
				sec2 = (uint)Mathf.Abs(seconds);
			else{
				sec1 = (uint)Mathf.Abs(seconds/10);
				sec2 = (uint)Mathf.Abs(sec1*10 - Mathf.Abs(seconds));
			}
		}



			(GameObject.Find("win_minute1").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_minute2").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_second1").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;
			(GameObject.Find("win_second2").GetComponent(typeof(GUITexture)) as GUITexture).enabled=true;

			(GameObject.Find("win_minute1").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture=Resources.Load("numbers_level_font_" + min1) as Texture;
			(GameObject.Find("win_minute2").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture=Resources.Load("numbers_level_font_" + min2) as Texture;
			(GameObject.Find("win_second1").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture=Resources.Load("numbers_level_font_" + sec1) as Texture;
			(GameObject.Find("win_second2").GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture=Resources.Load("numbers_level_font_" + sec2) as Texture;

			/// wait 3 seconds before accessing next level
			yield return new WaitForSeconds(3);

		}




}
