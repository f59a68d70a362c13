namespace Zensator.Game
{
    /// <summary>
    /// Action chart attribute bits (JActionChart.IsActionAttr) for riding, air actions and charts that
    /// cannot be grabbed: AirAction and IgnoreCatch of the chart XML, plus Ride.
    /// </summary>
    public static class eActionAttributeMask
    {
        public const int Air = (int)eAvatarStatusFlag.AIR_ACTION;
        public const int NotGrabable = (int)eAvatarStatusFlag.IgnoreCatch;
        public const int Ride = 0x00800000;
    }
}
