/*
 * Drains the owner's rage at a constant rate and breaks the ability when rage reaches zero.
 */
using PrilaVo.Framework.Systems.Abilities;
using UnityEngine;

namespace Adapter_RPG_to_TPC
{
    public class LotOfCritsAbilityHandler : AbilityHandlerBase
    {
        private float ragePerSecond = 5f;
        public LotOfCritsAbilityHandler(AbilityHandlersController controller, Ability abil) : base(controller, abil)
        {
            // The rate spends the rage held at start over the ability's CoolDown: 50 rage with a
            // CoolDown of 10 drains 5 per second.
            ragePerSecond = abilityController.HumanAdapter.HumanRPGObject.CurrentRage / abil.Profile.Ability.CoolDown;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            abilityController.HumanAdapter.HumanRPGObject.CurrentRage -= ragePerSecond * deltaTime;

            if (abilityController.HumanAdapter.HumanRPGObject.CurrentRage <= 0f)
            {
                Break();
            }
        }

        public override void Break()
        {
            base.Break();
        }
    }
}
