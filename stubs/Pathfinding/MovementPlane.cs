// Stand-in for the A* Pathfinding Project's MovementPlane: the plane agents move in (XZ for 3D
// ground, XY for 2D).
namespace Pathfinding
{
    public enum MovementPlane
    {
        XZ,
        XY,
    }
}
