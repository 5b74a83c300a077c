/*
 * Holds five tunable timing values for AI attacks as Unity-serialized private fields. Each value
 * is exposed through a plain get/set property with no validation or clamping. The constructor
 * supplies the defaults, and Unity overwrites them with any stored values when it deserializes the
 * object.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class AISettingsComponent
    {
        [UnityEngine.SerializeField]
        private float preAttackDelayMinValue;

        [UnityEngine.SerializeField]
        private float preAttackDelayMaxValue;

        [UnityEngine.SerializeField]
        private float postAttackDelayMinValue;

        [UnityEngine.SerializeField]
        private float postAttackDelayMaxValue;

        [UnityEngine.SerializeField]
        private float prepareAttackTime;

        /// <summary>
        /// The defaults give delay ranges of 1 to 3 for both the pre-attack and post-attack pairs,
        /// and 1 for the prepare time. Nothing in this class requires a min value to stay at or
        /// below its max.
        /// </summary>
        public AISettingsComponent()
        {
            preAttackDelayMinValue = 1f;
            preAttackDelayMaxValue = 3f;
            postAttackDelayMinValue = 1f;
            postAttackDelayMaxValue = 3f;
            prepareAttackTime = 1f;
        }

        public float PreAttackDelayMinValue
        {
            get { return preAttackDelayMinValue; }
            set { preAttackDelayMinValue = value; }
        }

        public float PreAttackDelayMaxValue
        {
            get { return preAttackDelayMaxValue; }
            set { preAttackDelayMaxValue = value; }
        }

        public float PostAttackDelayMinValue
        {
            get { return postAttackDelayMinValue; }
            set { postAttackDelayMinValue = value; }
        }

        public float PostAttackDelayMaxValue
        {
            get { return postAttackDelayMaxValue; }
            set { postAttackDelayMaxValue = value; }
        }

        public float PrepareAttackTime
        {
            get { return prepareAttackTime; }
            set { prepareAttackTime = value; }
        }
    }
}
