/*
 * When another object's particles hit this rock, its ParticleEmitter stops emitting; the field n
 * is not read here.
 */
using System;
using UnityEngine;

[Serializable]
public class Rock : MonoBehaviour {
	public uint n;
	
	public virtual void Start() {
		
	}
	
	public virtual void Update() {
	}
	
	public virtual void OnParticleCollision(GameObject other) {
		ParticleEmitter e = (ParticleEmitter)other.GetComponent(typeof(ParticleEmitter));
		e.emit = false;
	}
	
	public virtual void Main() {
		
	}
}
