/// <summary>
/// Connection states in order, from STATE_UNCONFIGURED 0 to STATE_CONNECTED 3.
/// </summary>
public enum GPConnectionState
{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}
