namespace Zensator.Game
{
    /// <summary>
    /// Test character picked in the client root's settings; JGameInstance.ToAvatarKey gives its avatar key.
    /// </summary>
    public enum eTestAvatarType
    {
        None = 0,
        TestModel,
        JOne_Man_Worrior,
        JOne_Man_Pirate,
        JOne_Man_Mage,
        JOne_Man_Knight,
        JOne_WoMan_Worrior,
        JOne_WoMan_Mercenary,
        JOne_WoMan_SwordMaster,
        JOne_WoMan_Archer,
        JOne_WoMan_Witch,
        JOne_WoMan_Mage,
        JOne_WoMan_Savage,
        JOne_WoMan_Fighter,
        JOne_WoMan_Healer,
        Test_RedKnight,
        Test_RedMage,
    }
}
