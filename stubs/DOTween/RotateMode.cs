// Stand-in for DOTween's RotateMode: how DOLocalRotate reaches its end angles.
namespace DG.Tweening
{
    public enum RotateMode
    {
        /// <summary>The shortest way, never more than 360 degrees.</summary>
        Fast,
        /// <summary>The Euler angles run from the start to the end values, so (0,0,360) is a full turn.</summary>
        FastBeyond360,
    }
}
