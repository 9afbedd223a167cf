/*
 * Gives a boss-level barrel six particle hits of life. A hit that leaves life flashes the barrel
 * red and flickers its alpha for 1.1 seconds, then restores the cutout shader. The final hit fades
 * it out over 1.2 seconds, adds 250 to BossLevel.score and destroys it. t is both the time of the
 * last hit and, while nonzero with damaged false, the signal that the death fade is running.
 */
using System;
using UnityEngine;

[Serializable]
public class BossBarrel : MonoBehaviour
{
    /// <summary>
    /// Counts down from 6. The guard in OnParticleCollision keeps it from going below zero.
    /// </summary>
    private ushort life;
    private float t;
    private bool damaged;
    
    public BossBarrel()
    {
        life = 6;
    }
    
    public virtual void Start()
    {
        this.life = 6;
        this.t = 0;
    }

    public virtual void  Update()
    {
        if (damaged)
        {
            float deltaT = Time.time - t;
            
            // Once the 1.1 second flicker ends, the shader goes back to cutout and t is zeroed, so
            // the death-fade branch below does not start.
            if (deltaT > 1.1f)
            {
                renderer.material.shader = Shader.Find("Unlit/Transparent Cutout");
                damaged = false;
                t = 0;
            }
            else
            {
                Color color = renderer.material.color;
                // Alpha drops by 0.05 per frame and jumps back to 0.6 once it falls under 0.2, for
                // example 1.0, 0.95, …, 0.15, then 0.6.
                color.a = renderer.material.color.a - 0.05f;
                renderer.material.color = color;

                if (renderer.material.color.a < 0.2f)
                {
                    color = renderer.material.color;
                    color.a = 0.6f;
                    renderer.material.color = color;
                }
            }
        }
        else if (t > 0)
        {
            renderer.material.shader = Shader.Find("Tinted Alpha Blend");
            float deltaT = Time.time - t;
            
            if (deltaT < 1.2f)
            {
                Color color = renderer.material.color;
                color.a = renderer.material.color.a - 0.05f;
                renderer.material.color = color;
            }
            else
            {
                BossLevel.score += 250;
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }

    public virtual void OnParticleCollision( GameObject other )
    {
        if (life > 0)
            life -= 1;
        
        renderer.material.shader = Shader.Find("Tinted Alpha Blend");
        t = Time.time;

        if (this.life <= 0)
        {
            collider.isTrigger = false;
            this.damaged = false;
        }
        else
        {
            Color color = renderer.material.color;
            color.r = 1;
            renderer.material.color = color;
            damaged = true;
        }

        // Disables the emitter that hit the barrel.
        ParticleEmitter pe = other.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
        pe.enabled = false;
    }
}
