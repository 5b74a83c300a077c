/*
 * Stores level, experience and required experience in the three-value tuple base; the empty
 * constructor leaves all three as the base class initializes them.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class LevelingProperty : TupleTrioBlueprint<int, int, int>
    {
        public LevelingProperty()
        {

        }

        public LevelingProperty(int level, int experience, int requiredExperience) : base(level, experience,
            requiredExperience)
        {
        }
    }
}
