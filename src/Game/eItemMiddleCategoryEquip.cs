namespace Zensator.Game
{
    /// <summary>
    /// MiddleCategory of an equipment item as the enchant rules group it (values of eItemMiddleCategory).
    /// </summary>
    public enum eItemMiddleCategoryEquip
    {
        Helmet = eItemMiddleCategory.AL_EM_00_HELM,
        Armor = eItemMiddleCategory.AL_EM_02_ARMOR,
        Pants = eItemMiddleCategory.AL_EM_03_LEG,
        Gloves = eItemMiddleCategory.AL_EM_04_GLOVE,
        Shoes = eItemMiddleCategory.AL_EM_05_BOOTS,
        Jewelry = eItemMiddleCategory.AL_EM_08_RING,
    }
}
