using System;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// An object of the RPG world: its pose, mass, level, profile and the character carrying it.
    /// </summary>
    [Serializable]
    public class RPGGameObject
    {
        private Vector3 _position;
        private Quaternion _orientation;
        private float _mass;
        private int _level;
        [NonSerialized]
        private EntityProfileInGame _entityProfile;

        public RPGGameObject(Vector3 position, Quaternion orientation, float mass, int level, EntityProfileInGame profile)
        {
            _position = position;
            _orientation = orientation;
            _mass = mass;
            _level = level;
            _entityProfile = profile;
        }

        public Vector3 Position { get { return _position; } set { _position = value; } }
        public Quaternion Orientation { get { return _orientation; } set { _orientation = value; } }
        public float Mass { get { return _mass; } }
        public int Level { get { return _level; } }
        public EntityProfileInGame EntityProfile { get { return _entityProfile; } }

        /// <summary>
        /// The character carrying this object, or null while it lies loose.
        /// </summary>
        public HumanCharacter CarredBy { get; internal set; }

        /// <summary>
        /// A plain object has nothing to advance; characters override this.
        /// </summary>
        public virtual void Update(float deltaTime)
        {
        }
    }
}
