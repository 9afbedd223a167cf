// Stand-in for Unity: the components and assets the scripts use; they keep the state the scripts set and read.
using System;

namespace UnityEngine
{
  public class Texture : Object { }
  public class Texture2D : Texture { }
  public class AudioClip : Object { }

  public class Shader : Object
  {
    /// <summary>
    /// Any name gives a new shader in this stub, unlike Unity, where a shader that is not found
    /// gives null.
    /// </summary>
    public static Shader Find (string name) { return new Shader { name = name }; }
  }

  public class Material : Object
  {
    public Color color = Color.white;
    public Shader shader;
    public Material () { }
    public Material (Material source) { color = source.color; shader = source.shader; name = source.name; }
  }

  public class GUITexture : Behaviour
  {
    public Texture texture;
    public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
    public Rect pixelInset;
  }

  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    public bool playOnAwake = true;
    /// <summary>
    /// Play only prints the clip's name and Stop does nothing; no audio plays in this stub.
    /// </summary>
    public void Play () { if (clip) Console.WriteLine ("[sound] " + clip.name); }
    public void Stop () { }
  }

  public class AudioListener : Behaviour { }
  public class Halo : Behaviour { }
  public class WorldParticleCollider : Component { }

  public class Animation : Behaviour
  {
    public WrapMode wrapMode;
    public string playing;
    public void Play (string clip) { playing = clip; }
    public void CrossFade (string clip) { playing = clip; }
  }

  public class Renderer : Component
  {
    public bool enabled = true;
    public Material material = new Material ();
  }
  public class MeshRenderer : Renderer { }
  public class ParticleRenderer : Renderer { }

  public class ParticleEmitter : Component
  {
    public bool enabled = true;
    public bool emit = true;
    public Vector3 localVelocity;
    public float maxSize = 1;
    // Not a Unity member: how long a particle lives, set on the prefab as Unity's inspector would.
    public float lifetime = 1;
  }

  public class Light : Behaviour
  {
    public float range = 10;
  }

  public class Camera : Behaviour
  {
    public float nearClipPlane = 0.3f;
    public static Camera main
    {
      get {
        var go = GameObject.FindGameObjectWithTag ("MainCamera");
        return go ? go.GetComponent<Camera> () : null;
      }
    }
  }
}
