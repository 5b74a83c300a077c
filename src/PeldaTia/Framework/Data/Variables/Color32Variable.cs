/*
 * Color32 variable asset for the Create menu; it adds no members to its base.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / Color32 variable", fileName = "New Color32", order = 10)]
    public class Color32Variable : VariableBlueprint<Color32>
    {
    }
}
