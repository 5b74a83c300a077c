/*
 * Stores a chest profile id, a date-time kept as a string, and an opened flag.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class ChestStatusProperty : TupleTrioBlueprint<int, string, bool>
    {
        public ChestStatusProperty(int profileId, string dateTime, bool opened) : base(profileId, dateTime, opened)
        {
        }
    }
}
