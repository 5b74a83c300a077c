/*
 * A property attribute with an optional enumName string, which is set only by the one-argument
 * constructor and is null otherwise.
 */
using UnityEngine;

namespace PrilaVo.Framework.Common.Attributes
{
    public class EnumFlagAttribute : PropertyAttribute
    {
        public string enumName;

        public EnumFlagAttribute() { }

        public EnumFlagAttribute(string name)
        {
            enumName = name;
        }
    }
}
