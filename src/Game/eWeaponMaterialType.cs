namespace Zensator.Game
{
    /// <summary>
    /// What an attacking weapon is made of; with eArmorMaterialType it picks the hit sound and effect
    /// (JGameDataInfoManager.EquipmentMaterials is [7 armor, 8 weapon]).
    /// </summary>
    public enum eWeaponMaterialType
    {
        None = 0,
        LightBlade,
        HeavyBlade,
        WoodClub,
        MetalClub,
        Fist,
        Claw,
        Arrow,
    }
}
