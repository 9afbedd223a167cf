/*
 * A pickup that stays hidden until Show enables its meshes, after which the Start coroutine spins
 * it every 0.03 s until it is picked. Pick only succeeds while shown and not yet picked: it plays
 * the pickup sound, disables colliders, switches on a child light and records the time in t.
 * Update then fades the material and widens the light each frame for 0.9 s, then adds 1000 to the
 * Floor's Init score and destroys the object. Collide re-enables the colliders that Pick turns
 * off.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PowerUP : MonoBehaviour {
	public UInt16 power_type;
	public AudioClip sound_pickup;
	/// <summary>
	/// Signed per-tick rotation step; its sign sets the spin direction and its size grows by one
	/// each tick.
	/// </summary>
	private float rotation_speed;
	private bool picked = false;
	private bool hidden = true;
	private float t;

	public virtual IEnumerator Start() {
		rotation_speed = 5f;
		while (!picked) {
			if (!hidden) {
				// The step moves away from zero, then flips once past ±12: from 5 it rotates by 6
				// through 13, becomes -1, rotates by -2 through -13, then resets to 6.
				if (rotation_speed < 0) rotation_speed--;
				else rotation_speed++;
				gameObject.transform.Rotate(0f, 0f, rotation_speed);
				if (rotation_speed > 12f) rotation_speed = -1f;
				else if (rotation_speed < -12f) rotation_speed = 6f;
			}
			yield return new WaitForSeconds(.03f);
		}
	}

	public virtual void Update() {
		if (!hidden && picked) {
			// t is stamped in Pick, so the fade and growing light run for 0.9 s before the score
			// award.
			if (Time.time - t > 0.9f) {
				GameObject.Find("Floor").GetComponent<Init>().score += 1000;
				DestroyImmediate(gameObject);
			}
			else {
				Color color = renderer.material.color;
				color.a -= .09f;
				renderer.material.color = color;
				Light light = (Light)gameObject.GetComponentInChildren(typeof(Light));
				light.range += .3f;
			}
		}
	}

	public virtual bool Pick() {
		if (!picked && !hidden) {
			GameObject.Find("Floor").GetComponent<Init>().sound_play(sound_pickup);
			picked = true;
			Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
			foreach(Collider c in colliders) c.enabled = false;
			Light light = (Light)gameObject.GetComponentInChildren(typeof(Light));
			light.enabled = true;
			light.range = 1;
			t = Time.time;
			return true;
		}
		return false;
	}

	public virtual void Show() {
		hidden = false;
		Component[] renderers = gameObject.GetComponentsInChildren(typeof(MeshRenderer));
		foreach(MeshRenderer m in renderers) m.enabled = true;
	}

	public virtual void Collide() {
		Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
		foreach(Collider c in colliders) c.enabled = true;
	}

	public virtual void Main() {
	}
}
