/*
 * Float variable asset whose clamps and additions are written to RuntimeValue and returned.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / Float variable", fileName = "New float", order = 1)]
    public class FloatVariable : VariableBlueprint<float>
    {
        /// <summary>
        /// Clamps into 0..maxValue, so with maxValue 10 a value of 12 becomes 10.
        /// </summary>
        public float ClampRuntimeValue(float value, float maxValue)
        {
            return RuntimeValue = Mathf.Clamp(value, 0, maxValue);
        }

        public override float ApplyChanges(float value)
        {
            return RuntimeValue += value;
        }

        /// <summary>
        /// Adds the other asset's runtime value, so 2.5 plus another's 1.5 gives 4.
        /// </summary>
        public override float ApplyChanges(VariableBlueprint<float> value)
        {
            return RuntimeValue += value.RuntimeValue;
        }
    }
}
