/*
 * Keeps the event-side registries for one JFieldScene: event scene elements keyed by object ID,
 * avatar action script controllers keyed by avatar GUID, and a queue of physics object IDs to
 * remove. The constructor stores the scene, creates the element map, the event-control map and the
 * removal list, and publishes itself through the static Instance, so the most recently constructed
 * manager is the one reached globally. GetPhysicsElement builds on GetEventSceneElement, filtering
 * by event type before casting.
 */
using System.Collections.Generic;
using UnityEngine;
using Zensator.Game;

namespace Zensator.Game
{
public class C9EventObjectSceneManager
{
	public static C9EventObjectSceneManager Instance;

	public JFieldScene											m_pSceneManager;					// 씬
    public Dictionary<long, C9EventSceneElement>				m_mapEventSceneElement;				// 이벤트 씬 요소 맵

	public Dictionary<long, JAvatarActionScriptController>		m_EventControlList;
	public Dictionary<long, JAvatarActionScriptController>		m_lstPlayerControlManager;

	public List<long>											m_lstdwRemovePhysicsSceneID;
	public Dictionary<long, JAvatarActionScriptController>		ControllManager;

	public Dictionary<int, List<JGamePawnRigidbody>> m_mapPhysicsGroup;

    /// <summary>
    /// Returns the live dictionary, so changes a caller makes are seen by every lookup here.
    /// </summary>
    public Dictionary<long, C9EventSceneElement> GetEventSceneElementMap()
	{
		return m_mapEventSceneElement;
	}

	/// <summary>
	/// Unlike GetEventSceneElement, this uses the indexer directly, so an ID that is not in the map
	/// throws KeyNotFoundException instead of returning null.
	/// </summary>
	public JAvatarActionScriptController FindAvatarActionScriptController(long characterID)
	{
		return ControllManager[characterID];
	}
	
	public C9EventObjectSceneManager( JFieldScene pSceneManager )
	{
		m_pSceneManager = pSceneManager;
		m_mapEventSceneElement = new Dictionary<long, C9EventSceneElement>();
		m_EventControlList = new Dictionary<long, JAvatarActionScriptController>();
		m_lstdwRemovePhysicsSceneID = new List<long>();
		Instance = this;
	}

	private C9EventSceneElement ConvertEventObject(JFieldObject pObjectScene)
	{
		return null;
	}

	public void DeleteEventObjectScene(int dwObjectID)
	{
	}

	public void DeleteEventObjectAndEventInfo(int dwObjectID)
	{
	}

    public void DeleteAllEventObjectScene()
	{
	}

    public void FlushEventObjectScene()
	{

	}

	public void UpdateRenderDistance()
	{
	}

    public void Lock()
	{
	}

    public void Unlock()
	{
	}

	public void UpdateTransform_SceneToEvent(int dwObjectID)
	{
	}

	public void UpdateEventDataToElement(int dwObjectID)
	{
	}

	public C9EventSceneElement GetEventSceneElement(long dwObjectID)
	{
		// A missing ID yields null rather than an exception, which GetPhysicsElement relies on for
		// its own null result.
		if (false == m_mapEventSceneElement.ContainsKey(dwObjectID))
        {
            return null;
        }
		return m_mapEventSceneElement[dwObjectID];
	}

	public C9SoundSceneElement GetSoundElement(int dwObjectID)
	{
		return null;
	}

	public C9TriggerSceneElement GetTriggerElement(int dwObjectID)
	{
		return null;
	}

	public C9PhysicsSceneElement GetPhysicsElement(long dwObjectID)
	{
		C9EventSceneElement pElement = GetEventSceneElement(dwObjectID);
		// Only event types 4 and 5 are cast; a missing ID or any other type gives null. The cast
		// needs those two types to always be stored as C9PhysicsSceneElement instances, otherwise
		// it throws InvalidCastException.
		if (pElement == null || (pElement.m_dwEventType != 4 && pElement.m_dwEventType != 5))
		{
			return null;
		}
		return (C9PhysicsSceneElement)pElement;
	}

    public void SetEventSceneElementEventData(int dwObjectID, int[] arrayDwEventData)
	{
	}

	public void AddEventControl(JAvatarActionScriptController pControlManager)
	{
		// Assigning through the indexer replaces any controller already stored under the same
		// AvatarGuid instead of throwing on the duplicate.
		m_EventControlList[pControlManager.AvatarGuid] = pControlManager;
    }

	public void UpdatePhysicsResult()
	{
	}

	public void RemoveCandidatePhysicsObjectScene(long dwObjectID)
	{
		// Only queues the ID; the same ID can be queued more than once, and nothing here removes
		// it from the list.
		m_lstdwRemovePhysicsSceneID.Add(dwObjectID);
	}

	//물리 오브젝트 그룹 깨움
	public void WakeUpPhysicsGroup(int dwGroupID)
	{
	}
}
}
