namespace Zensator.Game
{
    /// <summary>
    /// Slots of a character's custom hair meshes; MAX_CUSTOM is their number.
    /// </summary>
    public enum eCustomHairMeshSlot
    {
        MAX_CUSTOM = 4,
    }
}
