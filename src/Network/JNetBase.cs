namespace Zensator.Network
{
    /// <summary>
    /// Network-wide settings, copied from JEngineRoot.NetSetting in Awake.
    /// </summary>
    public static class JNetBase
    {
        /// <summary>
        /// Simulated latency in seconds: every received message is held back by a random time
        /// between the two (see JNetDispatcher). MaxLag 0 turns it off.
        /// </summary>
        public static float SimulationMinLag;
        public static float SimulationMaxLag;
    }
}
