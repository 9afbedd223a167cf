/*
 * Runs one bomb from placement to removal. While the fuse burns, the bomb pulses in size. When the
 * fuse passes 2 seconds, or earlier if a particle hit sets isTriggered, it explodes once: it plays
 * its sound, hides its meshes and colliders, and fires child particle emitters outward. At 3.1
 * seconds it reports to the owner's CharController and destroys itself. Collision with the owner
 * is ignored at Start and turned back on after 0.8 seconds, so the owner can step off a bomb it
 * just dropped.
 */
using System;
using UnityEngine;

[Serializable]
public class Bomb : MonoBehaviour
{
    public GameObject owner;
    /// <summary>
    /// One-shot flag: 0 while ticking, 1 once the explosion setup has run. Update keeps running
    /// until 3.1 seconds, and this flag stops the setup from repeating every frame.
    /// </summary>
    private ushort exploding;
    /// <summary>
    /// Set to 1 by OnParticleCollision, so a blast reaching this bomb sets it off on the next
    /// Update instead of waiting for the 2 second fuse.
    /// </summary>
    public ushort isTriggered;
    /// <summary>
    /// sizeSpeed is the per-frame scale change and flips between -0.007 and +0.007. t is the spawn
    /// time that all fuse timings are measured from. unit_expansion multiplied by
    /// Init.current_expansion gives the emitter speed; for example, an expansion of 2 gives 76.
    /// </summary>
    private float sizeSpeed = -0.007f, t, unit_expansion = 38;
    /// <summary>
    /// Ensures the owner collision is re-enabled only once.
    /// </summary>
    private bool reactivated_collision;
    private BoxCollider myCollider;

    public virtual void Start()
    {
        exploding = 0;
        t = Time.time;
        isTriggered = 0;
        
        // Both colliders must exist and be enabled before the pair can be ignored. The re-enable
        // step later checks the same conditions again.
        if(collider != null && owner != null && collider.enabled && owner.collider.enabled)
        {
            Physics.IgnoreCollision(collider, owner.collider);
            reactivated_collision = false;
        }
        
        myCollider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
    }
    
    public virtual void destroy_me()
    {
        // The owner must carry a CharController. It is told first so it can drop this bomb before
        // the object goes away.
        CharController charCtrl = owner.GetComponent("CharController") as CharController;
        charCtrl.destroy_bomb(gameObject);
        
        UnityEngine.Object.DestroyObject(gameObject);
    }

    public virtual void  Update()
    {
        float deltaT = Time.time - t;
        
        // Timeline measured from t: 0 to 2 seconds ticking, 2 to 3.1 seconds exploding with
        // particles, past 3.1 seconds removed.
        if (deltaT > 3.1f)
        {
            destroy_me();
        }
        else
        {
            // Either a particle trigger or the 2 second fuse starts the explosion, but only while
            // exploding is still 0.
            if ((isTriggered == 1 && exploding == 0) || (deltaT > 2 && exploding == 0))
            {
                if (GlobalConfig.sound)
                    audio.Play();
	            
                Component[] objectsComponents = this.GetComponentsInChildren(typeof(Transform));
                // Emitter speed along each axis; with current_expansion 3 the arms move at 114.
                float expandRadius = Init.current_expansion * unit_expansion;
                exploding = 1;
	            
                //disable bomb
                Component[] components = gameObject.GetComponentsInChildren(typeof(MeshRenderer));

                // Hides each mesh and its collider, so the bomb can neither be seen nor bumped
                // into. The GameObject itself stays alive until 3.1 seconds so its particle
                // children keep playing.
                foreach(MeshRenderer component in components)
                {
                    if (component.collider)
                        component.collider.enabled = false;
                    
                    component.enabled = false;
                }
	            

                foreach(Transform objectsComponent in objectsComponents)
                {
                    // Only children whose names start with "explosion" and that have an InnerCore
                    // child take part. explosion1 is silenced, while explosion2 to explosion5
                    // shoot along -x, -z, +z and +x.
                    if (objectsComponent.name.Length >= 9 && objectsComponent.name.Substring(0, 9) == "explosion")
                    {
                        Transform InnerCore = objectsComponent.FindChild("InnerCore");
                        
                        if(InnerCore == null)
                            continue;
                        
                        ParticleRenderer renderer = InnerCore.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
                        ParticleEmitter emitter = InnerCore.particleEmitter;
                        
                        if (objectsComponent.name == "explosion1")
                        {
                            Vector3 velocity = emitter.localVelocity;
                            // explosion1 has its vertical velocity zeroed and its emitter and
                            // renderer switched off.
                            velocity.y = 0;
                            emitter.localVelocity = velocity;
                            emitter.emit = false;
                            emitter.enabled = false;
                            renderer.enabled = false;
                        }
                        else if (objectsComponent.name == "explosion2")
                        {
                            Vector3 velocity = emitter.localVelocity;
                            velocity.x = -expandRadius;
                            emitter.localVelocity = velocity;
                            emitter.emit = true;
                            emitter.enabled = true;
                            renderer.enabled = true;
                        }
                        else if (objectsComponent.name == "explosion3")
                        {
                            Vector3 velocity = emitter.localVelocity;
                            velocity.z = -expandRadius;
                            emitter.localVelocity = velocity;
                            emitter.emit = true;
                            emitter.enabled = true;
                            renderer.enabled = true;
                        }
                        else if (objectsComponent.name == "explosion4")
                        {
                            Vector3 velocity = emitter.localVelocity;
                            velocity.z = expandRadius;
                            emitter.localVelocity = velocity;
                            emitter.enabled = true;
                            emitter.emit = true;
                            renderer.enabled = true;
                        }
                        else if (objectsComponent.name == "explosion5")
                        {
                            Vector3 velocity = emitter.localVelocity;
                            velocity.x = expandRadius;
                            emitter.localVelocity = velocity;
                            emitter.emit = true;
                            emitter.enabled = true;
                            renderer.enabled = true;
                        }
                    }
                }
            }
            else if (exploding == 0)
            {
                // Each axis of the scale moves by sizeSpeed every frame. Starting at 1.0 and
                // shrinking by 0.007, the scale passes below 0.79 after about 31 frames and then
                // grows back until it exceeds 1.1.
                Vector3 scale = gameObject.transform.localScale;
                scale.x = gameObject.transform.localScale.x + sizeSpeed;
                gameObject.transform.localScale = scale;
	            
                scale = gameObject.transform.localScale;
                scale.y = gameObject.transform.localScale.y + sizeSpeed;
                gameObject.transform.localScale = scale;
	            
                scale = gameObject.transform.localScale;
                scale.z = gameObject.transform.localScale.z + sizeSpeed;
                gameObject.transform.localScale = scale;

                // The collider size is reset to the same fixed local dimensions every ticking
                // frame.
                Vector3 size = myCollider.size;
                size.x = 9.04f;
                myCollider.size = size;
	            
                size = myCollider.size;
                size.y = 10.4f;
                myCollider.size = size;
	            
                size = myCollider.size;
                size.z = 9.03f;
                myCollider.size = size;

                if (gameObject.transform.localScale.x < 0.79f)
                    sizeSpeed = 0.007f;
                else if (gameObject.transform.localScale.x > 1.1f)
                    sizeSpeed = -0.007f;
                
                // After 0.8 seconds the owner collides with the bomb again. The flag is set even
                // when the condition fails, so this is attempted only once.
                if (!reactivated_collision && deltaT > 0.8f)
                {
                    if(collider != null && owner != null && owner.collider != null && collider.enabled && owner.collider.enabled)
                        Physics.IgnoreCollision(collider, owner.collider, false);
                    reactivated_collision = true;
                }
            }
        }
    }

    public virtual void OnParticleCollision(GameObject other)
    {
        if (other == this)
            return;

        // Stops the source emitter that hit the bomb, then marks the bomb as triggered.
        ParticleEmitter otherEmitter = other.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
        otherEmitter.emit = false;

        isTriggered = 1;
    }
}
