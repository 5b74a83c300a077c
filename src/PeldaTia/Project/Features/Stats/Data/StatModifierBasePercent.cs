/*
 * Percentage on the base with a fractional amount: 100 with 0.2 gives 120, and with -0.5 gives 50.
 * Order 1 is the lowest of the four modifier kinds.
 */
namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatModifierBasePercent : StatModifier
    {
        #region Constructors

        public StatModifierBasePercent(StatTypes statType, float value) : base(statType, value)
        {
        }

        public StatModifierBasePercent(StatTypes statType, bool stacks, float value) : base(statType, stacks, value)
        {
        }

        #endregion
        
        #region Properties

        public override int Order
        {
            get => 1;
        }

        #endregion

        #region Functions

        public override float ApplyModifier(float statValue, float modValue)
        {
            return (statValue + (statValue * modValue));
        }

        #endregion
    }
}
