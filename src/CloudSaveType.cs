/// <summary>
/// Which login the cloud saver uses; DontCloudSave keeps the game off the server.
/// </summary>
public enum CloudSaveType
{
	DontCloudSave,
	AppleGameCenter,
	AndroidDeviceId,
	GooglePlayGames,
	iOSDeviceId,
	TestEditorId,
	Facebook
}
