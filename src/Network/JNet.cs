namespace Zensator.Network
{
    public static class JNet
    {
        /// <summary>
        /// Every type but None reaches more than the one peer (Around and AroundWithMe too).
        /// </summary>
        public static bool IsMulticast(eNetMulticastType multicastType)
        {
            return multicastType != eNetMulticastType.None;
        }
    }
}
