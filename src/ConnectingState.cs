/// <summary>
/// State of the connection to PlayFab.
/// </summary>
public enum ConnectingState
{
	disconnected,
	connecting,
	connected
}
