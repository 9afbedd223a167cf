using UnityEngine;
using System.Collections;
using System;

[RequireComponent (typeof(AudioSource))]
[Serializable]
public class Enemy : MonoBehaviour
{

    public string type = string.Empty;
    public GameObject target;
    public ushort enemy_number;

    public float speed = 1;
    private bool isAttacking;
    public float idleTime = 1.6f;
    public float attackDistance = 11;
    public AudioClip attackSound;
    public AudioClip dieSound;
    public float attackTurnTime = 0.7f;
    public float attackSpeed = 5;
    public float attackRotateSpeed = 20;
    public float extraRunTime = 2;
    public float damage = 1;
    public float rotateSpeed = 120;

    public Vector3 destiny;
    public Vector3 init_pos;
    public Vector3 punchPosition = new Vector3 (0.4f, 0, 0.7f);
    public float punchRadius = 1.1f;

    private float lastPunchTime;
    private float lastDirectionTime;
    public string lastDirectionChoice = string.Empty;
    private uint state;

    private CharacterController characterController;
    private uint xi;
    private uint yj;
    private float t;
    Vector3 nearest_cell = Vector3.zero;
    Init init;

    // Use this for initialization
    public IEnumerator Start()
    {
        // IGNORAR COLISIONES CON CHARACTER Y ENEMIGOS
        GameObject[] others = GameObject.FindGameObjectsWithTag ("enemies");
        Collider mc = characterController.collider;
        foreach (GameObject other in others) {
            if (other == gameObject) {
                continue;
            }
            Collider ec = other.GetComponent(typeof(CharacterController)).collider;
            // Enemies ignore each other's controllers so they never block one another in the
            // corridors.
            Physics.IgnoreCollision (mc, ec.collider);
        }
        // Aqui soluciono el problema de las colisiones.
        init_pos = transform.position;  //Guardo la posición inicial del prefab

        init = GameObject.Find("Floor").GetComponent(typeof(Init)) as Init;


        // Agrego un character controller (Erase sobretodo por si caso):
        if (!characterController) characterController = (CharacterController)gameObject.AddComponent(typeof(CharacterController));

        // Hardcodeo el target:
        if (!target) target = GameObject.FindWithTag("Player");

        animation.wrapMode = WrapMode.Loop;

        yield return StartCoroutine(Walk());
    }

    public void ApplyDamage(){
        animation.CrossFade ("damaged");
    }

    // Use this for initialization
    public void Awake(){}


    /* Esta funcion recibe un valor para i y un valor para j, y retorna el espacio
     * disponible, siempre y cuando no sea nulo o una bomba.
     * */
    public Vector3 get_position_available(int i, int j){
        Vector3 nextPos = Vector3.zero;
        GameObject go = null;
        ArrayList filaj = null;

        // Si el y del enemigo esta en un punto x, alinearlo con el y del pso:
        nextPos.y = gameObject.transform.position.y;

        // Out-of-range or empty indices give the "no cell" result with only y set.
        if (i < 0 || j < 0 || j >= init.yArray.Count) {
            return nextPos;
        }
        filaj = init.yArray [j] as ArrayList;
        if ( i >= filaj.Count || filaj[i] == null) {
            return nextPos;
        }

        // Grid entries are either a Vector3 for a free cell or a GameObject; only start and end
        // objects count as walkable, plus obstacle objects for ghosts.
        if (filaj[i].GetType () == typeof(Vector3)) {
            nextPos = (Vector3) filaj [i];
        } else if (filaj [i].GetType () == typeof(GameObject)) {
            go = filaj [i] as GameObject;
            if (go.tag == "start" || go.tag == "end") {
                nextPos = go.transform.position;
            } else 
			if(type == "ghost") {
				if(go.layer == LayerMask.NameToLayer("breakeable_boxes") || go.tag == "cubes" || go.tag == "straw" || go.tag == "rock" || go.tag == "pumpkin") {
					// El go es un prefab de tipo building (es la pared):
					nextPos = go.transform.position;
				}
				else {
					return nextPos;
				}
			}else {
                return nextPos;
            }
        }

        // A zero x marks "no cell" throughout this class, so a cell lying on x = 0 is treated as
        // unavailable.
        if(nextPos.x != 0){
            nextPos =  init.is_bomb_in_pos(nextPos) ? Vector3.zero : nextPos;
        }

        return nextPos;
    }


    /*
     * nearest_cell() Busca la celda mas cercana al enemigo, recibe la posición del enemigo
     * Y retorna un array con los indices de la round_pos que relacionan el array de arrays.
     * */
    public ArrayList find_nearest_cell(Vector3 origin){
		ArrayList i_j = new ArrayList(); // Este es el arreglo que me va a retornar los indices i j
		i_j.Add(xi);
		i_j.Add(yj);

        // Starting value larger than any distance on the board, so the first non-null cell always
        // wins.
        float distanceToNearest = 9999;
		int i;
		ArrayList filaj = null;
		for (int j = 0; j < init.yArray.Count; j++) {
			filaj = init.yArray[j] as ArrayList;
			for (i = 0; i < filaj.Count; i++) {
				float distancia = 0;
				Vector3 currordpos = new Vector3 (0, 0, 0);
				if (filaj[i] == null) {
					continue;
				}
				if(filaj[i].GetType () == typeof(Vector3)){
					Vector3 ordpos = (Vector3) filaj [i];
					currordpos.x = ordpos.x;
					currordpos.z = ordpos.z;
				}else{
					GameObject go = filaj [i] as GameObject;
					if (go.tag == "start" || go.tag == "end") {
						currordpos.x = go.transform.position.x;
						currordpos.z = go.transform.position.z;
					}else{
						continue;
					}
				}

				distancia = Vector3.Distance (currordpos, origin);
				if (distancia < distanceToNearest) {
					distanceToNearest = distancia;
					nearest_cell = currordpos;
					// A nearest cell holding a bomb keeps the previous xi/yj instead of moving the
					// enemy onto it.
					if(init.is_bomb_in_pos(currordpos)){
						i_j[0] = xi;
						i_j[1] = yj;
					}else{
						// i and j are boxed as int here but xi/yj as uint above; the caller reads
						// both through Convert.ToUInt32.
						i_j[0] = i;
						i_j[1] = j;
					}
					// Hago esta comprobación con el objetivo de hacer mas rapido la ejecución
					if(distanceToNearest < 6){
						return i_j;
					}
				}
			}
		}

		return i_j;
    }


    /*
     * Esta funcion busca la posición anterior, posterior, superior e inferior en la que se encuentra el
     * enemigo, le retorna un vector1 con la posición de la posición mas cercana a la posición actual
     * del enemigo que este disponible.
     * */
    public Vector3 get_new_destiny(){
        Vector3 nextPos = Vector3.zero;
        // Si el y del enemigo esta en un punto x, alinearlo con el y del pso:
        nextPos.y = gameObject.transform.position.y;

        ArrayList posiciones = new ArrayList();  // Las posiciones siguientes que están disponibles
        ArrayList ijs = find_nearest_cell (gameObject.transform.position);

        // Mapeo la posición obtenida (es un arreglo de 2 elementos, la posición 0, corresponde a x y la posición 1 corresponde a y):
		xi = Convert.ToUInt32(ijs[0]);
		yj = Convert.ToUInt32(ijs[1]);

        ijs = new ArrayList ();
        bool allwalls = true;
        if (xi > 0) {
			// Random.Range with ints excludes the upper bound, so this draws 0..100 and ">88"
			// passes 12 times in 101. Otherwise a side is only tried when it repeats the last
			// direction or no direction is set yet.
			if(UnityEngine.Random.Range(0, 101) > 88 || lastDirectionChoice == string.Empty || lastDirectionChoice == "r"){
				nextPos = get_position_available ((int)xi - 1, (int)yj);
				if (nextPos.x != 0) {
					posiciones.Add (nextPos);
					ijs.Add(new Vector2(xi - 1, yj));
					allwalls = false;
					lastDirectionChoice = "r";
				}
			}
        }
        ArrayList filaj = init.yArray[(int)yj] as ArrayList;
		if(UnityEngine.Random.Range(0, 101) > 88 || lastDirectionChoice == "l" || lastDirectionChoice == string.Empty){
			if (xi < filaj.Count - 1) {
				nextPos = get_position_available ((int)xi + 1, (int)yj);
				if (nextPos.x != 0) {
					posiciones.Add (nextPos);
					ijs.Add(new Vector2(xi + 1, yj));
					allwalls = false;
					lastDirectionChoice = "l";
				}
			}
		}
		if (yj > 0) {
			if(UnityEngine.Random.Range(0, 101) > 88 || lastDirectionChoice == string.Empty || lastDirectionChoice == "d"){
				nextPos = get_position_available ((int)xi, (int)yj - 1);
				if (nextPos.x != 0) {
					posiciones.Add (nextPos);
					ijs.Add(new Vector2(xi, yj - 1));
					allwalls = false;
					lastDirectionChoice = "d";
				}
			}
        }
		if (yj < init.yArray.Count - 1) {
			if(UnityEngine.Random.Range(0, 101) > 88 || lastDirectionChoice == string.Empty || lastDirectionChoice == "u"){
				nextPos = get_position_available ((int)xi, (int)yj + 1);
				if (nextPos.x != 0) {
					posiciones.Add (nextPos);
					ijs.Add(new Vector2(xi, yj + 1));
					lastDirectionChoice = "u";
					allwalls = false;
				}
			}
        }

        // With no usable neighbour the direction is cleared, so the next pick may try all four
        // sides again.
        if (allwalls) {
            lastDirectionChoice = string.Empty;
            return Vector3.zero;
        }

        if (posiciones.Count != 0) {
            int val = UnityEngine.Random.Range (0, posiciones.Count);
            nextPos = (Vector3)posiciones [val];
            nextPos.y = gameObject.transform.position.y;
            //seterar x, y:
            Vector2 ij = (Vector2) ijs [val];
            lastDirectionChoice = ij.x < xi ? "r" : ij.x > xi ? "l" : ij.y < yj ? "d" : "u";
            xi = (uint)ij.x;
            yj = (uint)ij.y;
        } else {
            return gameObject.transform.position;
        }

        return nextPos;
    }

    /* Esta función me retorna hacia donde el enemigo debe estar mirando:
     * */
    public void get_rotation_from_flag(){

        float angle = 0;
        if (lastDirectionChoice == "l") {
            angle = 0.7f;
        }

        if (lastDirectionChoice == "r") {
            angle = -0.7f;
        }

        if (lastDirectionChoice == "u") {
            angle = 1.1f;
        }

        if (lastDirectionChoice == "d") {
            angle = 0f;
        }
        // These values are written into the raw quaternion y component, not an angle in degrees.
        Quaternion rotation = transform.rotation;
        rotation.y = angle;
        transform.rotation = rotation;
    }

    /* Recibe el último flag y retorna el movimiento que necesita para movimiento recto
     * cuando si va recto */

    public Vector3 get_direction_from_flag(){
        // Mapping: "l" is +x, "r" is -x, "u" is -z, "d" is +z; anything else stops the enemy.
        return lastDirectionChoice == "l" ?
            new Vector3 (speed, 0, 0) :
            lastDirectionChoice == "r" ?
            new Vector3 (-speed, 0, 0) :
            lastDirectionChoice == "u" ?
            new Vector3 (0, 0, -speed) :
            lastDirectionChoice == "d" ?
            new Vector3 (0, 0, speed) :
            new Vector3 (0, 0, 0);
    }



    public IEnumerator Walk(){

        // States 6 and 7 are the fading and dying states, so a hit enemy never walks again.
        if (state > 5) { // Si el enemigo fue aplacado, no hacer la corotina.
            yield break;
        }


        destiny = gameObject.transform.position;
        bool unpaused = false;
        while (state < 6) {
            if (GlobalConfig.pause) {
                yield return new WaitForSeconds (0.1f);
                unpaused = true;
                continue;
            }

            // A new destiny is picked when resuming from pause, with no direction yet, with no
            // destiny, within 1 unit of the destiny, or 0.7 s after the last pick, so a blocked
            // enemy never waits longer than that.
            if (unpaused || lastDirectionChoice == string.Empty || destiny == Vector3.zero || (gameObject.transform.position - destiny).magnitude < 1 || Time.time > lastDirectionTime + 0.7f) {
                unpaused = false;
                // Fijar la posición actual del enemigo a la posición que está "destiny" antes de hallar la nueva posición:
                if ((gameObject.transform.position - destiny).magnitude < 1) {
                    // Snaps onto the reached cell centre so per-frame steps don't accumulate drift
                    // between cells.
                    if(destiny.x != 0){
                        // Como hay que atinarle a el centro del flag, creo un vector 3:
                        var newposition = gameObject.transform.position;
                        newposition.x = destiny.x;
                        gameObject.transform.position = newposition;

                        newposition = gameObject.transform.position;
                        newposition.z = destiny.z;
                        gameObject.transform.position = newposition;
                    }
                }
                // Obtener la nueva posición a la que debe entrar el enemigo:
                bool allsides = lastDirectionChoice == string.Empty;
                destiny = get_new_destiny();
                // This continue skips the yield at the bottom, so the next pick happens in the
                // same frame, unless every side was tried (no direction was set): a walled-in
                // enemy waits a frame.
                if (destiny.x == 0) {
                    if (allsides) yield return null;
                    continue;
                }
                lastDirectionTime = Time.time;
            }

            // Corregir movimientos de x y y
            if (lastDirectionChoice == "u" || lastDirectionChoice == "d") {
                // Keeps the enemy on the lane of the nearest cell found, but only when it is
                // within 5 units of it.
                if(Mathf.Abs(gameObject.transform.position.x - nearest_cell.x) < 5){ 
                    var newposition = gameObject.transform.position;
                    newposition.x = nearest_cell.x;
                    gameObject.transform.position = newposition;
                }
            } else if (lastDirectionChoice != string.Empty) {
                if(Mathf.Abs(gameObject.transform.position.z - nearest_cell.z) < 5){
                    var newposition = gameObject.transform.position;
                    newposition.z = nearest_cell.z;
                    gameObject.transform.position = newposition;
                }
            }

			// Ghosts move the transform directly, skipping CharacterController collisions, which
			// lets them cross obstacles. Either way the step is speed units per frame, not scaled
			// by time.
			if(type == "ghost"){
					gameObject.transform.position = gameObject.transform.position + get_direction_from_flag();
			}else{
			    characterController.Move (get_direction_from_flag());
			}
            get_rotation_from_flag();


            Vector3 offset = target.transform.position - gameObject.transform.position;
            // After attacking, the enemy waits 0.3 s and is moved back to its start position.
            if(offset.magnitude < attackDistance){
                if(GlobalConfig.sound){
                    audio.Stop();
                    audio.clip = attackSound;
                    audio.Play();
                }
                animation.CrossFade("attack");
                CharController player = (CharController)target.GetComponent(typeof(CharController));
                StartCoroutine(player.EnemyAttacked());
                yield return new WaitForSeconds(0.3f);
                transform.position = init_pos;
                animation.CrossFade("idle");
            }
			
			yield return null;
		}
	}

	// Update is called once per frame
    public void Update()
    {
        if (GlobalConfig.pause) {
            return;
        }
        // Pins the enemy to ground height every frame, whatever Move or the snapping did to y.
        Vector3 position = transform.position;
        position.y = 0;
        transform.position = position;

        switch (state) {
            case 6: {
                float d = Time.time - t;
				// For 1.2 s after the hit, alpha drops 0.05 per frame while above 0.4, then jumps
				// up by 0.5. For example 1.0 goes down to about 0.4 in 12 frames, then back to
				// about 0.9, which gives a flicker.
				if (d < 1.2f) {
                    Component[] renderers = gameObject.GetComponentsInChildren(typeof(Renderer));
					foreach (Renderer r in renderers) {
                        if(r.gameObject.name == "Shadow"){ continue; }
                        if(r.material.color.a > 0.4f){
							var newcolor = r.material.color;
							newcolor.a = r.material.color.a - 0.05f;
							r.material.color = newcolor;
						}else{
							var newcolor = r.material.color;
							newcolor.a = r.material.color.a + 0.5f;
							r.material.color = newcolor;
						}
					}
                } else {
                    state = 7;
                }
                break;
            }

            case 7: {
                // estado 7 es el estado de muerte de los enemigos

                // Disminuir la suma total de enemigos:
                init.num_enemies = (ushort) (init.num_enemies - 1);
                // Entregarle items sorpresa:
                if (init.num_enemies == 0) {
                    // The surprise box appears only when the last enemy dies.
                    init.show_surprise_box ();
                }
                // Unknown types add no score.
                switch (this.type) {
                    case "wolf":
                        init.score += 1500;
                        break;
                    case "dragon":
                        init.score += 2000;
                        break;
                    case "skeleton":
                        init.score += 2500;
                        break;
                    case "zombie":
                        init.score += 3000;
                        break;
                    case "mummy":
                        init.score += 4000;
                        break;
                    case "ghost":
                        init.score += 5000;
                        break;
                }

                // Destroy takes effect at the end of the frame, and no later Update runs, so this
                // case runs once per enemy.
                Destroy(gameObject);
                break;
            }
        }
    }
	/// <summary>
	/// Setting s to 6 or more stops Walk on its next check.
	/// </summary>
	public void set_state(uint s, uint i, uint j){
		state = s;
		xi = i;
		yj = j;
	}

    public void OnParticleCollision(GameObject other) {
        ParticleEmitter punch = (ParticleEmitter) other.GetComponent(typeof(ParticleEmitter));
        // Particles with upward local velocity don't count as a hit.
        if(punch.localVelocity.y > 0){
            return;
        }
        if(GlobalConfig.sound){
            audio.Stop();
            audio.clip = dieSound;
            audio.Play();
        }

        // Stops the emitter so the same punch doesn't hit again.
        punch.emit = false;
        animation.CrossFade("damaged");
        t = Time.time;
        state = 6;

        // Cambiar el material que tiene el prefab para que se haga transaparente
        Shader tintedAlphaShader = Shader.Find ("Tinted Alpha Blend");

        Component[] renderers = gameObject.GetComponentsInChildren(typeof(Renderer));
        foreach (Renderer r in renderers) {
            // The shadow is hidden instead of faded, and the fade loop skips it too.
            if(r.gameObject.name == "Shadow"){
                r.enabled = false;
                continue;
            }
            r.material.shader = tintedAlphaShader;
        }
    }
	/* Esta función cambia el valor del último flag desde el que ingreso el enemigo 
	 * cuando el enemigo choca con una bomba, por la que estaba en este flag y vice versa */
	public void reverseLastDirectionChoice(){
		if(lastDirectionChoice == "l"){
			lastDirectionChoice = "r";
		}else if(lastDirectionChoice == "r"){
			lastDirectionChoice = "l";
		}else if(lastDirectionChoice == "u"){
			lastDirectionChoice = "d";
		}else if(lastDirectionChoice == "d"){
			lastDirectionChoice = "u";
		}
	}


	public void OnControllerColliderHit(ControllerColliderHit hit){
		// Si la bomba es la que colisiono con el enemigo:
		if(hit.collider.gameObject.tag == "bombs") {
			// Turns the enemy around when its controller runs into a bomb.
			reverseLastDirectionChoice();
		}
	}

    // Initialization for monobehaviour
    public void Main()
    {
        characterController = GetComponent(typeof(CharacterController)) as CharacterController;
    }

}
