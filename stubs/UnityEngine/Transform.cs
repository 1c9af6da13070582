// Stand-in for Unity's Transform and RectTransform. Positions add up along the parents and ignore rotation
// and scale; setting the parent keeps the world position, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            gameObject.OnActiveChanged(wasActive);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Unity's TransformPoint also applies rotation and scale. Here the point is only
            // shifted, so (1,0,-1) from an object at (4,0,-2) gives (5,0,-3).
            return position + point;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }

        internal override void ResetCopy()
        {
            parentTransform = null;
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class RectTransformUtility
    {
        /// <summary>The canvas is centred on the screen at scale 1.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f);
            return true;
        }
    }
}
