namespace Zensator.Game
{
    /// <summary>
    /// Action chart attribute bits (JActionChart.IsActionAttr): the eAvatarStatusFlag bits the chart
    /// XML sets (FootIKAble, LookIKAble, SingleHit), plus ApplyLight.
    /// </summary>
    public static class eActionChartAttrType
    {
        public const int FootIK = (int)eAvatarStatusFlag.FOOTIKABLE;
        public const int LookIK = (int)eAvatarStatusFlag.LOOKIKABLE;
        public const int AttackOnce = (int)eAvatarStatusFlag.SingleHit;
        public const int ApplyLight = 0x00400000;
    }
}
