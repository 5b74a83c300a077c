/*
 * Flat addition to the stat; for example, 10 with 5 gives 15. The arithmetic matches
 * StatModifierTotalAdd, and only Order differs (2 against 4).
 */
namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatModifierBaseAdd : StatModifier
    {
        #region Constructors
        
        public StatModifierBaseAdd(StatTypes statType, float value):base(statType,value){}

        public StatModifierBaseAdd(StatTypes statType, bool stacks, float value) : base(statType, stacks, value)
        {
        }

        #endregion

        #region Properties

        public override int Order
        {
            get => 2;
        }

        #endregion

        #region Functions

        public override float ApplyModifier(float statValue, float modValue)
        {
            return (statValue + modValue);
        }

        #endregion
    }
}
