using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    /// <summary>
    /// Int asset whose runtime changes go to RuntimeValue.
    /// </summary>
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / Int variable", fileName = "New int", order = 2)]
    public class IntVariable : VariableBlueprint<int>
    {
        /// <summary>
        /// Changes the runtime value, which Value reads.
        /// </summary>
        public override int ApplyChanges(int value)
        {
            return RuntimeValue += value;
        }

        /// <summary>
        /// Adds the other asset's runtime value.
        /// </summary>
        public override int ApplyChanges(VariableBlueprint<int> value)
        {
            return RuntimeValue += value.RuntimeValue;
        }
    }
}
