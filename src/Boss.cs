/*
 * Runs a boss enemy as a small state machine: state 0 idles, state 1 patrols along x, drops bombs
 * and flickers after hits, and state 2 fades out, adds the score and starts the level's win
 * coroutine before destroying itself. Particle hits arrive through OnParticleCollision, which
 * lowers life, tints the meshes, turns lost health bars red and switches to state 2 when life runs
 * out. lastFrame is shared by both states: it times bombs in state 1 and the fade in state 2, so
 * the collision handler resets it on death.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

#pragma warning disable 618

[Serializable]
public class Boss : MonoBehaviour
{
    /// <summary>
    /// Start sets this to 0, which Update ignores; 1 is the active phase and a fatal hit sets 2 for
    /// the death fade.
    /// </summary>
    public ushort state;
    public BossLevel boss_level;

    private float lastFrame;
    /// <summary>
    /// Time of the last non-fatal hit; 0 means no damage flicker is running.
    /// </summary>
    private float dmgTime;
    /// <summary>
    /// Multiplied by 10 in Update, so the boss moves 30 units per second; only the sign ever
    /// changes.
    /// </summary>
    private float speed = -3.0f;
    /// <summary>
    /// One point per particle hit; 33 matches the bars boss_life_1 to boss_life_33 that turn red as
    /// it drops.
    /// </summary>
    private ushort life = 33;
    private Texture2D mini_bar_red;
    private AudioClip sound_zombie_die;


    public virtual void Awake()
    {
        // PingPong plays the animation forward then backward in a loop instead of stopping at the
        // end.
        GetComponent<Animation>().wrapMode = WrapMode.PingPong;
    }

    public virtual void Start()
    {
        lastFrame = Time.time;
        state = 0;
        mini_bar_red = Resources.Load("mini_bar_red") as Texture2D;
        sound_zombie_die = Resources.Load("sound_zombie_die") as AudioClip;
    }

    public virtual void Update()
    {
        // State 0 leaves the boss frozen with no bombs.
        if (state == 0) return;
        float time;

        switch (state)
        {
            case 1: // Phase 1
                var pos = transform.position;
                pos.x += (speed * 10) * Time.deltaTime;
                transform.position = pos;
                // Bounce between x 111 and 233; inside that band Random.Range(0, 100) returns 0 to
                // 99, so only 98 or 99 flips direction, on about 2 frames in 100.
                if (Mathf.Floor(transform.position.x) < 111)
                    speed = 3f;
                else if (Mathf.Floor(transform.position.x) > 233)
                    speed = -3f;
                else if (Random.Range(0, 100) > 97)
                    speed = -speed;


                time = Time.time - lastFrame;
                // Every 3 seconds a bomb spawns under the level's bossModel at a fixed y of 44 and
                // z of 180.
                if (time > 3)
                {
                    lastFrame = Time.time;
                    Instantiate(boss_level.bossBombModel,
                        new Vector3(boss_level.bossModel.transform.position.x, 44, 180), Quaternion.identity);
                }

                // For 1.1 s after a hit each mesh's alpha drops 0.05 per frame and jumps back to 1
                // once below 0.3, making it blink; afterwards the cutout shader replaces the blend
                // shader set by the hit, ending the transparency.
                if (dmgTime > 0)
                {
                    time = Time.time - dmgTime;
                    // dmg animation
                    if (time > 1.1f)
                    {
                        // Remove transparency
                        foreach (MeshRenderer child in GetComponentsInChildren(typeof(MeshRenderer)))
                        {
                            child.renderer.material.shader = Shader.Find("Unlit/Transparent Cutout");
                        }

                        dmgTime = 0;
                    }
                    else
                    {
                        foreach (MeshRenderer child in GetComponentsInChildren(typeof(MeshRenderer)))
                        {
                            if (child.renderer.material.color.a < 0.3f)
                            {
                                var col = child.renderer.material.color;
                                col.a = 1;
                                child.renderer.material.color = col;
                            }
                            else
                            {
                                var col = child.renderer.material.color;
                                col.a -= 0.05f;
                                child.renderer.material.color = col;
                            }
                        }
                    }
                }

                break;
            case 2: // Die animation
                time = Time.time - lastFrame;
                if (time < 1.2f)
                {
                    // Get transparency
                    foreach (MeshRenderer child in GetComponentsInChildren(typeof(MeshRenderer)))
                    {
                        var col = child.renderer.material.color;
                        col.a -= 0.05f;
                        child.renderer.material.color = col;
                    }
                }
                else
                {
                    // Score and win are applied once, since the boss destroys itself in the same
                    // frame; the win runs on boss_level, so it outlives the boss.
                    BossLevel.score += 10000;
                    boss_level.StartCoroutine_Auto(boss_level.win());
                    Destroy(gameObject);
                }

                break;
        }
    }

    public virtual void OnParticleCollision(GameObject other)
    {
        life--;
        Component[] componentsArray = GetComponentsInChildren(typeof(MeshRenderer));
        foreach (MeshRenderer child in componentsArray)
        {
            // Each hit switches the meshes to an alpha-blended shader with full red, so the
            // flicker in Update can fade them.
            child.renderer.material.shader = Shader.Find("Tinted Alpha Blend");
            var col = child.renderer.material.color;
            col.r = 1;
            child.renderer.material.color = col;
        }

        // Stopping first restarts the clip when hits come quickly.
        audio.clip = sound_zombie_die;
        audio.Stop();
        if (GlobalConfig.sound) audio.Play();
        if (life <= 0)
        {
            // Clearing dmgTime stops the phase 1 flicker; lastFrame is reset so the 1.2 s fade in
            // state 2 counts from this hit.
            dmgTime = 0;
            // Disable weapon
            collider.isTrigger = false;
            lastFrame = Time.time;
            state = 2;
        }
        else
        {
            dmgTime = Time.time;
            // Number of points lost; the loop reddens boss_life_(life+1) up to boss_life_33, e.g.
            // life 30 gives i 3 and marks bars 31, 32 and 33. Bars not found are skipped.
            ushort i = (ushort) (33 - life);
            while (i > 0)
            {
                i--;
                var bar = GameObject.Find("boss_life_" + (33 - i));
                if (!bar) continue;
                var component = bar.GetComponent(typeof(GUITexture)) as GUITexture;
                if (component) component.texture = mini_bar_red;
            }
        }

        (other.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).enabled = false;
    }
}
