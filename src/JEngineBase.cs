using Zensator.Network;

namespace Zensator
{
    /// <summary>
    /// Process-wide engine flags. The roots set them during Awake (JServerRoot sets IsNetServer,
    /// JEngineRoot sets IsSingleMode and IsVirtualContentServer), and the rest of the engine reads
    /// them to decide which side of the network it is running on.
    /// </summary>
    public class JEngineBase
    {
        /// <summary>
        /// True in a field or game server process.
        /// </summary>
        public static bool IsNetServer { get; set; }

        /// <summary>
        /// Every process that is not a server is a client, including a single-mode client that
        /// never connects anywhere.
        /// </summary>
        public static bool IsNetClient { get { return !IsNetServer; } }

        /// <summary>
        /// True for the Single architecture and when the field server is simulated in-process;
        /// RPC requests are then not sent.
        /// </summary>
        public static bool IsSingleMode { get; set; }

        /// <summary>
        /// True when web requests are answered by an in-process content server.
        /// </summary>
        public static bool IsVirtualContentServer { get; set; }

        /// <summary>
        /// Playing against a server (not single mode), so state changes have to be sent.
        /// </summary>
        public static bool IsNetworkMode { get { return !IsSingleMode; } }

        /// <summary>
        /// How pawns are kept in step over the network (JEngineRoot copies its setting here).
        /// </summary>
        public static eNetSyncMode NetSyncMode { get; set; }

        /// <summary>
        /// Snapshot mode: the server simulates and sends world snapshots, clients send input.
        /// </summary>
        public static bool IsNetSyncSnapshot { get { return NetSyncMode == eNetSyncMode.Snapshot; } }

        /// <summary>
        /// Event mode: the side with authority over a pawn simulates it and sends its events.
        /// </summary>
        public static bool IsNetSyncEvent { get { return NetSyncMode == eNetSyncMode.EventSync; } }

        public static bool IsNetServerSyncEvent { get { return IsNetServer && IsNetSyncEvent; } }

        /// <summary>
        /// The client side of a synced game: the side that shows animations and their frame
        /// events.
        /// </summary>
        public static bool IsNetClientSync { get { return IsNetClient; } }

        public static string ContentServerUrl { get { return JWebBase.BaseUrl; } }

        /// <summary>
        /// Folder of data written at run time, such as binary (.jbn) exports of avatars.
        /// </summary>
        public static string TempDataPath { get; set; } = "Assets/JOne/Data";

        /// <summary>
        /// Scale from distances in data tables to scene units.
        /// </summary>
        public static float _game_distance_ratio = 1.0f;

        /// <summary>
        /// A release build guards the server update with a catch-all; a development build lets
        /// exceptions through so they stop at the source.
        /// </summary>
        public static bool GameRelease { get; set; }
    }
}
