using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    /// <summary>
    /// Vector3 asset whose runtime changes go to RuntimeValue.
    /// </summary>
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / Vector3 variable", fileName = "New Vector3", order = 4)]
    public class Vector3Variable : VariableBlueprint<Vector3>
    {
        /// <summary>
        /// Adds component-wise, so (1,0,0) plus (0,2,0) gives (1,2,0).
        /// </summary>
        public override Vector3 ApplyChanges(Vector3 value)
        {
            return RuntimeValue += value;
        }

        /// <summary>
        /// Adds the other asset's runtime value.
        /// </summary>
        public override Vector3 ApplyChanges(VariableBlueprint<Vector3> value)
        {
            return RuntimeValue += value.RuntimeValue;
        }
    }
}
