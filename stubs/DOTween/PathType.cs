// Stand-in for DOTween's PathType: how DOLocalPath joins the waypoints.
namespace DG.Tweening
{
    public enum PathType
    {
        /// <summary>Straight lines between the waypoints.</summary>
        Linear,
        /// <summary>A smooth Catmull-Rom curve through the waypoints.</summary>
        CatmullRom,
    }
}
