namespace Zensator.Game
{
    /// <summary>
    /// A field object that an avatar can pick up (items lying in the field). It behaves as any
    /// field object; the kind of pickup is given by its subclass.
    /// </summary>
    public class JPickupObject : JFieldObject
    {
    }
}
