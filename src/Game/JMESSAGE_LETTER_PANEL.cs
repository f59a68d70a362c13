/*
 * Message that asks to show or hide a letter panel and carries an untyped message payload.
 */
namespace Zensator.Game
{
    public class JMESSAGE_LETTER_PANEL : JMESSAGE_DATA
    {
        public JMESSAGE_LETTER_PANEL(bool bShow, object pStrMessage)
        {
            m_bShow = bShow;
            m_pStrMessage = pStrMessage;
        }

        public bool m_bShow;

        public object m_pStrMessage;
    }
}
