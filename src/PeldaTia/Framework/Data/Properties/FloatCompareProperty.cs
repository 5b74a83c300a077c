/*
 * Holds a comparison state with two float operands; only the three-argument constructor exists.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class FloatCompareProperty : TupleTrioBlueprint<CompareStates, float, float>
    {
        public FloatCompareProperty(CompareStates state, float a, float b) : base(state, a, b) { }
    }
}
