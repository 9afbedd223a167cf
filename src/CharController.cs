/*
 * Drives the player character: each frame it reads a shared joystick, moves and turns a
 * CharacterController, keeps the character at height 0, pans the game camera within fixed bounds
 * and handles bomb drops. Start picks one of two modes. If the "Floor" object has an Init
 * component, bombs snap to grid cells and a hit sends the player back to start_pos; otherwise
 * BossLevel is used and bombs spawn above the player. Collisions and particle hits run a hit
 * coroutine that takes a life and sets isHitted, which Update turns into a timed blink. Touching
 * "end" scores stars and advances levels, and power-up tags raise stats saved in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("Third Person Player/Third Person Controller")]
[System.Serializable]
public class CharController : MonoBehaviour {
	private CharacterController controller;
	/// <summary>
	/// Last non-zero normalized movement direction, so the character keeps its facing after the
	/// stick is released.
	/// </summary>
	private Vector3 myangle = Vector3.zero;
	public GameObject bomb;
	public AudioClip dieSound;
	public float walkSpeed = 1.2f;
	/// <summary>
	/// While false, Update returns at once; it is cleared on game over and when the level end is
	/// reached.
	/// </summary>
	public bool isControllable = false;
	/// <summary>
	/// Set by any hit that costs a life without ending the game, and it rules out a 2 or 3 star
	/// rating.
	/// </summary>
	public bool damaged = false;
	// privates
	private Init init;
	private BossLevel boss_level;
	private bool slammed = false;
	/// <summary>
	/// Guards both hit coroutines so further hits are ignored until Update ends the 1.3 s blink and
	/// clears it.
	/// </summary>
	private bool isHitted = false;
	private float hitTime = 0;
	/// <summary>
	/// Needed for a 3 star rating; set by touching any power-up, even one already counted on this
	/// level.
	/// </summary>
	private bool powerup_picked = false;
	private Joystick joystick;
	
	
	public virtual void Awake() {
		controller = this.GetComponent(typeof(CharacterController)) as CharacterController; // get controller component
		controller.detectCollisions = true;
		
		if(!GlobalConfig.sound){
			// With sound off, stops any clip that playOnAwake may already have started.
			this.audio.Stop();
			this.audio.playOnAwake = false;
		}
	}
	
	public virtual void Start () {
		// A null result means this Floor has no Init, which selects boss mode; later code tests
		// init to choose the mode.
		init = GameObject.Find("Floor").GetComponent("Init") as Init;
		if (init == null)
			boss_level = GameObject.Find("Floor").GetComponent(typeof(BossLevel)) as BossLevel;
		joystick = GameObject.Find("Single Joystick").GetComponent(typeof(Joystick)) as Joystick;
		joystick.player = this;
	}
		
	//Returns the right place for the bomb, finding out if it's already in use
	public  Vector3 find_bomb_place(Vector3 origin) {
		Vector3 _rightPos = new Vector3(0,0,0);
		float _nearestDistance = 999;
		
		/*
		 * Loop through all y axis entries
		 */
		for(int t=0;t < init.yArray.Count;t++) {
			ArrayList ArYZ = init.yArray[t] as ArrayList;
			for(int i=0;i < ArYZ.Count;i++) {
				if (ArYZ[i] == null) {
					continue;	
				}
				
				float _tmpDistance;
				Vector3 _tmpPos = new Vector3(0,0,0);
	
				/*
				 * Setting the pos
				 */
				if (ArYZ[i].GetType() == typeof(Vector3)) {
					Vector3 tmpva = (Vector3) ArYZ[i];
					_tmpPos.x = tmpva.x;
					_tmpPos.z = tmpva.z;
				}
				else {
					GameObject tmpgo = ArYZ[i] as GameObject;
					if (tmpgo.tag == "start" || tmpgo.tag == "end") {
						_tmpPos.x = tmpgo.transform.position.x;
						_tmpPos.z = tmpgo.transform.position.z;
					}
					else {
						continue;
					}
				}
				
				/*
				 * Calculate the distance between bomberman and the object on the xz axis
				 */
				_tmpDistance = Vector3.Distance(_tmpPos,origin);
					
				/* 
				 * if the distance is lower than the previous read distance then we can take this position as a bomb position. Also we need to verify we haven't any other bombs in this position
				 */
				if (_tmpDistance < _nearestDistance) {
					_nearestDistance = _tmpDistance;
					// Resetting on an occupied nearer cell keeps a farther free cell read earlier
					// from being returned.
					if (init.is_bomb_in_pos(_tmpPos))
						_rightPos = new Vector3(0,0,0);
					else 
						_rightPos = _tmpPos;
				}
			}
		}
		
		return _rightPos;
	}
	
	 // Update is called once per frame
	public virtual void Update () {
		if(!isControllable || GlobalConfig.pause) return;// don't move the character unless controllable
		
		float inputx = joystick.position.x;
		// Stick up (positive y) moves toward negative z.
		float inputz = -joystick.position.y;

			
		Vector3 movement=new Vector3(inputx,0,inputz) * walkSpeed;
		// The normalized vector only sets the facing; the Move below uses raw input, so speed
		// scales with how far the stick is pushed.
		movement=movement.normalized;
		if(movement!=Vector3.zero)
			this.myangle=movement;
		
		if(myangle!=Vector3.zero){
			transform.rotation=Quaternion.LookRotation(myangle);
		}
		
		if(inputx != 0 || inputz != 0){
			// Displacement per call is input times walkSpeed, with no frame-time factor.
			controller.Move(new Vector3(inputx,0,inputz) * walkSpeed);
			
			/*
			 * Move the camera with bomberman on the x and z axis
			 */
			float tmpx = transform.position.x - 22;
			float tmpz = transform.position.z - 268;
			
			if(tmpx < 132)
				tmpx = 132;
			
			if(tmpz > -71)
				tmpz = -71;
			
			if(tmpz < -121)
				tmpz = -121;
			
			if(init) {
				Vector3 camPos = init.game_camera.transform.position;
				camPos.x = tmpx;
				camPos.z = tmpz;
				init.game_camera.transform.position = camPos;
			}
			else{
				Vector3 camPos = boss_level.game_camera.transform.position;
				camPos.x = tmpx;
				camPos.z = tmpz;
				boss_level.game_camera.transform.position = camPos;
			}
			
		}		
		
		// Y is flattened every frame, even with no input, so bomb distances and placement heights
		// stay consistent.
		Vector3 position = transform.position;
		position.y= 0;
		transform.position = position;
		
		if(init)
			check_bombing();
		else{
			check_gravity_bombing();
		}
		
		if(isHitted){
			Component[] renderComponents = this.gameObject.GetComponentsInChildren(typeof(Renderer));
			
			// For 1.3 s after a hit, alpha falls 0.05 per frame while above 0.4, then jumps up
			// 0.5, which makes the blink. From 1.0 that is about 12 falling frames and then a jump
			// to about 0.9.
			if ((Time.time - hitTime) < 1.30f) {
				foreach( Renderer thisRender in renderComponents ) {
					if(thisRender.gameObject.name == "Shadow")
						continue;
					
					if(thisRender.material.color.a > 0.4f){ // fading out the player
				        Color color = thisRender.material.color;
				        color.a -= 0.05f;
				        thisRender.material.color = color;
					}
					else{ // fading in the player
				        Color color = thisRender.material.color;
				        color.a += 0.50f;
				        thisRender.material.color = color;
					}
				}
				
			}
			else{ // flash terminated, opaque char
				// When the blink ends, alpha goes back to 1 and the shader is swapped. Clearing
				// isHitted lets the next hit count.
				Shader shader = Shader.Find("Unlit/Transparent Cutout");
				foreach( Renderer thisRender in renderComponents ) {
					if(thisRender.gameObject.name == "Shadow")
						continue;
					
			        Color color = thisRender.material.color;
			        color.a = 1f;
			        thisRender.material.color = color;
					thisRender.material.shader = shader;
				}
				
				hitTime = 0;
				isHitted = false;
			}
			
			
		}
	}
	
	
	/// <summary>
	/// Boss-mode drop. The bomb spawns at height 6 above the player, capped by
	/// BossLevel.current_bombs. This method clears the shooting flag only when a bomb is spawned,
	/// so a press made at the cap stays set.
	/// </summary>
	public virtual void  check_gravity_bombing () {
		if(!GlobalConfig.pause){		
			if (joystick.shooting) {	
				if(boss_level.bombs < BossLevel.current_bombs){
					// The cast is needed because ushort addition yields int.
					boss_level.bombs = (ushort) (boss_level.bombs + 1);
					joystick.shooting = false;
					this.animation.Play("attack");
					Object.Instantiate(boss_level.charBombModel, new Vector3(this.transform.position.x, 6f, this.transform.position.z), Quaternion.identity);
					boss_level.sound_play("attack");
					this.animation.CrossFade("idle");
				}
			}
		}
	}
	
	
	public virtual void  check_bombing () {
		// Grid-mode drop. Shooting is cleared before the place search, so a press is used up even
		// when no cell is free.
		if (!GlobalConfig.pause && joystick.shooting && init.get_owner_bombs_count(this.gameObject) < Init.current_bombs) {
			joystick.shooting = false;
			Vector3 bomb_pos = find_bomb_place(this.transform.position);
			
			// A cell whose x is exactly 0 is treated the same as the zero-vector result.
			if(bomb_pos.x != 0){// if bomb_pos.x = 0 then we didn't find any place to put the bomb, or that position is already in use
				bomb_pos.y =.755044f; // this is how we control the height of the y position for the bombs
				
				this.animation.Play("attack");
				
				/*
				 * Instanciating a new bomb and adding some scripts
				 */
				GameObject newBomb = Object.Instantiate(bomb, bomb_pos, Quaternion.identity) as GameObject; // instanciate new bomb
				newBomb.tag = "bombs";
				Bomb instanceBomb = (Bomb) newBomb.AddComponent(typeof(Bomb));
				instanceBomb.owner = this.gameObject;
				// Bombs are tracked in init.bombs; destroy_bomb removes them again.
				init.bombs.Add(newBomb);
				init.sound_play("bomb_drop");
				this.animation.CrossFade("idle");
			}
		}
	}
	
	
	/// <summary>
	/// Ignored while blinking or when no lives are left. It swaps in a blending shader so Update's
	/// alpha fade shows and stamps hitTime for that fade. On the last life it stops the Floor
	/// music, shows game over, waits 4.1 s and loads scene 0 with the level-selection flag set.
	/// </summary>
	public  IEnumerator BossAttacked(){
		if(isHitted || BossLevel.current_lifes == 0)
			yield break;	
		
		isHitted = true;
		Shader shader = Shader.Find("Tinted Alpha Blend");
		Component[] renderComponents = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach( Renderer thisRender in renderComponents ) 
		{
			thisRender.material.shader = shader;
		}
		hitTime = Time.time;
		BossLevel.current_lifes--;
		if (BossLevel.current_lifes == 0) {
			isControllable = false;
			boss_level.zoom_to_char();
			Init.reset_powerups();
			
			(GameObject.Find("Floor").GetComponent(typeof(AudioSource)) as AudioSource).Stop();
			boss_level.sound_play("game_over");
			// Lives go back to 3 before the reload so the next run starts full.
			BossLevel.current_lifes = 3;
			isControllable = false;
			Init.show_game_over_gui(true);
			Init.show_hide_hud_gui(false);
			yield return new WaitForSeconds(4.1f);
			GlobalConfig.goDirectlyToLevelSelection=true;
			Application.LoadLevel(0);
		} else {
			if(GlobalConfig.sound){
				this.audio.Stop();
				this.audio.clip = dieSound;
				this.audio.Play();
			}
			damaged = true;
			this.animation.CrossFade("damaged");
			yield return new WaitForSeconds(0.15f);
			this.animation.CrossFade("idle");
		}
	}
	
	
	
	/// <summary>
	/// Same flow as BossAttacked but uses the Init statics. On game over it also disables the
	/// CharacterController; on a hit the player survives, it moves the player to start_pos on x and
	/// z and keeps y.
	/// </summary>
	public  IEnumerator EnemyAttacked(){
		if(isHitted || Init.current_lifes == 0)
			yield break;	
		
		isHitted = true;
		Shader shader = Shader.Find("Tinted Alpha Blend");
		Component[] renderComponents = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach( Renderer thisRender in renderComponents ) 
		{
			thisRender.material.shader = shader;
		}
		hitTime = Time.time;
		Init.current_lifes--;
		if (Init.current_lifes == 0) {
			isControllable = false;
			init.zoom_to_char();
			Init.reset_powerups();
			
			(GameObject.Find("Floor").GetComponent(typeof(AudioSource)) as AudioSource).Stop();
			init.sound_play("game_over");
			Init.current_lifes = 3;
			(GetComponent(typeof(CharacterController)) as CharacterController).enabled = false;
			Init.show_game_over_gui(true);
			Init.show_hide_hud_gui(false);
			yield return new WaitForSeconds(4.1f);
			GlobalConfig.goDirectlyToLevelSelection=true;
			Application.LoadLevel(0);
		} else {
			if(GlobalConfig.sound){
				this.audio.Stop();
				this.audio.clip = dieSound;
				this.audio.Play();
			}
			damaged = true;
			this.animation.CrossFade("damaged");
			Vector3 startPos = transform.position;
			startPos.x = GameObject.Find("start_pos").transform.position.x;
			transform.position = startPos;
			startPos = transform.position;
			startPos.z = GameObject.Find("start_pos").transform.position.z;
			transform.position = startPos;
			yield return new WaitForSeconds(0.15f);
			this.animation.CrossFade("idle");
		}
	}
	
	
	/*
	 * Detects when a char controller collider hits a trigger
	 */
	public  IEnumerator OnControllerColliderHit(ControllerColliderHit hit) {
		// Enemy and boss contacts pick the hit coroutine by mode; the other branches handle level
		// end and power-ups.
		if (hit.collider.gameObject.tag == "enemies" || hit.collider.gameObject.tag == "boss")
		{
			if(init != null)
				StartCoroutine(EnemyAttacked());
			else
				StartCoroutine(BossAttacked());
		}
		else if (hit.collider.gameObject.tag == "end") {
			// Player control is frozen and the player snaps onto the end object, then turns 0.3
			// degrees every 0.05 s for 2 s, about 40 steps.
			isControllable = false;
			transform.position = hit.collider.gameObject.transform.position;
			
			init.zoom_to_char();
			
			float t = Time.time;
			
			while ((Time.time - t) < 2) {
				this.gameObject.transform.RotateAroundLocal(new Vector3(0,1,0), .3f);
				yield return new WaitForSeconds(.05f);
			}
			
			ushort stars = 0;
			float mytime = (GameObject.Find("gameGUI").GetComponent(typeof(gameGUI)) as gameGUI).thetime;
			// Example: 75 s, undamaged, with a power-up picked gives 2 stars, because the 3 star
			// rule needs 60 s or less.
			if(mytime <= 60 && !damaged && powerup_picked)
				stars = 3;
			else if(mytime <= 120 && !damaged)
				stars = 2;
			else
				stars = 1;
			
			Init.show_hide_hud_gui(false);
			init.sound_play("level_complete");
			StartCoroutine((GameObject.Find("gameGUI").GetComponent(typeof(gameGUI)) as gameGUI).show_game_completed_stats(stars, mytime));
			uint old_stars = (uint)PlayerPrefs.GetInt("level_stars_" + Init.current_level);
			// Only a better rating replaces the stored best for this level.
			if(stars > old_stars){
				PlayerPrefs.SetInt("level_stars_" + Init.current_level, stars);
	 			PlayerPrefs.Save();
			}
			
			Init.current_level++;
			// After the increment, this is true when the finished level is a multiple of 5, for
			// example finishing 10 makes current_level 11. It then loads the next world's scene,
			// or scene 0 after world 4. Other levels load nothing here.
			if( (Init.current_level-1)%5 == 0){	
				init.level_done = true;
				if(Init.current_world < 4){
					Init.current_world++;
					yield return new WaitForSeconds(1.1f);
					Application.LoadLevel((int)Init.current_world);
				}
				else{
					yield return new WaitForSeconds(1.1f);
					Application.LoadLevel(0);
				}
			}
		}
		else if (hit.collider.gameObject.tag == "rollerskate") {
			PowerUP rollerSkate = hit.collider.gameObject.GetComponent(typeof(PowerUP)) as PowerUP;
			// The stat rises only if Pick succeeds and this level's saved flag is 0. That flag is
			// shared by all power-up types, so only the first power-up on a level counts, even
			// across replays.
			if( rollerSkate.Pick() && PlayerPrefs.GetInt("picked_power_up_" + Init.current_level, 0) == 0){
				walkSpeed += .15f;
				// Speed grows by 0.15 per counted skate and is mirrored to Init and PlayerPrefs.
				Init.current_speed = walkSpeed;
				PlayerPrefs.SetFloat("current_speed", walkSpeed);
				save_picked_powerup();
			}
			powerup_picked = true;
		}
		else if (hit.collider.gameObject.tag == "extra_life") {
			PowerUP extra_life = hit.collider.gameObject.GetComponent(typeof(PowerUP)) as PowerUP;
			if( extra_life.Pick() && PlayerPrefs.GetInt("picked_power_up_" + Init.current_level, 0) == 0){
				Init.current_lifes++;
				save_picked_powerup();
			}
			powerup_picked = true;
		}
		else if (hit.collider.gameObject.tag == "extra_flame") {
			PowerUP extra_flame = hit.collider.gameObject.GetComponent(typeof(PowerUP)) as PowerUP;
			if( extra_flame.Pick() && PlayerPrefs.GetInt("picked_power_up_" + Init.current_level, 0) == 0){
				Init.current_expansion++;
				PlayerPrefs.SetFloat("current_expansion", Init.current_expansion);
				save_picked_powerup();
			}
			powerup_picked = true;
		}
		else if (hit.collider.gameObject.tag == "extra_bomb") {
			PowerUP extra_bomb = hit.collider.gameObject.GetComponent(typeof(PowerUP)) as PowerUP;
			if( extra_bomb.Pick() && PlayerPrefs.GetInt("picked_power_up_" + Init.current_level, 0) == 0){
				Init.current_bombs++;
				PlayerPrefs.SetInt("current_bombs", (int)Init.current_bombs);
				save_picked_powerup();
			}		
			powerup_picked = true;
		}
		
		if (hit.moveDirection.y > 0.01f) {
			yield break;	
		}	
	}
	
	private void save_picked_powerup(){
		PlayerPrefs.SetInt("picked_power_up_" + Init.current_level, 1);
		PlayerPrefs.Save();
	}
	
	public void destroy_bomb(GameObject TheBomb){
			init.bombs.Remove(TheBomb);
	}
	
	/// <summary>
	/// In boss mode the hitting emitter is disabled so the same particles do not keep landing hits.
	/// </summary>
	public void OnParticleCollision(GameObject other) {
		if(init != null)
			StartCoroutine(EnemyAttacked());
		else{
			StartCoroutine(BossAttacked());
			(other.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).enabled = false;
		}
	}
	
}
