/*
 * Float field that holds either a local value or a FloatVariable asset, chosen by useLocal, and
 * routes clamps and additions to whichever one is in use.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [Serializable]
    public class FloatReference : ReferenceBlueprint<float, FloatVariable>
    {
        public FloatReference()
        {
        }

        public FloatReference(float value)
        {
            useLocal = true;
            localVariable = value;
        }

        public FloatReference(FloatVariable value)
        {
            useLocal = false;
            dataVariable = value;
        }

        /// <summary>
        /// Clamps into 0..maxValue and stores the result in the source in use; for example 120 with
        /// maxValue 100 stores and returns 100, and -5 gives 0.
        /// </summary>
        public float ClampRuntimeValue(float value, float maxValue)
        {
            if (useLocal)
                return localVariable = Mathf.Clamp(value, 0, maxValue);
            else
                return dataVariable.ClampRuntimeValue(value, maxValue);
        }

        /// <summary>
        /// In asset mode the sum lands on the asset's runtime value, so every holder of that asset
        /// sees it; dataVariable must be set or the call throws.
        /// </summary>
        public override float ApplyChanges(float value)
        {
            if (useLocal)
                return localVariable += value;
            else
                return dataVariable.ApplyChanges(value);
        }
    }
}
