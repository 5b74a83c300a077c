/*
 * A mob entry with an id, a level range and a chance, all read-only from outside. The constructor
 * sets id 0, levels 0 to 100 and chance 1.
 */
namespace PeldaTia.Framework.Data.Properties.WorldMap
{
    public class MobElementComponent
    {
        private int mobId;

        private LevelRangeProperty levels;

        private double chance;

        public MobElementComponent()
        {
            mobId = 0;
            levels = new LevelRangeProperty(0, 100);
            chance = 1.0f;
        }

        public int MobId
        {
            get { return mobId; }
        }

        public LevelRangeProperty Levels
        {
            get { return levels; }
        }

        public double Chance
        {
            get { return chance; }
        }
    }
}
