/*
 * Static formulas for combat and progression stats. Most add a linear term in one attribute to a
 * base value. The damage-percent functions score armor against damage categories and magic
 * elements, and the category version is random. GetArmorReducedDamage chains an optional random
 * block reduction with an armor ratio. The experience curve is a polynomial whose coefficients can
 * come from a level profile.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Common
{
    public static class GGMath
    {
        /// <summary>
        /// Adds a quarter of strength to the base: base 10 with strength 8 gives 12.
        /// </summary>
        public static float GetDamage(float baseValue, float strength, int level)
        {
            return baseValue + (float)strength * 0.25f;
        }


        public static float GetDamagePercent(DamageCategories damagType, ArmorCategories armorType)
        {
            float addition = 0;
            // Stays {0, 0} when the armor or damage category has no case, so the result is 0.
            float[] values = new float[2];

            switch (armorType)
            {
                case ArmorCategories.Light:
                    {
                        switch (damagType)
                        {
                            case DamageCategories.Pricking:
                                values = new float[2] { 0, 1 };
                                break;

                            case DamageCategories.Chopping:
                                values = new float[2] { 0, 1 };
                                break;

                            case DamageCategories.Crushing:
                                values = new float[2] { 0, 0 };
                                break;
                        }
                    }
                    break;

                case ArmorCategories.Medium:
                    {
                        switch (damagType)
                        {
                            case DamageCategories.Pricking:
                                values = new float[2] { 0, 1 };
                                break;

                            case DamageCategories.Chopping:
                                values = new float[2] { 0, 1 };
                                break;

                            case DamageCategories.Crushing:
                                values = new float[2] { 0, 0 };
                                break;
                        }
                    }
                    break;

                case ArmorCategories.Heavy:
                    {
                        switch (damagType)
                        {
                            case DamageCategories.Pricking:
                                values = new float[2] { 0, -1 };
                                break;

                            case DamageCategories.Chopping:
                                values = new float[2] { 0, -1 };
                                break;

                            case DamageCategories.Crushing:
                                values = new float[2] { 1, 1 };
                                break;
                        }
                    }
                    break;
            }

            // mult is drawn from 0.1 to 0.25 and scales whichever entry of the pair is picked.
            var mult = UnityEngine.Random.Range(0.1f, 0.25f);
            var index = 0;

            // Random.value times 12 reaches 6 only when the value is at least 0.5, so index 1 is
            // chosen about half the time.
            if (UnityEngine.Random.value * 12 >= 6)
            {
                index = 1;
            }

            // Example: heavy armor against pricking gives {0, -1}. With mult 0.2 the result is
            // -0.2 when index is 1, otherwise 0.
            addition += mult * values[index];

            return addition;
        }

        /// <summary>
        /// Gives 0.5 only along the cycle Fire over Air, Air over Chaos, Chaos over Electro,
        /// Electro over Water and Water over Fire. Every other pair, including two equal elements,
        /// gives 0.
        /// </summary>
        public static float GetDamagePercent(MagicElements damagType, MagicElements armorType)
        {
            float addition = 0;

            switch (damagType)
            {
                case MagicElements.Fire:
                    {
                        if (armorType == MagicElements.Air)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Air:
                    {
                        if (armorType == MagicElements.Chaos)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Chaos:
                    {
                        if (armorType == MagicElements.Electro)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Electro:
                    {
                        if (armorType == MagicElements.Water)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Water:
                    {
                        if (armorType == MagicElements.Fire)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;
            }

            return addition;
        }

        /// <summary>
        /// Although it switches on the armor element, it returns 0.5 for exactly the same damage
        /// and armor pairs as the magic GetDamagePercent, for example Water damage against Fire
        /// armor. All other pairs give 0.
        /// </summary>
        public static float GetDefencePercent(MagicElements damagType, MagicElements armorType)
        {
            float addition = 0;

            switch (armorType)
            {
                case MagicElements.Fire:
                    {
                        if (damagType == MagicElements.Water)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Air:
                    {
                        if (damagType == MagicElements.Fire)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Chaos:
                    {
                        if (damagType == MagicElements.Air)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Electro:
                    {
                        if (damagType == MagicElements.Chaos)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;

                case MagicElements.Water:
                    {
                        if (damagType == MagicElements.Electro)
                        {
                            addition = 0.5f;
                        }
                    }
                    break;
            }

            return addition;
        }

        /// <summary>
        /// Strength 50 on a base of 1.5 gives 2.0.
        /// </summary>
        public static float GetCriticalDamage(float baseValue, float strength)
        {
            return baseValue + (float)strength * 0.01f;
        }

        /// <summary>
        /// Each constitution point adds 15: base 100 with constitution 10 gives 250.
        /// </summary>
        public static float GetHealth(float baseValue, float constitution, int level)
        {
            return baseValue + (float)constitution * 15;
        }

        /// <summary>
        /// Dexterity 50 adds 0.1 to the base chance.
        /// </summary>
        public static float GetCriticalChance(float baseValue, float dexterity)
        {
            return baseValue + (float)dexterity * 0.002f;
        }

        /// <summary>
        /// Block and avoid chance share the same slope: dexterity 10 adds 0.2.
        /// </summary>
        public static float GetBlockChance(float baseValue, float dexterity)
        {
            return baseValue + (float)dexterity * 0.02f;
        }

        public static float GetAvoidChance(float baseValue, float dexterity)
        {
            return baseValue + (float)dexterity * 0.02f;
        }

        private static float GetArmorDamageReduction(float armor, float incomingDamage)
        {
            // The absorbed fraction grows with armor and shrinks with damage: armor 100 against
            // damage 10 gives 100 / 200 = 0.5.
            return armor / (armor + (incomingDamage * 10));
        }

        private static float GetBlockDamageReduction(float incomingDamage)
        {
            // Leaves 5 to 15 percent of the incoming damage; the result replaces the damage rather
            // than being subtracted from it.
            return incomingDamage * UnityEngine.Random.Range(0.05f, 0.15f);
        }

        public static float GetArmorReducedDamage(float armor, float incomingDamage, bool blocked = false)
        {
            if (blocked)
            {
                // Blocking runs first, so the armor ratio is computed from the already reduced
                // damage. Example: 100 blocked down to 10, with armor 100, gives a ratio of 0.5
                // and a final 5.
                incomingDamage = GetBlockDamageReduction(incomingDamage);
            }
            var damageReduction = GetArmorDamageReduction(armor, incomingDamage);

            return incomingDamage - (incomingDamage * damageReduction);
        }

        public static int GetRequiredExp(int level, float a, float b, float c, int p)
        {
            // The cast truncates toward zero: a 10, b 5, c 0 and p 2 at level 3 give 90 + 15 =
            // 105.
            return (int)(a * Mathf.Pow(level, p) + b * level + c);
        }

        /// <summary>
        /// Reads the four coefficients from the profile's leveling settings and passes them to the
        /// formula overload.
        /// </summary>
        public static int GetRequiredExp(PeldaTia.Project.Features.Stats.Data.Leveling.LevelProfileBase levelProfile, int level)
        {
            return GGMath.GetRequiredExp(level, levelProfile.Levels.Leveling.A, levelProfile.Levels.Leveling.B, levelProfile.Levels.Leveling.C, levelProfile.Levels.Leveling.P);
        }
    }
}
