/*
 * Pairs a serializable network form of a pawn parameter, which names its target by Guid, with a
 * runtime form that holds the target avatar itself.
 */
namespace Zensator.Game
{
    [System.Serializable]
    public class JNetData_GamePawn_Param : JNetData
    {
        public long _id;
        public eUnitParamAllocator _allocator;
        public float _value;
        public float _ratio;
        public long _target_guid;
        public eAvatarStatParamType _param_type;
    }
    
    public class JAvatarRuntimeParameter
    {
        public eUnitParamAllocator _allocator = eUnitParamAllocator.None;
        public float _value;
        public float _ratio;
        public JAvatar _target;
        public eAvatarStatParamType _param_type = eAvatarStatParamType.None;

        /// <summary>
        /// Value-only form: the ratio stays 0, the target stays null and the parameter type keeps
        /// its None initializer.
        /// </summary>
        public JAvatarRuntimeParameter(eUnitParamAllocator allocator, float value)
        {
            _allocator = allocator;
            _value = value;
        }

        /// <summary>
        /// Ratio-based form: _value keeps its default of 0, since only the ratio, target and
        /// parameter type are given.
        /// </summary>
        public JAvatarRuntimeParameter(eUnitParamAllocator allocator, float ratio, JAvatar target, eAvatarStatParamType param_type)
        {
            this._allocator = allocator;
            this._ratio = ratio;
            this._target = target;
            this._param_type = param_type;
        }

        /// <summary>
        /// Sets every field, for parameters that need both a flat value and a ratio.
        /// </summary>
        public JAvatarRuntimeParameter(eUnitParamAllocator allocator, float value, float ratio, JAvatar target, eAvatarStatParamType param_type)
        {
            this._allocator = allocator;
            this._value = value;
            this._ratio = ratio;
            this._target = target;
            this._param_type = param_type;
        }

        public float CalcRatio()
        {
            if(this._target == null)
                return 0f;
            
            return 0;
        }
    }
}
