/*
 * Serializable mail record with sender and receiver details, state, dates and attached item rows;
 * each attachment row repeats its MailID and gives an ItemID and Count.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Mail
    {
        public long MailID;

        public long SenderUserID;
        public long ReceiverUserID;

        public int SenderAvatarKey;
        public int ReceiverAvatarKey;

        public string SenderName;
        public string ReceiverName;

        public string Title;
        public string Message;

        public eMailState State;

        public DateTime SendDate;
        public DateTime ReadDate;

        /// <summary>
        /// Starts empty rather than null, so a mail with no attachments still has an iterable list.
        /// </summary>
        public List<JNetData_MailItem> Items = new List<JNetData_MailItem>();
    }

    [Serializable]
    public class JNetData_MailItem
    {
        public long MailItemID;
        public long MailID;

        public long ItemID;
        public int Count;
    }
}
