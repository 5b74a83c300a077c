using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    /// <summary>
    /// Int asset whose changes are written to initialValue.
    /// </summary>
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / Int variable", fileName = "New int", order = 2)]
    public class IntVariable : VariableBlueprint<int>
    {
        /// <summary>
        /// This changes initialValue itself, not a runtime copy.
        /// </summary>
        public override int ApplyChanges(int value)
        {
            return initialValue += value;
        }

        /// <summary>
        /// Adds the other asset's InitialValue, not its runtime value.
        /// </summary>
        public override int ApplyChanges(VariableBlueprint<int> value)
        {
            return initialValue += value.InitialValue;
        }
    }
}
