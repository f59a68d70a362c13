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
        /// A release build guards the server update with a catch-all; a development build lets
        /// exceptions through so they stop at the source.
        /// </summary>
        public static bool GameRelease { get; set; }
    }
}
