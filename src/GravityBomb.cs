/*
 * Launches a bomb toward the boss. On trigger contact it freezes, hides its meshes, shows a ring
 * effect and plays an explosion sound. Roughly 2.1 s later it destroys itself and decrements
 * BossLevel's bomb count.
 */
using UnityEngine;

[System.Serializable]
public class GravityBomb : MonoBehaviour {
  Rigidbody rigid_body;
  Vector3 destiny;
  GameObject boss;
  BossLevel boss_level;
  float timeTrigger; //used to explode or not, if trigger triggered.
  AudioClip sound_explosion;

  public virtual void Start () {
    boss_level = (GameObject.Find ("Floor").GetComponent(typeof(BossLevel)) as BossLevel);
    rigid_body = (GetComponent(typeof(Rigidbody)) as Rigidbody);
    // The aim point sits above the boss at height 22 minus current_expansion, which is 21 at
    // expansion 1; the force is that offset times 100 times current_expansion, added once in
    // Start.
    destiny = new Vector3(boss_level.bossModel.transform.position.x,22-BossLevel.current_expansion,boss_level.bossModel.transform.position.z) - transform.position;
    rigid_body.AddForce(destiny * 100 * BossLevel.current_expansion);
    sound_explosion = Resources.Load ("sound_explosion") as AudioClip;
  }

  public virtual void Update ()
  {
    if (timeTrigger > 0)
    {
      if (Time.time - timeTrigger > 2.1f)
      {
        GameObject.Destroy (gameObject);
        this.boss_level.bombs --;
      }
    }
  }

  public virtual void OnTriggerEnter (Collider other)
  {
    // Making the body kinematic stops physics from moving the bomb away from the spot where it
    // hit.
    rigid_body.useGravity = false;
    rigid_body.isKinematic = true;
    collider.isTrigger = false;

    Component[] meshRnd  = GetComponentsInChildren(typeof(MeshRenderer));
    for (int j = 0, max = meshRnd.Length; j < max; j ++)
    {
      (meshRnd[j] as MeshRenderer).enabled = false;
    }
    Component[] emitters  = GetComponentsInChildren(typeof(ParticleEmitter));
    for (int j = 0, max = emitters.Length; j < max; j ++)
    {
      // Only emitters on children named ring stay on, and their maxSize is set to
      // current_expansion.
      if (emitters[j].gameObject.name == "ring")
      {
        (emitters[j] as ParticleEmitter).enabled = true;
        (emitters[j] as ParticleEmitter).maxSize = BossLevel.current_expansion;
      }
      else
        (emitters[j] as ParticleEmitter).enabled = false;
    }

    audio.clip = sound_explosion;
    audio.Stop ();
    if (GlobalConfig.sound) audio.Play ();
    timeTrigger = Time.time;
  }
}
