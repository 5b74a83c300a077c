/*
 * Flat addition, 10 with 5 giving 15, identical in arithmetic to StatModifierBaseAdd. Order 4 is
 * the highest of the four modifier kinds.
 */
namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatModifierTotalAdd : StatModifier
    {
        #region Constructors
        
        public StatModifierTotalAdd(StatTypes statType, float value):base(statType,value){}
        
        public StatModifierTotalAdd(StatTypes statType, bool stacks, float value) : base(statType, stacks, value)
        {
        }
        #endregion

        #region Properties

        public override int Order
        {
            get => 4;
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
