/*
 * Refers either to a local Color32 or to a Color32Variable. Each constructor sets useLocal to
 * record which source is in effect, and the empty constructor leaves that choice to the base
 * class.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [System.Serializable]
    public class Color32Reference : ReferenceBlueprint<Color32, Color32Variable>
    {
        public Color32Reference()
        {
        }

        public Color32Reference(Color32 value)
        {
            useLocal = true;
            localVariable = value;
        }

        public Color32Reference(Color32Variable value)
        {
            useLocal = false;
            dataVariable = value;
        }
    }
}
