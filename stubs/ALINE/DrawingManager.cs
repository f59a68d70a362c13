// Stand-in for ALINE's DrawingManager (namespace Drawing): the switch that decides whether debug
// drawing shows in every camera or only in the scene view. Kept as set; nothing is drawn here.
namespace Drawing
{
    public static class DrawingManager
    {
        public static bool drawToAllCameras;
    }
}
