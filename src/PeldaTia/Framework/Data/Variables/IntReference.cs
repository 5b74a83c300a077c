using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [Serializable]
    public class IntReference : ReferenceBlueprint<int, IntVariable>
    {
        public IntReference()
        {
        }

        /// <summary>
        /// Local mode stores the int inline.
        /// </summary>
        public IntReference(int value)
        {
            useLocal = true;
            localVariable = value;
        }

        /// <summary>
        /// Asset mode keeps the asset in dataVariable.
        /// </summary>
        public IntReference(IntVariable value)
        {
            useLocal = false;
            dataVariable = value;
        }

        /// <summary>
        /// Adds in either mode; in asset mode it goes to the asset's runtime value.
        /// </summary>
        public override int ApplyChanges(int value)
        {
            if (useLocal)
                return localVariable += value;
            else
                return dataVariable.ApplyChanges(value);
        }
    }
}
