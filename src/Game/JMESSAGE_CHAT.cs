/*
 * Carries one chat line as a message: the constructor copies sender, text, chat type, character ID
 * and admin flag, and caches both string lengths as shorts.
 */
namespace Zensator.Game
{
    public class JMESSAGE_CHAT : JMESSAGE_DATA
    {
        public long m_dwCharID;

        public int m_dwChatType;

        public string m_szFrom;

        public string m_szChat;

        public short m_iLen;

        public short m_iFromLen;

        public bool m_bAdmin;

        public bool m_bManualColor;

        /// <summary>
        /// The default has all 32 bits set, which reads as -1 in this signed field; the constructor
        /// changes neither it nor m_bManualColor.
        /// </summary>
        public int m_dwManualColor = unchecked((int)uint.MaxValue);

        public JMESSAGE_CHAT(string pSzFrom, int dwChatType, string pSzChat, long dwCharID = 0L, bool bAdmin = false)
        {
            m_iFromLen = 0;
            if (pSzFrom != null)
            {
                m_szFrom = pSzFrom;
                m_iFromLen = (short)m_szFrom.Length;
            }

            m_szChat = pSzChat;
            // Reads Length directly, so a null chat text throws here, while a null sender just
            // leaves m_szFrom null and m_iFromLen 0.
            m_iLen = (short)m_szChat.Length;
            m_dwChatType = dwChatType;
            m_dwCharID = dwCharID;
            m_bAdmin = bAdmin;
        }
    }
}
