// Stand-in for the Unity engine (not Unity itself): the built-in components and attributes that src/ calls.
// No renderer and no real physics: a collider is a sphere, the floor is y = 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class MeshRenderer : Behaviour { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh
    {
        List<Vector3> points = new List<Vector3>();

        // Copies in and out, as the engine does.
        public Vector3[] vertices
        {
            get { return points.ToArray(); }
            set { points = new List<Vector3>(value); }
        }

        public void SetVertices(List<Vector3> inVertices) { points = new List<Vector3>(inVertices); }
    }

    // A plain sphere around the object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    [Flags]
    public enum CollisionFlags { None = 0, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        const float gravity = 9.81f;
        float fallSpeed;

        public float slopeLimit = 45f;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        // Across the ground at speed; gravity pulls down until the floor.
        public bool SimpleMove(Vector3 speed)
        {
            fallSpeed = isGrounded ? 0f : fallSpeed + gravity * Time.deltaTime;
            Move(new Vector3(speed.x, -fallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded) p.y = 0f;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            transform.position = p;
            return collisionFlags;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Straight between the keys, flat past the ends.
        public float Evaluate(float time)
        {
            int i = 1;
            while (i < keys.Length - 1 && time > keys[i].time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
        }
    }

    // Does not loop: alive for its duration after it is made.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float age;

        public bool IsAlive() { return age < duration; }
        internal override void Tick() { age += Time.deltaTime; }
    }

    // Its object destroys itself once it has stood still for the trail's time.
    public class TrailRenderer : Component
    {
        public float time = 0.5f;
        Vector3? last;
        float still;

        internal override void Tick()
        {
            var p = transform.position;
            still = last.HasValue && Vector3.Distance(p, last.Value) < 1e-5f ? still + Time.deltaTime : 0f;
            last = p;
            if (still >= time) Object.Destroy(gameObject);
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
