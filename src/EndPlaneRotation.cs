/*
 * Spins its object one degree per frame about its local z axis, and on request switches on its
 * child particle renderer and emitter.
 */
using UnityEngine;

[System.Serializable]
public class EndPlaneRotation : MonoBehaviour {

  // Update is called once per frame
  public virtual void Update () {
    transform.Rotate (0, 0, 1);
  }

  public virtual void enable_particle_system ()
  {
    (GetComponentInChildren(typeof(ParticleRenderer)) as ParticleRenderer).enabled = true;
    (GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter).enabled = true;
  }

}
