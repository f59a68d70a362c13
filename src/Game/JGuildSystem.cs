/*
 * Stores a guild's number, name and mark texture in public fields; the ExChange-prefixed
 * properties read and write those same fields directly.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JGuildSystem
    {
        public long m_dwGuildNumber;
        public string m_strGuildName;
        public Texture m_pTextureGuildMark;

        public long ExChangeGuildNumber { get => m_dwGuildNumber; set => m_dwGuildNumber = value; }
        public string ExChangeGuildName { get => m_strGuildName; set => m_strGuildName = value; }
        public Texture ExChangeGuildMark { get => m_pTextureGuildMark; set => m_pTextureGuildMark = value; }

        public void ResetGuildInfo()
        {

        }
    }
}
