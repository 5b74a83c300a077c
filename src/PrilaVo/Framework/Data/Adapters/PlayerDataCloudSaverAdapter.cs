/*
 * Connects the cloud saver to local player data. On save, the PvP extension saves first and then
 * the data dictionary is collected from the player data manager. On load, the records go to the
 * manager before the PvP extension loads. App data is checked for a stored version, and the
 * outcome is kept in a static field for other code to read.
 */
using PrilaVo.Framework.Systems;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrilaVo.Framework.Data.Adapters
{
    public class PlayerDataCloudSaverAdapter : ICloudSaverAdapter
    {
        /// <summary>
        /// Static and shared across instances; only OnAppDataLoaded writes it.
        /// </summary>
        public static VersionCheckResult VersionCheckResult;

        public Dictionary<string, string> GetDataToSave()
        {
            PlayerDataPvPExtension.Save();
            return PlayerDataManager.GetDataToSave();
        }

        public Dictionary<string, int> GetStatisticsToSave()
        {
            // Empty: this adapter sends no statistics.
            return new Dictionary<string, int>();
        }

        public void OnDataLoaded(Dictionary<string, UserDataRecord> data)
        {
            PlayerDataManager.LoadPlayerData(data);
            PlayerDataPvPExtension.Load();
        }

        public void OnAppDataLoaded(Dictionary<string, string> data)
        {
            // A null dictionary, a missing AppVersion key or a non-numeric stored version each
            // leave the result as Failed.
            if (data == null)
            {
                VersionCheckResult = VersionCheckResult.Failed;
                return;
            }

            if (data.ContainsKey("AppVersion"))
            {
                string storedVersion = data["AppVersion"].ToString();

                // Every dot-separated part must parse as an integer, so "1.2.a" or "1..2" fail
                // here before any comparison.
                if (!string.IsNullOrEmpty(storedVersion) && storedVersion.Split('.').All(x => int.TryParse(x, out _)))
                {
                    // The stored version is compared with the running app's version: stored older
                    // or equal gives Complete, and stored newer gives NewVersion.
                    switch (GetVersionCompareResult(storedVersion, Application.version))
                    {
                        case VersionEqualResult.Less:
                            VersionCheckResult = VersionCheckResult.Complete;
                            break;
                        case VersionEqualResult.Equal:
                            VersionCheckResult = VersionCheckResult.Complete;
                            break;
                        case VersionEqualResult.More:
                            VersionCheckResult = VersionCheckResult.NewVersion;
                            break;
                        default:
                            VersionCheckResult = VersionCheckResult.Failed;
                            break;
                    }
                }
                else
                {
                    VersionCheckResult = VersionCheckResult.Failed;
                    return;
                }
            }
            else
            {
                VersionCheckResult = VersionCheckResult.Failed;
                return;
            }
        }

        public void OnStatisticsLoaded(Dictionary<string, int> updatedStatistics)
        {
        }

        public VersionEqualResult GetVersionCompareResult(string first, string second)
        {
            // Both strings must be dot-separated integers, since int.Parse throws otherwise.
            List<int> first_arr = first.Split('.').Select(int.Parse).ToList();
            List<int> second_arr = second.Split('.').Select(int.Parse).ToList();
            while (second_arr.Count < first_arr.Count) second_arr.Add(0);

            // Loops over the first string's parts; missing parts of the second count as 0, and
            // extra parts in the second are ignored, so "1.2" equals "1.2.5".
            for (int i = 0; i < first_arr.Count; i++)
            {
                // Example: stored "1.3" against app "1.2.7" differs at the second part, where 3 is
                // greater than 2, so More is returned.
                if (first_arr[i] > second_arr[i])
                {
                    return VersionEqualResult.More;
                }
                else if (first_arr[i] < second_arr[i])
                {
                    return VersionEqualResult.Less;
                }
            }

            return VersionEqualResult.Equal;
        }
    }
}
