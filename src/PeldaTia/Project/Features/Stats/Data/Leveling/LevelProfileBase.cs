/*
 * Profile that owns a LevelModel and turns a level number into the experience needed to leave that
 * level. LevelBase reads both the bounds and this curve.
 */
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data.Leveling
{
    [System.Serializable]
    public class LevelProfileBase : EntityProfileBase
    {
        [SerializeField]
        private LevelModel levels = new LevelModel();
        
        public LevelModel Levels
        {
            get { return levels; }
        }

        public int GetExpRequiredForLevel(int level)
        {
            var leveling = Levels.Leveling;
            if (leveling != null)
            {
                // Evaluates A·level^P + B·level + C and truncates it to int. For example, with
                // A=100, P=2, B=0 and C=100, level 3 gives 1000.
                return (int) (leveling.A * Mathf.Pow(level, leveling.P) + leveling.B * level + leveling.C);
            }

            // Fallback curve of 100·level² + 100, so level 0 needs 100 and level 3 needs 1000.
            return (int) (Mathf.Pow(level, 2) * 100) + 100; 
        }
        
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            // Re-initialising discards any configured levels and restores the LevelModel defaults.
            levels = new LevelModel();
            Entity.Identifier.Second = EntityCategories.Rewards;
        }
    }
}
