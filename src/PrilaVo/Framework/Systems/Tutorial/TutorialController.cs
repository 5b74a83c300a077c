/*
 * Static bookkeeping for tutorials. Completion state is kept both in an in-memory list and in the
 * player's comma-separated tutorial log, so either source marks a tutorial as done. The
 * in-progress flag is read from EntityTutorialActivator, and profiles are looked up by tutorial
 * type. OnStateChanged and blockedByGlobal are public static state that this class neither reads
 * nor raises.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Data.Profiles.Tutorial;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using System;

namespace PrilaVo.Framework.Systems.Tutorial
{
    public class TutorialController
    {
        public static bool blockedByGlobal = false;
        public static Action OnStateChanged;
        private static List<TutorialTypes> _completedTutorials = new List<TutorialTypes>();

        /// <summary>
        /// Completion is also kept in the player's tutorial log, so it survives a restart.
        /// </summary>
        public static bool IsTutorialCompleted(TutorialTypes type)
        {
            // Wrapping the log and the name in commas matches whole entries only; for a log
            // "X,YZ", type Z does not match even though the log contains "Z". With no player data
            // the log part is ",,", which never matches.
            return _completedTutorials.Contains(type) || ("," + PlayerDataManager.PlayerData?.TutorialLog + ",").Contains("," + type + ",");
        }


        public static void SetTutorialCompleted(TutorialTypes type)
        {
            if (!_completedTutorials.Contains(type))
            {
                _completedTutorials.Add(type);

            }
            // Appends the type only if the log lacks it, and an empty log gets the bare name so no
            // leading comma appears. Without player data, only the in-memory list changes.
            if (PlayerDataManager.PlayerData != null && !("," + PlayerDataManager.PlayerData.TutorialLog + ",").Contains("," + type + ","))
                PlayerDataManager.PlayerData.TutorialLog = string.IsNullOrEmpty(PlayerDataManager.PlayerData.TutorialLog) ? type.ToString() : PlayerDataManager.PlayerData.TutorialLog + "," + type;
        }

        public static bool TutorialInProgress()
        {
            return EntityTutorialActivator.InProgressMarker;
        }

        public static TutorialProfile GetTutorialProfile(TutorialTypes type)
        {
            // Linear scan that returns the first profile whose model has this type, or null when
            // none does.
            var profiles = EntityProfilesDb.GetProfiles<TutorialProfile>();
            foreach (var prof in profiles)
            {
                if (prof.Model.Type == type)
                {
                    return prof;
                }
            }

            return null;
        }
    }
}
