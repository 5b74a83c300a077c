/*
 * Keeps a serialized list of entity profiles in a ScriptableObject wrapper and adds id-based
 * queries on top of it. Every add, remove or replace changes the list first and then calls the
 * abstract OnAddAsset or OnRemoveAsset hook so subclasses can react. The id helpers scan the whole
 * list, and a static loader fetches database assets from Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Common;

namespace PeldaTia.Framework.Data
{
	public abstract class DatabaseBlueprint<T> : SOWrapper where T : IEntityProfile
    {
        #region Serialize fields
        [SerializeField]
        private List<T> database = new List<T>();
		#endregion Serialize fields

        #region Properties
        public List<T> Database
        {
            get
            {
                if (database == null)
                {
                    database = new List<T>();
                }

                return database;
            }
        }

        public int Count
        {
            get
            {
                return database.Count;
            }
        }
		#endregion Properties

		#region Protected functions
        protected abstract void OnAddAsset(T asset);

        protected abstract void OnRemoveAsset(T asset);
		#endregion Protected functions

		#region Public functions
		public void Add(T asset)
        {
            database.Add(asset);
            OnAddAsset(asset);
        }

        public void Remove(T asset)
        {
            database.Remove(asset);
            OnRemoveAsset(asset);
        }

        public void RemoveAt(int index)
        {
            // The asset is fetched before the list changes, so the removal hook gets the removed
            // asset.
            var asset = GetAtIndex(index);
            database.RemoveAt(index);
            OnRemoveAsset(asset);
        }

        public void Replace(int index, T asset)
        {
            var old = database[index];
            database[index] = asset;
            // The new asset's add hook runs before the old asset's remove hook.
            OnAddAsset(asset);
            OnRemoveAsset(old);
        }

        public T GetAtIndex(int index)
        {
            // Negative or out-of-range indices return default, which is null for reference types,
            // instead of throwing.
            if (Count > 0 && index >= 0 && index < Count)
            {
                return database[index];
            }

            return default(T);
        }

        public int GetIndex(string name)
        {
            // Returns -1 when no asset has this name.
            return database.FindIndex(asset => asset.Name == name);
        }

        public T GetById(int id)
        {
            for (var i = 0; i < Count; i++)
            {
                var asset = GetAtIndex(i);
                if (asset.Id == id)
                {
                    return asset;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Finds the smallest positive id not in use, rescanning the list after each clash: ids {1,
        /// 2, 4} give 3, and an empty list gives 1.
        /// </summary>
        public int GetFirstAvailableId()
        {
            if (Count <= 0) { return 1; }

            var id = 1;
            var unique = false;

            while (!unique)
            {
                unique = true;
                for (var j = 0; j < Count; j++)
                {
                    if (GetAtIndex(j).Id == id)
                    {
                        unique = false;
                        id++;
                        break;
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Returns one past the highest id, so gaps are not reused: ids {1, 2, 4} give 5, and an
        /// empty list gives 1.
        /// </summary>
        public int GetNextId()
        {
            var result = 0;
            for (var i = 0; i < Count; i++)
            {
                var asset = GetAtIndex(i);
                if (asset.Id > result)
                {
                    result = asset.Id;
                }
            }

            return result + 1;
        }

        /// <summary>
        /// Compares every pair once; with fewer than two assets the loop is skipped and false is
        /// returned.
        /// </summary>
        public bool ContainsDublicateIds()
        {
            for (var i = 0; i < Count - 1; i++)
            {
                var current = GetAtIndex(i);
                var next = i + 1;

                while (next < Count)
                {
                    var asset = GetAtIndex(next);
                    if (current.Id == asset.Id)
                    {
                        return true;
                    }
                    next++;
                }
            }

            return false;
        }

        public static U GetOrCreateDb<U>(string path, string name) where U : ScriptableObject
        {
            // Resources.Load takes a path relative to a Resources folder without an extension, so
            // "Resources/Databases/Profiles/" and "EntityProfiles.asset" become
            // "Databases/Profiles/EntityProfiles".
            var db = Resources.Load<U>(path.Replace("Resources/", string.Empty) + name.Replace(".asset", string.Empty));

            // Nothing is created here; a missing asset is logged and null is returned.
            if (db == null)
            {
                Debug.Log("no db found");
                return null;
            }

            return db;
        }
        #endregion Public functions
    }
}
