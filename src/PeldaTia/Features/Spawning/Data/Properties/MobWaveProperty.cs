using System;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Features.Spawning.Data.Properties
{
    /// <summary>
    /// Per-mob entry of a wave, stored as a trio of int, int and double.
    /// </summary>
    [Serializable]
    public class MobWaveProperty : TupleTrioBlueprint<int,int,double>
    {
        /// <summary>
        /// MobWaveProperty
        /// </summary>
        /// <param name="mobprofileId">First. Id of mob profile</param>
        /// <param name="playerLevel">Second. Min player level for mob variant</param>
        /// <param name="chance">Third. Probability of spawn this variant [0-1] </param>
        public MobWaveProperty(int mobprofileId,int playerLevel,double chance):base(mobprofileId,playerLevel,chance)
        {
        }
    }
}
