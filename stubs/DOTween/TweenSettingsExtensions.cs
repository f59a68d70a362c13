// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening; the package is not available here): SetEase chooses
// the curve of a tween that eases its own way (see Tween).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
