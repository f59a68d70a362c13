namespace Zensator
{
    public enum eLoadingState
    {
        None,
        Loading,
        Complete,
        GameStart,
    }

    /// <summary>
    /// Max is a count sentinel (3), not a login provider. New providers go before it.
    /// </summary>
    public enum eLoginType
    {
        Default,
        Google,
        Facebook,
        Max,
    }

    public enum eMapDataState
    {
        Updated,
        UpToDate,
        NonExist,
    }

    /// <summary>
    /// Values differ from eMessageBoxType (OK is 0 here and 1 there), so never cast one enum to the
    /// other.
    /// </summary>
    public enum eMessageBoxButton
    {
        OK,
        YES,
        NO,
    }

    public enum eMessageBoxType
    {
        None,
        OK,
        YESNO,
    }

    public enum eMoviePluginType
    {
        Unity,
        AVPro,
        UMP,
    }

    /// <summary>
    /// Message codes of the engine's own messages. Game messages use their own numbers from 1000
    /// up; SimpleMessage carries a string name ahead of the payload.
    /// </summary>
    public enum eNetMessageCode
    {
        Rpc_Request = 1,
        Rpc_Response,
        SimpleMessage,
    }

    public enum eNetMulticastType
    {
        None,
        All,
        Around,
        AroundWithMe,
        Area = Around, // a client sends to the server, which spreads it around
        NoSender = Around, // everyone around but the sender
    }

    /// <summary>
    /// FieldServer aliases Server (2), so the two cannot be told apart at run time. Max (3) is not
    /// the last member: Others is 4, All is 8, ProjectMine is 16 and Unknown is 0x4FFFFFFF. Code
    /// that loops up to Max skips those four.
    /// </summary>
    public enum eNetPeerType
    {
        None,
        Client,
        Server,
        FieldServer = Server,
        Max,
        Others,
        All = 8,
        ProjectMine = 16,
        Unknown = 0x4FFFFFFF,
    }

    /// <summary>
    /// Ordinal order runs from no control up to Authority, so comparisons by value depend on this
    /// order.
    /// </summary>
    public enum eNetRole
    {
        None,
        SimulatedProxy,
        Virtual,
        AutonomousProxy,
        Authority,
        LocalAuthority = AutonomousProxy, // controlled on this machine
    }

    public enum eNetRoomState
    {
        LobbyRoom,
        InGame,
    }

    public enum eNetRoomType
    {
        InstanceScene,
        PersistentScene,
    }

    public enum eNetSendResult
    {
        Sent,
        FailedNotConnected,
        UnknownError,
    }

    /// <summary>
    /// Stop is the default, so a new server can start.
    /// </summary>
    public enum eNetServerState
    {
        Stop,
        Running,
    }

    public enum eNetSyncMode
    {
        Snapshot,
        EventSync,
        LockStep,
    }

    public enum eNetworkArchitectureType
    {
        Single,
        Multi_TcpOneServer,
        Multi_TcpTwoServer,
        Multi_WebContent_TcpFieldServer,
        DedicatedDefaultSpawn,
        Max,
    }

    public enum ePopupType
    {
        Normal,
        Layer,
    }

    public enum eProjectileMovementType
    {
        None,
        Linear,
        Ray,
        Parabola,
        TargetTracking,
        Rotating,
        Max,
    }

    public enum eReplicationResult
    {
        Succeed,
        Error_UnknownGuid,
        Error_UnknownMethod,
        Error_ActorDeserialize,
    }

    public enum eReplicationType
    {
        Function,
        Actor,
        Variable,
    }

    public enum eRpcResult
    {
        Succeed,
        NoAuthority,
        WrongArguments,
        SingleMode,
        UnknownError,
    }

    public enum eSceneSettingType
    {
        GameObject,
        Prefab,
        UnityScene,
        AddressableScene,
        Max,
    }

    public enum eSceneType
    {
        InstanceGame,
        InstanceField,
        TileField,
        Max,
    }

    public enum eServerOpenState
    {
        Disconnected,
        Active,
        Lock,
    }

    /// <summary>
    /// Login aliases Normal (0), so Field is 1 and World is 2. Max is a count sentinel.
    /// </summary>
    public enum eServerType
    {
        Normal,
        Login = Normal,
        Field,
        World,
        Max,
    }

    public enum eUserType
    {
        User,
        Admin,
        NORMAL = User,
    }

    public enum eWebRequestMethod
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge,
        Options,
        Max,
    }
}
