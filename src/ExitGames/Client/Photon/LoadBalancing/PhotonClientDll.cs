/*
 * Declares enumerations and byte constants for joining, event receivers, matchmaking, property
 * scopes, server connections, authentication, encryption and lobby types; they hold only values
 * and no logic.
 */
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum JoinMode : byte
    {
        Default = 0,
        CreateIfNotExists = 1,
        JoinOrRejoin = 2,
        RejoinOnly = 3
    }

    public enum ReceiverGroup : byte
    {
        Others = 0,
        All = 1,
        MasterClient = 2
    }

    public enum JoinType
    {
        CreateRoom = 0,
        JoinRoom = 1,
        JoinRandomRoom = 2,
        JoinOrCreateRoom = 3
    }
    
    public enum MatchmakingMode : byte
    {
        FillRoom = 0,
        SerialMatching = 1,
        RandomMatching = 2
    }

    [System.Flags]
    public enum PropertyTypeFlag : byte
    {
        None = 0,
        Game = 1,
        Actor = 2,
        /// <summary>
        /// Because the enum is marked Flags, GameAndActor equals Game | Actor (1 | 2 = 3), so a
        /// bitwise test for either flag matches it.
        /// </summary>
        GameAndActor = 3
    }

    public enum ServerConnection
    {
        MasterServer = 0,
        GameServer = 1,
        NameServer = 2
    }

    public enum AuthModeOption
    {
        Auth = 0,
        AuthOnce = 1,
        AuthOnceWss = 2
    }

    public enum EncryptionMode
    {
        PayloadEncryption = 0,
        /// <summary>
        /// The values are 0 and 10, not consecutive, so casting other integers yields unnamed
        /// values.
        /// </summary>
        DatagramEncryption = 0xA
    }

    public enum LobbyType : byte
    {
        /// <summary>
        /// Byte-backed values are 0, 2 and 3; no member uses 1.
        /// </summary>
        Default = 0,
        SqlLobby = 0x2,
        AsyncRandomLobby = 0x3
    }
    
    /// <summary>
    /// Plain byte constants rather than an enum, so they can be used directly as byte keys.
    /// </summary>
    public static class EncryptionDataParameters
    {
        public const byte Mode = 0;
        public const byte Secret1 = 1;
        public const byte Secret2 = 2;
    }
}
