/*
 * Fractional percentage, 200 with 0.1 giving 220, the same arithmetic as StatModifierBasePercent.
 * Order 3 places it between the base modifiers and the total add.
 */
namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatModifierTotalPercent : StatModifier
    {
        #region Constructors

        public StatModifierTotalPercent(StatTypes statType, float value) : base(statType, value)
        {
        }

        public StatModifierTotalPercent(StatTypes statType, bool stacks, float value) : base(statType, stacks, value)
        {
        }
        #endregion

        #region Properties

        public override int Order
        {
            get => 3;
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
