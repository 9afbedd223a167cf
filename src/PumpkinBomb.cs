/*
 * A projectile launched at the player on spawn that explodes on its first trigger contact. Start
 * pushes its Rigidbody toward the player's x/z at height 5. OnTriggerEnter freezes it, hides the
 * mesh, starts the particle emitter and explosion sound, and records the time. Update destroys it
 * 2.1 s later, and a Player hit also starts the player's BossAttacked coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class PumpkinBomb : MonoBehaviour {
	Rigidbody rigid_body;
	Vector3 destiny;
	GameObject player;
	float timeTrigger;
	AudioClip sound_explosion;

	public virtual void Start() {
		transform.Rotate(-90, -90, 0);
		player = GameObject.FindGameObjectWithTag("Player");
		rigid_body = GetComponent(typeof(Rigidbody)) as Rigidbody;
		// The offset is not normalized, so a more distant player gets a stronger push.
		destiny = (new Vector3(player.transform.position.x, 5, player.transform.position.z) - this.transform.position);
		// The integer Range(0, 16) gives 0 to 15, so the multiplier is 222 to 237.
		rigid_body.AddForce(destiny * (222 + UnityEngine.Random.Range(0, 16)));

		sound_explosion = Resources.Load("sound_explosion") as AudioClip;
	}

	public virtual void Update() {
		// timeTrigger stays 0 until a trigger hit, so nothing is destroyed before the explosion
		// starts.
		if (timeTrigger > 0 && (Time.time - timeTrigger) > 2.1f) Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other) {
		rigid_body.useGravity = false;
		rigid_body.isKinematic = true;
		collider.isTrigger = false;
		(gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer).enabled = false;
		(gameObject.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter).enabled = true;		
		audio.clip = sound_explosion;
		// Stopping first makes Play restart the clip from its beginning.
		audio.Stop();
		if (GlobalConfig.sound) audio.Play();
		timeTrigger = Time.time;
		if (other.gameObject.tag == "Player") (player.GetComponent(typeof(CharController)) as CharController).StartCoroutine((player.GetComponent(typeof(CharController)) as CharController).BossAttacked());
	}

	public virtual void Main() {
	}
}
