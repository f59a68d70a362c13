/*
 * Serializable plain record of one user's settings: two volume floats, a vibration flag and a
 * graphics-quality integer.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_GameSetting
    {
        public long GameSettingID;
        public long UserID;

        public float BgmVolumn;
        public float EffectVolumn;
        public bool UsingVibration;
        public int GraphicQuality;
    }
}
