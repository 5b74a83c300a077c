/*
 * KeyCode variable asset for the Create menu; it adds no members to its base.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [CreateAssetMenu(menuName = "PeldaTia / Data / Variables / KeyCode variable", fileName = "New KeyCode", order = 3)]
    public class KeyCodeVariable : VariableBlueprint<KeyCode>
    {
    }
}
