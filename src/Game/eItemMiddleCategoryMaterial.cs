namespace Zensator.Game
{
    /// <summary>
    /// MiddleCategory of a material item (enchant materials).
    /// </summary>
    public enum eItemMiddleCategoryMaterial
    {
        Force = 0,
        SkinForce,
        SocketOpen,
        Attr,
    }
}
