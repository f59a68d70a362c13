namespace Zensator
{
    /// <summary>
    /// Event keys raised through JEventHandler by the engine. Each value is its own member name,
    /// so code that raises an event by the literal name reaches the same listeners.
    /// </summary>
    public class JEvents
    {
        // Users (raised globally with the JUser)
        public static string OnNewUser =                "OnNewUser";
        public static string OnRemoveUser =             "OnRemoveUser";
        // Raised on a JNetTcpClient when its connection drops
        public static string OnClientDisconnected =     "OnClientDisconnected";

        // Scenes and pawns
        public static string OnScene_PawnEnter =        "OnScene_PawnEnter";
        public static string OnScene_PawnExit =         "OnScene_PawnExit";
        public static string OnPawnControllerAttached = "OnPawnControllerAttached";
        public static string OnAppModeInitialized =     "OnAppModeInitialized";

        // Assets and data
        public static string OnGameObjectAssetLoaded =  "OnGameObjectAssetLoaded";
        // Raised globally after the data tables are loaded again (cached rows must be looked up anew)
        public static string OnReloadDataInfo =         "OnReloadDataInfo";

        // Touch input
        public static string OnTouchDown =              "OnTouchDown";
        public static string OnTouchDrag =              "OnTouchDrag";
        public static string OnTouchUp =                "OnTouchUp";
        public static string OnTouchClick =             "OnTouchClick";
    }
}
