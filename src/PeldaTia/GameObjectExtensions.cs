/*
 * GameObject helpers that create a named child or attach existing objects, and optionally place
 * them. Each one forwards to the Transform extensions AddChild, AddChildren and SetPosition on the
 * parent or child transform. SetObjectActive exposes SetActive as a method with its own name.
 */
using UnityEngine;

namespace PeldaTia
{
    public static class GameObjectExtensions
    {
        public static GameObject CreateChild(this GameObject go, string childName)
        {
            // A new GameObject starts in the active scene at the origin with no parent, and then
            // it is passed to AddChild.
            GameObject child = new GameObject(childName);
            go.transform.AddChild(child);

            return child;
        }

        public static GameObject CreateChild(this GameObject go, string childName, Vector3 position)
        {
            GameObject child = new GameObject(childName);
            go.transform.AddChild(child);
            // The position is applied only after parenting, so SetPosition acts on the already
            // attached child.
            child.transform.SetPosition(position);

            return child;
        }

        public static void AddChild(this GameObject go, GameObject child)
        {
            go.transform.AddChild(child);
        }

        public static void AddChild(this GameObject go, GameObject child, Vector3 position)
        {
            // The child's position is set after it is attached, in the same order as CreateChild.
            go.transform.AddChild(child);
            child.transform.SetPosition(position);
        }

        public static void AddChildren(this GameObject go, GameObject[] children)
        {
            go.transform.AddChildren(children);
        }

        /// <summary>
        /// Components can be passed directly; this overload forwards the array as it is, just like
        /// the GameObject overload.
        /// </summary>
        public static void AddChildren(this GameObject go, Component[] children)
        {
            go.transform.AddChildren(children);
        }
        
        /// <summary>
        /// Sets the active state of this game object.
        /// This methods enables compatibility between SetActive method and UnityEvent handling.
        /// </summary>
        /// <param name="gameObject">Already assigned this object.</param>
        /// <param name="state">New state of the object.</param>
        public static void SetObjectActive(this GameObject gameObject, bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
