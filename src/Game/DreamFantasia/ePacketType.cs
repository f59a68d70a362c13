using Zensator.Game;

namespace Net.Game.DreamFantasia
{
    /// <summary>
    /// The field server's message ids (DffsNetMessageDispatcher), by the wire codes the engine's
    /// client sends and handles (JNetworkProtocol).
    /// </summary>
    public enum ePacketType
    {
        FieldEnter = JNetworkProtocol.Noti_EnterFieldAvatar,
        FieldLeave = JNetworkProtocol.Noti_FieldRemovePawn,
        FieldChat = JNetworkProtocol.Noti_FieldTalk,
        AvatarMovement = JNetworkProtocol.Noti_Movement,
        AvatarStateChange = JNetworkProtocol.Noti_PlayerAction,
        AvatarApplyAttackDamage = JNetworkProtocol.Noti_AvatarDamage,
        DropItemCreate = JNetworkProtocol.Noti_FieldItem,
    }
}
