/// <summary>Options for authentication setup (see AuthenticationMode).</summary>
public enum AuthModeOption
{
	/// <summary>Connection requests authentication on each server.</summary>
	Auth,
	/// <summary>Master-server will deliver a token for secure connection</summary>
	AuthOnce,
	/// <summary>same as AuthOnce but using wss://secure websockets</summary>
	AuthOnceWss
}
