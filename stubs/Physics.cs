// Stand-in for the Unity engine (not Unity's code): vectors, transforms, raycasts, camera, character controller.
using System;
using System.Collections;
using System.Linq;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static implicit operator Numerics.Vector3(Vector3 v) => new(v.x, v.y, v.z);
    public static implicit operator Vector3(Numerics.Vector3 v) => new(v.X, v.Y, v.Z);

    public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
    {
        float length = ((Numerics.Vector3)vector).Length();
        return length > maxLength ? vector * (maxLength / length) : vector;
    }
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
}

// The scripts pass only Quaternion.identity.
public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public class Transform : Component, IEnumerable
{
    private Vector3 eulerAngles;
    public Vector3 localPosition;
    public Transform parent;

    // Degrees, kept in 0..360.
    public Vector3 localEulerAngles
    {
        get => eulerAngles;
        set => eulerAngles = new(Wrap(value.x), Wrap(value.y), Wrap(value.z));
    }

    static float Wrap(float degrees) => (degrees % 360 + 360) % 360;

    // World position; set on roots.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.TransformDirection(localPosition);
        set => localPosition = value;
    }

    // Euler angles in Unity's order: z, then x, then y.
    Numerics.Quaternion rotation => (parent == null ? Numerics.Quaternion.Identity : parent.rotation)
        * Numerics.Quaternion.CreateFromYawPitchRoll(eulerAngles.y * MathF.PI / 180, eulerAngles.x * MathF.PI / 180, eulerAngles.z * MathF.PI / 180);

    /// <summary>
    /// This stub adds the angles to the stored Euler angles. Unity's Rotate applies the rotation in
    /// local space instead, which differs once more than one axis is turned.
    /// </summary>
    public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);

    public Vector3 TransformDirection(Vector3 direction) => Numerics.Vector3.Transform(direction, rotation);

    public IEnumerator GetEnumerator() => Engine.objects.Select(o => o.transform).Where(t => t.parent == this).ToList().GetEnumerator();
}

public struct Ray(Vector3 origin, Vector3 direction)
{
    public Vector3 origin = origin, direction = Numerics.Vector3.Normalize(direction);
}

public struct RaycastHit
{
    public Vector3 point;
    public Transform transform;
}

public class BoxCollider : Component
{
    public Vector3 size;

    // The distance at which the ray enters the box; negative when it misses or starts inside.
    internal float Enter(Ray ray)
    {
        Numerics.Vector3 corner = transform.position + size * -0.5f + ray.origin * -1, direction = ray.direction;
        Numerics.Vector3 a = corner / direction, b = (corner + (Numerics.Vector3)size) / direction, near = Numerics.Vector3.Min(a, b), far = Numerics.Vector3.Max(a, b);
        float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z)), exit = MathF.Min(far.X, MathF.Min(far.Y, far.Z));
        return enter <= exit ? enter : -1;
    }
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
    {
        hitInfo = default;
        float nearest = maxDistance;
        foreach (BoxCollider box in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()))
        {
            float distance = box.Enter(ray);
            if (distance < 0 || distance > nearest) continue;
            nearest = distance;
            hitInfo = new() { point = ray.origin + ray.direction * distance, transform = box.transform };
        }
        return hitInfo.transform != null;
    }
}

public class Camera : Component
{
    /// <summary>
    /// The screen is fixed at 800 by 600 in this stub, whereas Unity gives the camera's actual
    /// pixel size.
    /// </summary>
    public int pixelWidth => 800;
    public int pixelHeight => 600;

    // Vertical field of view 60°.
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float scale = MathF.Tan(MathF.PI / 6) / (pixelHeight / 2f);
        return new(transform.position, transform.TransformDirection(new((pos.x - pixelWidth / 2f) * scale, (pos.y - pixelHeight / 2f) * scale, 1)));
    }
}

// Its position is the feet.
public class CharacterController : Component
{
    public bool isGrounded { get; private set; }

    /// <summary>
    /// Only a downward ray from the target point is tested here, so walls never stop the motion.
    /// Unity's CharacterController sweeps its capsule against colliders.
    /// </summary>
    public void Move(Vector3 motion)
    {
        Vector3 from = transform.position, to = from + motion;
        RaycastHit hit = default;
        isGrounded = motion.y <= 0 && Physics.Raycast(new(new(to.x, from.y, to.z), new(0, -1, 0)), out hit, -motion.y);
        transform.position = isGrounded ? hit.point : to;
    }
}

public class ParticleSystem : Component
{
    public bool isPlaying;

    public void Play() => isPlaying = true;
}
