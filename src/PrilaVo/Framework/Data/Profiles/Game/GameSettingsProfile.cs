/*
 * Profile holding the game-wide settings model, from which it reads per-attack-type multipliers in
 * the AttackSettings list. Both getters take the first entry whose Index matches the type and
 * return 1 when there is none, so a missing entry leaves values unscaled. Default returns the
 * first GameSettingsProfile in EntityProfilesDb, or logs an error and returns null when there are
 * none.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Data.Models.Game;
using PeldaTia;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.Game {
    [Serializable]
    public class GameSettingsProfile : EntityProfileBase
    {
        [SerializeField]
        private GameSettingsModel settings;
        public GameSettingsModel Settings {get {return settings; }}

        public override void InitProfile(int id) {
	        base.InitProfile(id);
	        settings = new GameSettingsModel();
        }
        /// <summary>
        /// Power comes from Second of the matched entry. For example, an entry with First 1.2 and
        /// Second 1.5 gives a power multiplier of 1.5 and a speed multiplier of 1.2.
        /// </summary>
        public float GetAttackPowerMultiplier(AttackType type)
        {
	        var multiplierProperty = settings.AttackSettings.FirstOrDefault(x => x.Index == type);

	        if (multiplierProperty == null)
	        {
				return 1f;
	        }

	        return multiplierProperty.Second;
        }

        public float GetAttackSpeedMultiplier(AttackType type)
        {
	        var multiplierProperty = settings.AttackSettings.FirstOrDefault(x => x.Index == type);

	        if (multiplierProperty == null)
	        {
				return 1f;
	        }

	        return multiplierProperty.First;
        }
        /// <summary>
        /// Callers must handle a null result. When several profiles exist, only the one at index 0
        /// is returned.
        /// </summary>
        public static GameSettingsProfile Default() {
            var profilesCollection = EntityProfilesDb.GetProfiles<GameSettingsProfile>();
            if (profilesCollection.Length > 0) {
                return profilesCollection[0];
            }
            Debug.LogError("GameSettings profile not found in database.");
            return null;
        }
    }
}
