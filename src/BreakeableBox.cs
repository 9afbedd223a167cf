/*
 * Makes a box breakable by bomb particles. The first particle hit switches the box to an
 * alpha-blend shader, fades it, and reveals any hidden power-up or end marker. After 1.2 s the box
 * writes its position into Init's grid, adds 250 to Init's score and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BreakeableBox : MonoBehaviour {

  private uint breaking;
  /// <summary>
  /// i is the column and j the row of this box in Init.yArray; on removal Update overwrites that
  /// entry with the box position.
  /// </summary>
  public    int i;
  public    int j;
  public    float t;
  private   Behaviour my_halo;
  private   PowerUP hidden_powerup;
  private EndPlaneRotation hidden_end_pos;

  public virtual void Start () {
    t = 0;
    my_halo = GetComponent("Halo") as Behaviour;
  }

  public virtual void Update ()
  {
    // breaking stays 0 until a particle hit, so boxes that were never hit do no work.
    if (breaking == 0) return;

    if (t > 0)
    {
      float delta = Time.time - t;
      if (delta >= 1.2f)
      {
        // Remove from data array the point that is going to be
        // destroyed.
        Init init = (GameObject.Find("Floor").GetComponent(typeof(Init)) as Init);
        System.Collections.ArrayList row = (init.yArray[j] as System.Collections.ArrayList);
        row[i] = gameObject.transform.position;
        init.score += 250;
        GameObject.Destroy (gameObject);
      }
      else
      {
        // Alpha drops by 0.05 each frame, so the fade speed depends on frame rate; the fade needs
        // the alpha-blend shader set on collision.
        renderer.material.color = new Color (renderer.material.color.r,
            renderer.material.color.g,
            renderer.material.color.b,
            renderer.material.color.a-0.05f);
      }
    }
  }

  public virtual void SetHiddenPowerUp (PowerUP hpu)
  {
    hidden_powerup   = hpu;
  }

  public virtual void SetHiddenEndBox (EndPlaneRotation ehb)
  {
    hidden_end_pos   = ehb;
  }

  public virtual void OnParticleCollision(GameObject other)
  {
    // do not process collision if is being destroyed.
    if (t == 0)
    {
      renderer.material.shader = Shader.Find("Tinted Alpha Blend");

      //turn off emitter
      ParticleEmitter emitter = (ParticleEmitter)other.GetComponent(typeof(ParticleEmitter));
      emitter.emit = false;

      showHalo (true);

      t = Time.time;
      breaking = 1;
    }
  }


  public virtual void showHalo(bool enable_powerup_collider)
  {
    my_halo.enabled = true;
    // Passing false reveals the power-up without calling Collide.
    if (hidden_powerup != null) 
    {
      hidden_powerup.Show ();
      if (enable_powerup_collider) hidden_powerup.Collide ();
    }

    if (hidden_end_pos != null)
    {
      hidden_end_pos.enable_particle_system ();
    }
  }
}
