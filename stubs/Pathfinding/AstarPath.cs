// Stand-in for the A* Pathfinding Project's AstarPath (the package is not available here): the scene's one
// pathfinding object, found through AstarPath.active. There is no navigation graph (paths are straight lines, see
// Seeker and AIPath), so scanning and graph updates build nothing; they are counted, so that the host can see that
// the terrain asked for them.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public int ScanCount { get; private set; }
    public int GraphUpdateCount { get; private set; }

    void Awake()
    {
        active = this;
    }

    void OnDestroy()
    {
        if (active == this)
            active = null;
    }

    public void Scan()
    {
        ScanCount++;
    }

    /// <summary>
    /// Asks for the graph around the object (its colliders) to be updated.
    /// </summary>
    public void UpdateGraphs(GameObject go)
    {
        if (null == go)
            return;

        GraphUpdateCount++;
    }
}
