// Stand-in for Unity's Camera, rays and colliders: a camera that looks straight down (60 screen pixels a
// world unit, the screen's centre under the camera) and a raycast that hits the collider of the cell
// under a screen point. There is no physics engine.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 60f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.all.Find(g => g.tag == "MainCamera" && g.activeInHierarchy);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            return new Vector3(Screen.width / 2f + (point.x - eye.x) * PixelsPerUnit, Screen.height / 2f + (point.z - eye.z) * PixelsPerUnit, eye.y - point.y);
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            Vector3 eye = transform.position;
            Vector3 origin = new Vector3(eye.x + (screenPoint.x - Screen.width / 2f) / PixelsPerUnit, eye.y, eye.z + (screenPoint.y - Screen.height / 2f) / PixelsPerUnit);
            return new Ray(origin, new Vector3(0, -1, 0));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>A unit cell around its object's position.</summary>
    public class BoxCollider : Collider
    {
    }

    public static class Physics
    {
        /// <summary>Hits the highest active collider below the ray whose cell holds the ray's x and z.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject go in GameObject.all)
            {
                Collider collider = go.GetComponent<Collider>();
                Vector3 p = go.transform.position;
                if (collider != null && go.activeInHierarchy && p.y < ray.origin.y
                    && Mathf.Abs(p.x - ray.origin.x) <= 0.5f && Mathf.Abs(p.z - ray.origin.z) <= 0.5f
                    && (hitInfo.collider == null || p.y > hitInfo.transform.position.y))
                {
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
