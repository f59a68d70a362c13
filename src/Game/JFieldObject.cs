/*
 * Base for placed field objects. It holds a unique object ID, an event type with one predicate per
 * event kind, and a script filename whose tokens name the effect and sound files. It can also list
 * the avatars whose world bounds overlap its own.
 */
using System.Collections.Generic;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldObject : JGamePawn
    {
        public long FieldObjectID;
        public C9ObjectEventType        m_dwEventType;                      // 이벤트 타입
        public string                   m_strEventScriptFilename;           // 이벤트 리소스 파일이름

        #region JGameObject 
        public C9ObjectEventType GetEventType()                             { return m_dwEventType; }
        /// <summary>
        /// Any type other than COET_NONE counts as an event object.
        /// </summary>
        public bool IsEventObject()                                         { return m_dwEventType != C9ObjectEventType.COET_NONE; }
        public bool IsSoundEventObject()                                    { return m_dwEventType == C9ObjectEventType.COET_SOUND; }
        public bool IsTriggerEventObject()                                  { return m_dwEventType == C9ObjectEventType.COET_TRIGGER; }
        public bool IsLightEventObject()                                    { return m_dwEventType == C9ObjectEventType.COET_LIGHT; }
        public bool IsPhysicsEventObject()                                  { return m_dwEventType == C9ObjectEventType.COET_PHYSICS; }
        public bool IsBreakableEventObject()                                { return m_dwEventType == C9ObjectEventType.COET_BREAKABLE; }
        public bool IsInvisibleEventObject()                                { return m_dwEventType == C9ObjectEventType.COET_INVISIBLE; }
        public bool IsAmbientLightEventObject()                             { return m_dwEventType == C9ObjectEventType.COET_AMBIENTLIGHT; }
        public bool IsSnapEventObject()                                     { return m_dwEventType == C9ObjectEventType.COET_SNAP; }
        public string GetEventScript()                                      { return m_strEventScriptFilename; }
        /// <summary>
        /// Token 0 of the event script string is the effect file, token 1 the sound file and token
        /// 2 the normal sound file, split by whatever rule GetToken applies.
        /// </summary>
        public string GetEffectFileName()                                   { return m_strEventScriptFilename.GetToken(0); }
        public string GetSoundFileName()                                    { return m_strEventScriptFilename.GetToken(1); }
        public string GetSoundNormalFilename()                              { return m_strEventScriptFilename.GetToken(2); }

        public void Reset()
        {
            // Replaces the ID with a new one from JUtil.CreateUniqueId, discarding the previous
            // value.
            FieldObjectID = JUtil.CreateUniqueId(200000000);
        }

        /// <summary>
        /// Guids of the avatars in this object's field whose bounds touch this object's bounds.
        /// </summary>
        public List<long> GetCollideCharacterIDList()
        {
            var ids = new List<long>();
            // With no field there are no avatars to test, so an empty list is returned rather than
            // null.
            if (null == CurrentField)
                return ids;

            Bounds bound = WorldBound;
            foreach (JAvatar avatar in CurrentField.Avatars)
            {
                Bounds other = avatar.WorldBound;
                // Inclusive axis-aligned overlap on all three axes, so boxes that only share a
                // face count: x ranges [0,1] and [1,2] pass because 0 <= 2 and 1 <= 1.
                if (bound.min.x <= other.max.x && other.min.x <= bound.max.x &&
                    bound.min.y <= other.max.y && other.min.y <= bound.max.y &&
                    bound.min.z <= other.max.z && other.min.z <= bound.max.z)
                    ids.Add(avatar.Guid);
            }
            return ids;
        }
        #endregion
    }
}
