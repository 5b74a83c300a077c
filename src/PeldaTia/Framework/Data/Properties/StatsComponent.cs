/*
 * Empty serializable type with no fields or behavior.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class StatsComponent
    {
        public StatsComponent()
        {
        }
    }
}
