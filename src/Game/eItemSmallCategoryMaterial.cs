namespace Zensator.Game
{
    /// <summary>
    /// SmallCategory of a material item: the equipment part a force material fits, or the element of an attribute material.
    /// </summary>
    public enum eItemSmallCategoryMaterial
    {
        Helmet = 0,
        Armor,
        Pants,
        Gloves,
        Shoes,
        Accessory,
        AttrFire,
        AttrWater,
        AttrEarth,
        AttrSky,
    }
}
