// Stand-in for DOTween's TweenCallback (DG.Tweening; the package is not available here): a callback with no arguments
// that a tween calls (onUpdate, onComplete).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
