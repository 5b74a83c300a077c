/*
 * Extension helpers that parent objects under a transform and set its position; both AddChildren
 * overloads pass each element through AddChild in array order.
 */
using UnityEngine;

namespace PeldaTia
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The child keeps its world position.
        /// </summary>
        public static void AddChild(this Transform transform, GameObject child)
        {
            child.transform.SetParent(transform);
        }

        public static void AddChildren(this Transform transform, GameObject[] children)
        {
            foreach (var child in children)
                transform.AddChild(child);
        }

        public static void AddChildren(this Transform transform, Component[] children)
        {
            foreach (var child in children)
                transform.AddChild(child.gameObject);
        }

        public static void SetPosition(this Transform transform, Vector3 position)
        {
            // Sets the world-space position, not localPosition.
            transform.position = position;
        }
    }
}
