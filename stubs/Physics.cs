// Stand-in for Unity: colliders as boxes aligned with the axes, character controllers, rigidbodies and particle hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Collider : Component
  {
    public bool enabled = true;
    public bool isTrigger;
    internal virtual Vector3 Center { get { return transform.position; } }
    internal virtual Vector3 Extents { get { return Vector3.zero; } }
  }

  public class BoxCollider : Collider
  {
    public Vector3 center;
    public Vector3 size = new Vector3 (1, 1, 1);
    internal override Vector3 Center { get { return transform.position + center; } }
    internal override Vector3 Extents { get { return size / 2; } }
  }

  public class ControllerColliderHit
  {
    public Collider collider;
    public Vector3 moveDirection;
  }

  public class CharacterController : Collider
  {
    public float radius = 0.5f;
    public float height = 2;
    public bool detectCollisions = true;
    /// <summary>
    /// The box sits on the transform position because its centre is raised by half the height,
    /// whereas a Unity controller's default centre is the transform position itself and its shape
    /// is a capsule.
    /// </summary>
    internal override Vector3 Center { get { return transform.position + new Vector3 (0, height / 2, 0); } }
    internal override Vector3 Extents { get { return new Vector3 (radius, height / 2, radius); } }

    // A move into a solid collider that it did not already overlap doesn't happen; each such collider is reported.
    public void Move (Vector3 motion)
    {
      if (!enabled) return;
      var blockers = new List<Collider> ();
      foreach (var c in Physics.Colliders ())
        if (!c.isTrigger && c.gameObject != gameObject && !Physics.Ignored (this, c)
            && Physics.Overlap (this, motion, c) && !Physics.Overlap (this, Vector3.zero, c))
          blockers.Add (c);
      // A single blocker cancels the whole move, where Unity slides the controller along the
      // surface.
      if (blockers.Count == 0) transform.position = transform.position + motion;
      foreach (var c in blockers)
        Engine.Send (gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized });
    }
  }

  public class Rigidbody : Component
  {
    internal Vector3 velocity;
    public float mass = 1;
    public bool useGravity = true;
    public bool isKinematic;
    public void AddForce (Vector3 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
  }

  public static class Physics
  {
    static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)> ();
    static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

    public static void IgnoreCollision (Collider a, Collider b, bool ignore = true)
    {
      if (ignore) { ignored.Add ((a, b)); ignored.Add ((b, a)); }
      else { ignored.Remove ((a, b)); ignored.Remove ((b, a)); }
    }

    internal static bool Ignored (Collider a, Collider b) { return ignored.Contains ((a, b)); }
    internal static void Reset () { ignored.Clear (); touching.Clear (); }

    internal static List<Collider> Colliders () { return Engine.Live<Collider> ().FindAll (c => c.enabled); }

    internal static bool Overlap (Collider a, Vector3 offset, Collider b)
    {
      Vector3 d = a.Center + offset - b.Center, e = a.Extents + b.Extents;
      return Math.Abs (d.x) < e.x && Math.Abs (d.y) < e.y && Math.Abs (d.z) < e.z;
    }

    internal static void Step ()
    {
      foreach (var rb in Engine.Live<Rigidbody> ()) {
        if (rb.isKinematic) continue;
        if (rb.useGravity) rb.velocity = rb.velocity + new Vector3 (0, -9.81f, 0) * Time.deltaTime;
        var move = rb.velocity * Time.deltaTime;
        int steps = Math.Max (1, (int)Math.Ceiling (move.magnitude));
        for (int i = 0; i < steps && !rb.isKinematic && !rb.destroyed; i++) {
          rb.transform.position = rb.transform.position + move / steps;
          Triggers (rb.collider);
        }
      }
      foreach (var e in Engine.Live<ParticleEmitter> ())
        if (e.enabled && e.emit && e.GetComponent<WorldParticleCollider> () != null) Particles (e);
    }

    static void Triggers (Collider mine)
    {
      // Only a trigger collider on the moving rigidbody raises OnTriggerEnter, and no stay or exit
      // message follows. In Unity, a rigidbody entering another object's trigger also raises it.
      if (!mine || !mine.enabled || !mine.isTrigger) return;
      foreach (var other in Colliders ()) {
        if (other.gameObject == mine.gameObject || Ignored (mine, other)) continue;
        if (!Overlap (mine, Vector3.zero, other)) touching.Remove ((mine, other));
        else if (touching.Add ((mine, other))) {
          Engine.Send (mine.gameObject, "OnTriggerEnter", other);
          Engine.Send (other.gameObject, "OnTriggerEnter", mine);
        }
      }
    }

    // The particles fly along localVelocity for their lifetime, maxSize wide; the nearest solid collider stops them.
    static void Particles (ParticleEmitter e)
    {
      Vector3 origin = e.transform.position, way = e.localVelocity * e.lifetime;
      float half = e.maxSize / 2, best = float.MaxValue;
      Collider nearest = null;
      foreach (var c in Colliders ()) {
        if (c.isTrigger || Carries (c.transform, e.transform)) continue;
        float t = Entry (origin, way, c.Center, c.Extents + new Vector3 (half, half, half));
        if (t < best) { best = t; nearest = c; }
      }
      if (nearest) Engine.Send (nearest.gameObject, "OnParticleCollision", e.gameObject);
    }

    static bool Carries (Transform holder, Transform t)
    {
      for (; t != null; t = t.parent) if (t == holder) return true;
      return false;
    }

    static float Entry (Vector3 origin, Vector3 way, Vector3 center, Vector3 extents)
    {
      float enter = 0, leave = 1;
      for (int i = 0; i < 3; i++) {
        float lo = center[i] - extents[i] - origin[i], hi = center[i] + extents[i] - origin[i];
        if (Math.Abs (way[i]) < 1e-6f) {
          if (lo >= 0 || hi <= 0) return float.MaxValue;
          continue;
        }
        float t1 = lo / way[i], t2 = hi / way[i];
        enter = Math.Max (enter, Math.Min (t1, t2));
        leave = Math.Min (leave, Math.Max (t1, t2));
      }
      return enter < leave ? enter : float.MaxValue;
    }
  }
}
