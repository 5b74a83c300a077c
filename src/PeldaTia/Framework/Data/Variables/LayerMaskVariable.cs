/*
 * LayerMask variable asset for the Create menu; it adds no members to its base.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / LayerMask variable", fileName = "New string", order = 5)]
    public class LayerMaskVariable : VariableBlueprint<LayerMask>
    {
    }
}
