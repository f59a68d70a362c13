namespace Zensator.Game.MetaCampus
{
    /// <summary>
    /// Ids of the numbered field-server messages McfsNetMessageDispatcher handles; they are the
    /// numbers the engine client sends and handles (JGameNetClient, JGameNetClientMessageDispatcher).
    /// </summary>
    public enum eNetMessageProtocol
    {
        /// <summary>avatar detail, field name, is-main-avatar</summary>
        FieldEnterField = 1001,
        /// <summary>pawn id</summary>
        FieldLeaveField = 1002,
        /// <summary>JNetData_Talk, sent back to the speaker and those around</summary>
        CT2S_ChatUser = 1003,
        /// <summary>avatar id, position, rotation y, action code</summary>
        AvatarTransform = 1004,
        /// <summary>avatar id, position, rotation y, next action code, blend time, input state</summary>
        AvatarCommandMove = 1005,
        /// <summary>JNetData_Damage</summary>
        FieldApplyAttackDamage = 1006,
        /// <summary>JNetData_FieldItem</summary>
        FieldItemDrop = 1007,
    }
}
