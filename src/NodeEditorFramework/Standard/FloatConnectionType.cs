/*
 * Defines the connection type that carries float values between nodes. Its identifier is "Float",
 * it is drawn in cyan, and its value type is System.Single.
 */
using UnityEngine;

namespace NodeEditorFramework.Standard 
{
    public class FloatConnectionType : ValueConnectionType
    {
        public override string Identifier
        {
            get
            {
                return "Float";
            }
        }
        public override Color Color
        {
            get
            {
                return Color.cyan;
            }
        }
        public override System.Type Type
        {
            get
            {
                return typeof(float);
            }
        }
    }
}
