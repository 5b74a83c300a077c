/*
 * A ScriptableObject that keeps a serialized tree of other SOWrapper objects. Adding a node stores
 * it as a child and points the node's parent back to this object. Removing a node drops it from
 * the child list and destroys it at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Common
{
    public class SOWrapper : ScriptableObject
    {
        [SerializeField][HideInInspector] private SOWrapper parentNode = null;
        [SerializeField][HideInInspector] private List<SOWrapper> childNodes = new List<SOWrapper>();

        public List<SOWrapper> ChildNodes => childNodes;
        public SOWrapper ParentNode => parentNode;

        private void OnEnable()
        {
            Validate();
        }

        public void OnDestroy()
        {
        }

        void Validate()
        {
        }

        public void AddObjectToAsset(SOWrapper obj)
        {
            childNodes.Add(obj);
            obj.parentNode = this;
        }

        public void RemoveObjectFromAsset(SOWrapper obj)
        {
            childNodes.Remove(obj);
            // The true argument lets DestroyImmediate destroy the object even when it is an asset,
            // so removal deletes the object and does not only unlink it.
            DestroyImmediate(obj, true);
        }

        public List<ScriptableObject> GetAllIncludedObjects(SOWrapper wrapper)
        {
            List<ScriptableObject> list = new List<ScriptableObject>();

            // Only the wrapper passed in is read, not this instance, and only its direct children
            // are collected, with no deeper descendants.
            for (int i = 0; i < wrapper.ChildNodes.Count; i++)
                list.Add(wrapper.ChildNodes[i]);

            return list;
        }
    }
}
