/*
 * Holds a serializable list of name and particle-system pairs and looks effects up by list
 * position or by name, returning the particle system stored in the pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Framework.Data.Collections
{
	[Serializable]
	public class EffectsCollection
	{
        #region Serialize fields
        [SerializeField]
		private List<EffectProperty> effects = new List<EffectProperty>(1);
        #endregion Serialize fields

        #region Public properties
        public List<EffectProperty> Effects
        {
            get
            {
                // Recreates the list if serialization left it null, so callers always get a list.
                if (effects == null)
                {
                    effects = new List<EffectProperty>(1);
                }

                return effects;
            }
        }
        #endregion Public properties

        #region Public functions
        public ParticleSystem GetEffect(int index)
        {
            // An out-of-range index throws from the list; only a null entry yields null.
            if (Effects[index] != null)
            {
                return Effects[index].Second;
            }

            return null;
        }

        public ParticleSystem GetEffect(string name)
        {
            foreach (EffectProperty element in Effects)
            {
                // Returns the first pair whose name matches, or null when none does.
                if (element.First.Equals(name))
                {
                    return element.Second;
                }
            }

            return null;
        }
		#endregion Public functions
	}
}
