/*
 * Exposes the entity profile database asset as a lazily loaded static instance. Static helpers
 * find, count, create and remove profiles by id, by the string in each profile's info pair, or by
 * profile subtype. Creation takes the next id after the highest existing one and registers the
 * profile in the same database.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Framework.Data.Profiles
{
    public class EntityProfilesDb : SODatabaseBase<EntityProfileBase>
    {
        private const string dbPath = "Resources/Databases/Profiles/";
        private const string dbName = "EntityProfiles.asset";

        private static EntityProfilesDb instance = null;

        public static EntityProfilesDb Instance
        {
            get
            {
                try
                {
                    if (instance == null)
                    {
                        // Loads only on first access. If loading throws, the error is logged and
                        // null is returned, and the next access tries again.
                        instance = DatabaseBlueprint<EntityProfileBase>.GetOrCreateDb<EntityProfilesDb>(dbPath, dbName);
                    }
                }
                catch
                {
                    Debug.LogError("Failed to create or load database. Check database file structure.");
                }

                return instance;
            }
        }

        public static EntityProfileBase GetProfile(int id)
        {
            return Instance.GetById(id);
        }

        public static EntityProfileBase GetProfile(string id)
        {
            // First throws InvalidOperationException when no profile has this id string.
            return Instance.Database.First(x => x.Entity.Info.First == id);
        }

        public static int GetAssetsCount<T>() where T : EntityProfileBase
        {
            return GetProfiles<T>().Length;
        }

        /// <summary>
        /// Create a profile of type T and register it into the system.
        /// </summary>
        public static T CreateNewProfile<T>() where T : EntityProfileBase
        {
            var result = ScriptableObject.CreateInstance<T>();
            // The id is one past the current maximum, so it cannot collide with an existing
            // profile.
            result.InitProfile(Instance.GetNextId());

            Instance.Add(result);

            return result;
        }

        public static T[] GetProfiles<T>() where T : EntityProfileBase
        {
            return Instance.Database.Where(x => x is T).Cast<T>().ToArray();
        }

        public static void ClearProfiles<T>() where T : EntityProfileBase
        {
            // Works on an array snapshot, so removing profiles does not disturb the enumeration.
            var profiles = GetProfiles<T>();
            for (int i = 0; i < profiles.Length; i++)
            {
                Instance.Remove(profiles[i]);
            }
        }

        public static void ClearProfiles(int min, int max)
        {
            var monsters = new List<EntityProfileBase>();

            // min and max are both inclusive; ids with no profile are skipped by the Unity object
            // check below.
            for (int i = min; i <= max; i++)
            {
                var monster = GetProfile(i);

                if (monster)
                {
                    monsters.Add(monster);
                }
            }

            for (int i = 0; i < monsters.Count; i++)
            {
                Instance.Remove(monsters[i]);
            }
        }
    }
}
