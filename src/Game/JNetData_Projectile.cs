/*
 * Describes one fired projectile: owner, target, start and target positions, flight values, the
 * item used, and indexes of the action frame events behind it. The two frame-event getters resolve
 * an index through a JActionScript once and cache the result in non-serialized fields, with a
 * negative index meaning no event. ShootValue builds a fresh C9ShootValue from the four flight
 * fields on each read, so changing the returned object does not change the projectile.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Projectile : JNetData
    {
        public long		ProjectileID            = 0;
        public long		ProjectileClientTempID  = 0;
        public long		OwnerID		            = 0;
        public long		TargetID        = 0;
        public Vector3	StartPosition   = Vector3.zero;
        public Vector3	TargetPosition  = Vector3.zero;

        public int		ActionHashCode = 0;
        public int		FrameIndex = 0;                     // 액션의 n 번 째 프레임에 attack(action) 을 execute 한다.

        public float	AttackRange = 0;	/// 발사체 데미지 범위
        public float	AttackSpeed = 0;	/// 발사체 속도
        public float	ShootRange	= 0;	/// 발사체 날아갈 최대 사거리
        public bool		Pierce;

        public long		UseItemID   = 0;
        public int		UseItemKey  = 0;
        /// <summary>
        /// -1 marks no event; the getters return null for any negative index.
        /// </summary>
        public int		FrameEventAttackSingleShotID = -1;
        public int		FrameEventRangeAreaAttackID = -1;

        [NonSerialized]
        JActionFrameEventAttackSingleShot	FrameEventAttackSingleShot = null;
        [NonSerialized]
        JActionFrameEventRangeAreaAttack	FrameEventRangeAreaAttack = null;

        public JActionFrameEventAttackSingleShot GetFrameEventAttackSingleShot( JActionScript actionScript )
        {
	        // A cached event is returned first, so a later call with a different actionScript
	        // still gets the first result.
	        if ( FrameEventAttackSingleShot != null ) return FrameEventAttackSingleShot;
	        if ( FrameEventAttackSingleShotID < 0 ) return null;
	        // If the event at that index is another type, the cast gives null, nothing is cached,
	        // and the next call repeats the lookup.
	        FrameEventAttackSingleShot = actionScript.GetFrameEvent( FrameEventAttackSingleShotID ) as JActionFrameEventAttackSingleShot;
	        return FrameEventAttackSingleShot;
        }
        public JActionFrameEventRangeAreaAttack GetFrameEventRangeAreaAttack( JActionScript actionScript )
        {
	        if ( FrameEventRangeAreaAttack != null ) return FrameEventRangeAreaAttack;
	        if ( FrameEventRangeAreaAttackID < 0 ) return null;
	        FrameEventRangeAreaAttack = actionScript.GetFrameEvent( FrameEventRangeAreaAttackID ) as JActionFrameEventRangeAreaAttack;
	        return FrameEventRangeAreaAttack;
        }

        public JDataInfo_Item DataInfo_UseItem
        {
	        // Looked up by UseItemKey on every read, with no caching.
	        get { return JGameDataInfoManager.FindItem( UseItemKey ); }
        }

        public C9ShootValue ShootValue
        {
	        get
	        {
		        C9ShootValue	pValue = new C9ShootValue();
		        pValue.m_fAttackRange = AttackRange;
		        pValue.m_fAttackSpeed = AttackSpeed;
		        pValue.m_fShootRange  = ShootRange;
		        pValue.m_bPierce      = Pierce;
		        return pValue;
	        }
        }
    }
    public class C9ShootValue
    {
        public float m_fAttackSpeed;
        public float m_fShootRange;
        public float m_fAttackRange;
        public bool m_bPierce;
    }
}
