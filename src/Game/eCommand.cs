namespace Zensator.Game
{
    /// <summary>
    /// Field messages the field scene sends, by their wire codes (JNetworkProtocol).
    /// </summary>
    public enum eCommand
    {
        AvatarAdd = JNetworkProtocol.Noti_EnterFieldAvatar,
        AvatarRemove = JNetworkProtocol.Noti_FieldRemovePawn,
        FieldObjectAppear = JNetworkProtocol.Noti_FieldItem,
    }
}
