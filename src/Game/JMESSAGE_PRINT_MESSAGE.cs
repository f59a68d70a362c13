/*
 * Builds a printable text message; optional setters then mark it as a main-title line, as a
 * message box with button and box types, or as a manually colored line.
 */
using System;

namespace Zensator.Game
{
    public class JMESSAGE_PRINT_MESSAGE : JMESSAGE_DATA
    {
        public JMESSAGE_PRINT_MESSAGE(params string[] pString)
        {
            // Joins all arguments in order; m_szMessage starts null and C# concatenation treats
            // null as empty, so with no arguments it stays null.
            foreach (var s in pString)
            {
                m_szMessage += s;
            }

            // The box flag is kept as a short 0 or 1, and IsMessageBox treats any nonzero value as
            // true.
            m_bMessageBox = (short)Convert.ToInt32(false);
            m_bManualColor = false;
            m_dwManualColor = unchecked((int)uint.MaxValue);
        }

        public void SetMainTitleMessage()
        {
            m_bMainTitleMessage = true;
        }

        public void SetMessageBox(int iButtonType, int iMessageBoxType = -1000)
        {
            m_bMessageBox = (short)Convert.ToInt32(true);
            m_iButtonType = (short)iButtonType;
            m_iMessageBoxType = iMessageBoxType;
        }

        public void SetManualColor(int dwColor)
        {
            m_bManualColor = true;
            m_dwManualColor = dwColor;
        }

        public bool IsMessageBox()
        {
            return Convert.ToBoolean(m_bMessageBox);
        }

        public int m_dwMessageType;

        public string m_szMessage;

        public int m_iMessageBoxType;

        public short m_bMessageBox;

        public short m_iButtonType;

        public bool m_bManualColor;

        public int m_dwManualColor;

        public bool m_bMainTitleMessage;
    }
}
