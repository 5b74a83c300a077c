/*
 * Serializable settings behind a leveling profile: a description, the allowed level range and the
 * experience-curve property. The constructor defaults the range to 0–100 and creates a new curve.
 */
using System;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data.Leveling
{
    [Serializable]
    public class LevelModel
    {
        [SerializeField]
        private string description;
        [SerializeField]
        private int minLevel;
        [SerializeField]
        private int maxLevel;
        [SerializeField]
        private QFLevelingProperty leveling;

        public LevelModel()
        {
            description = "New leveling profile.";
            // Because a curve object is created here, GetExpRequiredForLevel uses the curve
            // formula rather than its quadratic fallback for models built by this constructor.
            leveling = new QFLevelingProperty();
            
            minLevel = 0;
            maxLevel = 100;
        }

        public QFLevelingProperty Leveling => leveling;

        public int MinLevel
        {
            get => minLevel;
            set => minLevel = value;
        }

        public int MaxLevel
        {
            get => maxLevel;
            set => maxLevel = value;
        }
    }
}
