/*
 * Holds one pawn stat limit: a name type plus typed minimum and maximum values.
 */
using System;

namespace Zensator.Game
{

    [Serializable]
    public class JDataInfo_GamePawnParamLimit : JDataInfo
    {
        public eAvatarStatParamType _name_type;
        public eAvatarStatParamType _min_type;
        public float _min_value;
        public eAvatarStatParamType _max_type;
        public float _max_value;
        
        /// <summary>
        /// Consumes two tokens and advances idx by 2, for example from 4 to 6. A name that is not
        /// an exact eAvatarStatParamType member becomes None instead of making Enum.Parse throw.
        /// </summary>
        private void ParseLimitParam(string[] inputData, ref int idx, ref eAvatarStatParamType type, ref float value)
        {
            String str = inputData[idx++];
            if (!Enum.IsDefined(typeof(eAvatarStatParamType), str))
            {
                type = eAvatarStatParamType.None;
            }
            else
            {
                type = (eAvatarStatParamType)Enum.Parse(typeof(eAvatarStatParamType), str);
            }

            value = (float)ParseFloat(inputData[idx++]);
        }
    }
}
