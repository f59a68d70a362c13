// Stand-in for DOTween's ScrambleMode (DG.Tweening; the package is not available here): which random characters DOText
// shows in the part of the text not yet written. None shows nothing there.
namespace DG.Tweening
{
    public enum ScrambleMode
    {
        None,
    }
}
