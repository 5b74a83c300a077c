/*
 * Settings for one arena mode: a stage, the ArenaMode, a time value and a currency modifier, all
 * serialized and freely settable. The parameterless constructor leaves every field at zero,
 * including a currency modifier of 0. The other constructor sets only the mode.
 */
using System;

namespace PeldaTia.Framework.Data.Properties.WorldMap
{
    [Serializable]
    public class ModesComponent
    {
        [UnityEngine.SerializeField]
        private int stage;

        [UnityEngine.SerializeField]
        private ArenaMode mode;

        [UnityEngine.SerializeField]
        private int time;

        [UnityEngine.SerializeField]
        private float currencyModifier;

        public ModesComponent()
        {
        }

        public ModesComponent(ArenaMode mode)
        {
            this.mode = mode;
        }
        public int Stage
        {
            get { return stage; }
            set { stage = value; }
        }

        public ArenaMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public int Time
        {
            get { return time; }
            set { time = value; }
        }

        public float CurrencyModifier
        {
            get { return currencyModifier; }
            set { currencyModifier = value; }
        }
    }
}
