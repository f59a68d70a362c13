// Stand-in for DOTween's Ease (DG.Tweening; the package is not available here): the easing curves,
// in DOTween's order so that a number in the data names the same curve. DOVirtual.EasedValue
// evaluates them.
namespace DG.Tweening
{
    public enum Ease
    {
        /// <summary>Not set: DOTween's default ease, OutQuad, is used.</summary>
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
    }
}
