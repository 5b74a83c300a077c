/*
 * Tracks a level and the experience earned within that level against a LevelProfileBase, which
 * supplies the level bounds and the experience curve. Init, or the ProfileBase setter, must run
 * before any method that reads the profile. ModifyExp adds experience and then lets
 * CheckCurrentExp roll the surplus into level-ups, or roll a deficit back into lower levels, until
 * experience fits the current level. OnLevelChangedCallback fires once per level step, and
 * OnExperienceChangedCallback fires once per ModifyExp with the raw amount passed in.
 */
using System;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data.Leveling
{
    public class LevelBase
    {
        public event Action<int, int> OnLevelChangedCallback;
        public event Action<int> OnExperienceChangedCallback;
        
        /// <summary>
        /// Current level, kept inside the profile's MinLevel..MaxLevel range by SetLevelCurrent and
        /// ChangeLevelCurrent.
        /// </summary>
        public int LevelCurrentValue;
        /// <summary>
        /// Experience gathered inside the current level, not the total; GetAllXp rebuilds the
        /// total.
        /// </summary>
        public int ExperienceCurrent;
        /// <summary>
        /// Threshold to leave the current level, set from GetExpRequiredForLevel(LevelCurrentValue)
        /// each time the level changes here.
        /// </summary>
        public int ExperienceRequired;

        private LevelProfileBase profileBase;
        
        [HideInInspector]
        public LevelProfileBase ProfileBase
        {
            get => profileBase;
            set => profileBase = value;
        }
        
        public virtual void Init(LevelProfileBase levelProfileBase)
        {
            profileBase = levelProfileBase;
        }

        public void IncreaseCurrentLevel()
        {
            IncreaseCurrentLevelInternal();
        }
        
        private void IncreaseCurrentLevelInternal()
        {
            var prevLevel = LevelCurrentValue;
            SetLevelCurrent(this.LevelCurrentValue + 1);
            if(this.LevelCurrentValue > ProfileBase.Levels.MaxLevel)
            {
                SetLevelCurrent(ProfileBase.Levels.MaxLevel);
                SetExperienceCurrent(ProfileBase.GetExpRequiredForLevel(LevelCurrentValue));
            }
            // The new level's requirement becomes the threshold that CheckCurrentExpInternal
            // compares against on its next pass.
            SetExperienceRequired(ProfileBase.GetExpRequiredForLevel(LevelCurrentValue));
            // At max level, prevLevel and the new value can be equal, and the event still fires.
            OnLevelChangedCallback?.Invoke(prevLevel, LevelCurrentValue);
        }

        public void ModifyExp(int amount)
        {
            // At or above MaxLevel this pins experience to 0 instead of adding the amount.
            ChangeExperienceCurrent(amount);
            CheckCurrentExp();
            OnExperienceChangedCallback?.Invoke(amount);
        }

        public void CheckCurrentExp()
        {
            CheckCurrentExpInternal();
        }

        private void CheckCurrentExpInternal()
        {
            // Repeats until experience is at least 0 and below the threshold, so one large gain
            // can climb several levels. For example, with 250 experience and a threshold of 200,
            // it subtracts 200, moves up one level and re-checks 50 against the new threshold.
            while (true)
            {
                if (ExperienceCurrent >= ExperienceRequired)
                {
                    if (LevelCurrentValue >= profileBase.Levels.MaxLevel)
                    {
                        // At max level, leftover experience is discarded rather than carried.
                        SetExperienceCurrent(0);
                        break;
                    }
                    else
                    {
                        // The threshold is subtracted before the level rises, because
                        // IncreaseCurrentLevelInternal then replaces ExperienceRequired with the
                        // next level's value.
                        ChangeExperienceCurrent(-ExperienceRequired);
                        IncreaseCurrentLevelInternal();
                    }
                }
                else if (ExperienceCurrent < 0)
                {
                    // A deficit borrows the previous level's requirement, read before the level
                    // drops. For example, at level 3 with -30 experience, it adds req(2), steps to
                    // level 2 and sets the threshold to req(2). At MinLevel the clamp keeps the
                    // level in place while experience keeps rising.
                    ChangeExperienceCurrent(ProfileBase.GetExpRequiredForLevel(LevelCurrentValue - 1));
                    SetExperienceRequired(ProfileBase.GetExpRequiredForLevel(SetLevelCurrent(LevelCurrentValue - 1)));
                }
                else
                {
                    break;
                }
            }

         
        }
        
        /// <summary>
        /// Returns the new experience value. The max-level check runs before adding, so gains at
        /// the cap never accumulate.
        /// </summary>
        public int ChangeExperienceCurrent(int amount)
        {
            if (LevelCurrentValue >= profileBase.Levels.MaxLevel)
            {
                ExperienceCurrent = 0;
                return ExperienceCurrent;
            }
            return ExperienceCurrent += amount;
        }

        public int SetExperienceCurrent(int amount)
        {
            return ExperienceCurrent = amount;
        }

        public int SetExperienceRequired(int amount)
        {
            return this.ExperienceRequired = amount;
        }

        /// <summary>
        /// Relative change, clamped, so a large negative amount stops at MinLevel.
        /// </summary>
        public int ChangeLevelCurrent(int amount)
        {
            var newLevel = LevelCurrentValue + amount;
            return this.LevelCurrentValue = Mathf.Clamp(newLevel, ProfileBase.Levels.MinLevel, ProfileBase.Levels.MaxLevel);
        }

        /// <summary>
        /// Absolute set, clamped to the profile's range. It returns the clamped level so callers
        /// can use it inline, as CheckCurrentExpInternal does.
        /// </summary>
        public int SetLevelCurrent(int amount)
        {
            LevelCurrentValue = amount;
            return this.LevelCurrentValue = Mathf.Clamp(LevelCurrentValue, ProfileBase.Levels.MinLevel, ProfileBase.Levels.MaxLevel);
        }

        /// <summary>
        /// Leaving level i consumes req(i), so the total is the sum of req(0..level-1) plus current
        /// experience. For example, at level 2 with 50 experience it returns req(0) + req(1) + 50.
        /// </summary>
        public int GetAllXp()
        {
            var lastXp = ExperienceCurrent;
            for (int i = 0; i < LevelCurrentValue; i++)
            {
                lastXp += ProfileBase.GetExpRequiredForLevel(i);
            }
            
            return lastXp;
        }
    }
}
