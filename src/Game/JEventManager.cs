/*
 * Holds a global JEventManager instance, created when the type loads and replaced by whichever
 * instance later runs Awake, and answers spawn-position queries.
 */
using UnityEngine;
using Zensator;

namespace Zensator.Game
{
public class JEventManager
{
    public static JEventManager Instance = new();

    public void Awake()
    {
        Instance = this;
    }

    public void StartZone(int iZoneIndex)
    {
    }

    public bool GetPCSpawnPosition(Vector3 vecOutPosition, float fOutRotation, int iTeam = -1)
    {
        // Forwards -1 as the spawn index.
        return GetPCSpawnPosition(-1, vecOutPosition, fOutRotation, iTeam);
    }

    public bool GetPCSpawnPosition(int nSpwanIndex, Vector3 vecOutPosition, float fOutRotation, int iTeam = -1)
    {
		return true;
	}
}
}
