/*
 * Three-value tuple of an arena index, its ArenaStatus and a passed count; only the full
 * constructor is provided.
 */
using System;

namespace PeldaTia.Framework.Data.Properties.Player
{
    [Serializable]
    public class ArenaStatusProperty : TupleTrioBlueprint<int, ArenaStatus, int>
    {
        public ArenaStatusProperty(int arenaIndex, ArenaStatus status, int passedCount) : base(arenaIndex, status,
            passedCount)
        {
        }
    }
}
