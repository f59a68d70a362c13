/*
 * Serializable chat message record: sender and receiver IDs, names, avatar IDs and keys, three
 * enums that classify it, and the message text.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Talk : JNetData
    {
        public long TalkID;

        public long SenderID;
        public long ReceiverID;

        public string SenderName;
        public string ReceiverName;

        public long SenderAvatarID;
        public long ReceiverAvatarID;

        public int SenderAvatarKey;
        public int ReceiverAvatarKey;

        public eTalkUserType UserType;
        public eTalkType TalkType;
        public eTalkMessageType MessageType;
        public string Message;
    }
}
