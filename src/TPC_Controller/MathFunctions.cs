/*
 * Static formulas for melee combat: attack power and rates, attack duration and delay with their
 * clamps, reach, block regeneration, damage left after a block, and fall time after a kick. Two
 * results depend on RemoteSettings flags that read as false when absent.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class MathFunctions
    {
        #region        Config

        /// <summary>
        /// Durations clamp to 0.1 to 5 seconds and delays to half of that, 0.05 to 2.5.
        /// </summary>
        private const float _minAttackDuration = 0.1f;

        private const float _maxAttackDuration = 5f;

        #endregion
        #region        Attack

        public static float AttackPowerMultiplier(float maxStrength)
        {
            // Example: strength 25 gives a multiplier of 2.5.
            return maxStrength/10;
        }

        public static float AttackSpeedMultiplier(float maxStrength)
        {
            return 1;
        }

        public static float AttackEndurenceRate(float weaponAttackPower)
        {
            // Example: weapon power 3 gives a rate of 1.5.
            return weaponAttackPower/2;
        }

        public static float AttackMultiplierGrow(float deltaTime)
        {
            return deltaTime*2;
        }

        public static float AttackMultiplierEndurenceRate(float deltaTime)
        {
            return deltaTime*5f;
        }

        public static float WeaponAttackPower(float length, float mass)
        {
            // Example: length 1.5 and mass 2 give power 3.
            return length*mass;
        }
        #endregion

        #region Attack : Duration/Delay

        public static float WeaponAttackDuration(float mass)
        {
            // Mass is ignored, so every weapon gets the 0.1 minimum and a delay of 0.05.
            return _minAttackDuration;
        }

        public static float WeaponAttackDelay(float mass)
        {
            return WeaponAttackDuration(mass)/2;
        }

        public static float MinAttackDuration
        {
            get { return _minAttackDuration; }
        }

        public static float MaxAttackDuration
        {
            get { return _maxAttackDuration; }
        }

        public static float WeaponAttackDurationClamper(float duration)
        {
            return Mathf.Clamp(duration, _minAttackDuration, _maxAttackDuration);
        }

        public static float WeaponAttackDelayClamper(float delay)
        {
            return Mathf.Clamp(delay, _minAttackDuration/2, _maxAttackDuration/2);
        }

        #endregion

        #region Attack : Distance

        public static float WeaponAttackDistance(float length)
        {
            // Reach is one unit beyond the weapon length; length 1.5 gives 2.5.
            return length + 1;
        }

        #endregion

        #region Block

        public static float WeaponBlockRegeneration(float deltaTime, float maxBlockPower)
        {
            // Example: deltaTime 0.02 with max block 10 regains 0.02 * 0.25 * 10 = 0.05.
            return deltaTime*.25f*maxBlockPower;
        }

        public static float WeaponRecalculateDamageValue(float damageValue, float blockValue)
        {
            // No clamp is applied, so a block larger than the damage gives a negative value.
            var localDamageValue = damageValue - blockValue;
            return localDamageValue;
        }

        public static float ArmorRecalculateDamageValue(float damageValue, float blockValue)
        {
            var localDamageValue = damageValue - blockValue;
            // With the flag on and a block above 1, the reduced damage is divided again. Damage 10
            // with block 2 gives (10 - 2) / 2 = 4 instead of 8.
            if (RemoteSettings.GetBool("UseAlterArmorBlock", false) && blockValue > 1)
            {
                localDamageValue /= blockValue;
                return localDamageValue;
            }
            return localDamageValue;
        }

        #endregion

        #region Damage

        public static float FallingTimeForKick()
        {
            // The flag shortens the fall after a kick from 3.5 to 1.5.
            if (RemoteSettings.GetBool("UseAlterFallingTime", false))
                return 1.5f;
            else
                return 3.5f;
        }

        #endregion
    }
}
