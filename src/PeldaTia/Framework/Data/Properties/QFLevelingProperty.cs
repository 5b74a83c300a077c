/*
 * Plain public leveling parameters: a level range from 0 to 100, and values A, B, C and P
 * defaulting to 1, 100, 100 and 2.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QFLevelingProperty
    {
        public int MinLevel;
        public int MaxLevel;
        public float A;
        public float B;
        public float C;
        public int P;

        public QFLevelingProperty()
        {
            MinLevel = 0;
            MaxLevel = 100;
            A = 1;
            B = 100;
            C = 100;
            P = 2;
        }
    }
}
