// Stand-in for ALINE's LabelAlignment (namespace Drawing): where a Draw.Label2D text sits relative
// to its position.
namespace Drawing
{
    public enum LabelAlignment
    {
        Center,
    }
}
