using System.Collections.Generic;
using PlayFab.ClientModels;

/// <summary>
/// What the cloud saver sends and where it hands what it loads.
/// </summary>
public interface ICloudSaverAdapter
{
	Dictionary<string, string> GetDataToSave();

	Dictionary<string, int> GetStatisticsToSave();

	void OnDataLoaded(Dictionary<string, UserDataRecord> data);

	void OnAppDataLoaded(Dictionary<string, string> data);

	void OnStatisticsLoaded(Dictionary<string, int> updatedStatistics);
}
