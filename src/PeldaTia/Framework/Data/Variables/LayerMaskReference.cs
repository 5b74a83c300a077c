/*
 * LayerMask field that either keeps a local mask or points at a LayerMaskVariable asset; the
 * constructor taking an asset sets useLocal to false.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [Serializable]
    public class LayerMaskReference : ReferenceBlueprint<LayerMask, LayerMaskVariable>
    {
        public LayerMaskReference()
        {
        }

        public LayerMaskReference(LayerMask value)
        {
            useLocal = true;
            localVariable = value;
        }

        public LayerMaskReference(LayerMaskVariable value)
        {
            useLocal = false;
            dataVariable = value;
        }
    }
}
