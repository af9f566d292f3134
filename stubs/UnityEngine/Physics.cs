// Stand-in for the Unity engine: rays against sphere colliders, the camera and renderers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rays, colliders and the camera; Raycast tests only sphere colliders, whereas Unity tests
    /// every collider type.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest sphere of an active scene object that the ray enters within maxDistance; one
        /// that the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject go in Host.scene)
            {
                SphereCollider sphere = go.activeInHierarchy ? go.GetComponent<SphereCollider>() : null;
                if (sphere == null)
                    continue;
                Vector3 toCentre = go.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float offAxis = Vector3.Dot(toCentre, toCentre) - along * along;
                float r2 = sphere.radius * sphere.radius;
                if (toCentre.magnitude <= sphere.radius || offAxis > r2)
                    continue;
                float entry = along - (float)Math.Sqrt(r2 - offAxis);
                if (entry >= 0 && entry <= maxDistance && entry < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = sphere, distance = entry };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                // The camera need not be enabled here; Unity's Camera.main returns the first
                // enabled camera tagged MainCamera.
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Canvas : Behaviour
    {
    }
}
