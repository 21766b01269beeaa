using ExitGames.Client.Photon;


/// <summary>
/// Byte keys 0 to 2 of the encryption parameter table.
/// </summary>
public static class EncryptionDataParameters
{
	/// <summary>Key for encryption mode.</summary>
	public const byte Mode = 0;
	/// <summary>Key for secret1 / IV.</summary>
	public const byte Secret1 = 1;
	/// <summary>Key for base secret or the encrypted secret1.</summary>
	public const byte Secret2 = 2;
}


/// <summary>The photon encryption mode.</summary>
public enum EncryptionMode
{
    PayloadEncryption,
    /// <summary>
    /// PayloadEncryption is 0; this one is pinned at 10.
    /// </summary>
    DatagramEncryption = 10
}
