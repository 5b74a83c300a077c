/*
 * Describes a buff: a modifier, a percentage flag, a target stat and an ArenaStatTargets target.
 * All fields are private with getters only, and nothing here changes them after construction. The
 * values therefore stay at the defaults of 0, not a percentage, Health and All.
 */
namespace PeldaTia.Framework.Data.Properties.WorldMap
{
    public class BuffsComponent
    {
        private float modifier;

        private bool percentage;

        private StatTypes targetStat;

        private ArenaStatTargets target;

        public BuffsComponent()
        {
            modifier = 0.0f;
            percentage = false;
            targetStat = StatTypes.Health;
            target = ArenaStatTargets.All;
        }

        public float Modifier
        {
            get { return modifier; }
        }

        public bool Percentage
        {
            get { return percentage; }
        }

        public StatTypes TargetStat
        {
            get { return targetStat; }
        }

        public ArenaStatTargets Target
        {
            get { return target; }
        }
    }
}
