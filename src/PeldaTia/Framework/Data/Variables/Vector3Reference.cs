using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [Serializable]
    public class Vector3Reference : ReferenceBlueprint<Vector3, Vector3Variable>
    {
        public Vector3Reference()
        {
        }

        /// <summary>
        /// Local mode stores the vector inline.
        /// </summary>
        public Vector3Reference(Vector3 value)
        {
            useLocal = true;
            localVariable = value;
        }

        /// <summary>
        /// Asset mode reads the vector from the shared asset.
        /// </summary>
        public Vector3Reference(Vector3Variable value)
        {
            useLocal = false;
            dataVariable = value;
        }

        /// <summary>
        /// Adds in either mode; in asset mode the sum goes to the asset's runtime value.
        /// </summary>
        public override Vector3 ApplyChanges(Vector3 value)
        {
            if (useLocal)
                return localVariable += value;
            else
                return dataVariable.ApplyChanges(value);
        }
    }
}
