using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    /// <summary>
    /// String asset, selectable from the Create menu.
    /// </summary>
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / String variable", fileName = "New string", order = 3)]
    public class StringVariable : VariableBlueprint<string>
    {
        /// <summary>
        /// Appends to the runtime value, which Value reads.
        /// </summary>
        public override string ApplyChanges(string value)
        {
            return RuntimeValue += value;
        }
    }
}
