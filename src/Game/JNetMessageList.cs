namespace Zensator.Game
{
    /// <summary>
    /// Names of the simple (string id) messages between a client and the field server, used as
    /// nameof(JNetMessageList.X) so both sides spell them the same: C2FS_* client to field server,
    /// FS2C_* the server's reply, FS2Noti_* the server's notices to everyone in the field.
    /// </summary>
    public static class JNetMessageList
    {
        public const string C2FS_LoginField = nameof(C2FS_LoginField);
        public const string FS2C_LoginField = nameof(FS2C_LoginField);
        public const string C2FS_EnterFieldAvatar = nameof(C2FS_EnterFieldAvatar);
        public const string FS2C_EnterFieldAvatar = nameof(FS2C_EnterFieldAvatar);
        public const string C2FS_ReqAroundPawns = nameof(C2FS_ReqAroundPawns);
        public const string FS2C_AroundPawns = nameof(FS2C_AroundPawns);
        public const string C2FS_LoadFieldCompleted = nameof(C2FS_LoadFieldCompleted);
        public const string FS2C_LoadFieldCompleted = nameof(FS2C_LoadFieldCompleted);
        public const string C2FS_StartBattle = nameof(C2FS_StartBattle);
        public const string FS2Noti_Field_StartBattle = nameof(FS2Noti_Field_StartBattle);
        public const string C2FS_ForceEndBattle = nameof(C2FS_ForceEndBattle);
        public const string FS2Noti_Field_EndBattle = nameof(FS2Noti_Field_EndBattle);
    }
}
