/*
 * Defines the event scene element hierarchy: a base that pairs a JFieldObject with an integer
 * event type, and subclasses that add a sound handle, a trigger zone, or breakable physics state
 * with HP, armor type and pick and throw character IDs.
 */
using UnityEngine;

namespace Zensator.Game
{
public class C9EventSceneElement
{
	public JFieldObject m_pObjectScene;									// 어떤 오브젝트?
	public int m_dwEventType;											// 어떤 타입의 오브젝트?

	public C9EventSceneElement( JFieldObject pObjectScene )
	{
		m_pObjectScene = pObjectScene;
	}
}


public class C9SoundSceneElement : C9EventSceneElement
{
	public string m_hSoundHandle;		// 사운드 핸들

	public C9SoundSceneElement( JFieldObject pObjectScene, string hSoundHandle )
		: base( pObjectScene )
	{
		m_hSoundHandle = hSoundHandle;
	}
}

public class C9TriggerSceneElement : C9EventSceneElement
{
	public JFieldZone m_pTriggerActor;										// 에이전트

	public C9TriggerSceneElement( JFieldObject pObjectScene, JFieldZone pTriggerActor )
		: base( pObjectScene )
	{
		m_pTriggerActor = pTriggerActor; 
	}
}

public class C9PhysicsSceneElement : C9EventSceneElement
{
	public long m_PickCharacterID;
	public long m_ThrowCharacterID;
	public int m_iHP;
	public int m_ArmorType;

	public void SetHP(int iHP)
	{
		// Clamps to at least 1, so a freshly set element never starts broken; SetHP(0) and
		// SetHP(-5) both store 1.
		m_iHP = iHP < 1 ? 1 : iHP;
	}

	public void SetArmorType(int iType)
	{
		m_ArmorType = iType;
	}	

	public void DecreaseHP(int iDecreaseValue)
	{
		// No clamping here, so HP can drop to zero or below; HP 3 minus 5 gives -2, which IsBreak
		// reports as broken.
		m_iHP -= iDecreaseValue;
	}

	public bool IsBreak()
	{
		return m_iHP < 1;
	}

	/// <summary>
	/// m_dwEventType keeps its default of 0 until a caller sets it, and GetPhysicsElement only
	/// returns elements whose type is 4 or 5.
	/// </summary>
	public C9PhysicsSceneElement(JFieldObject pObjectScene)
		: base(pObjectScene)
	{
	}
}
}
