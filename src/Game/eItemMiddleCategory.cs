namespace Zensator.Game
{
    /// <summary>
    /// MiddleCategory of an equipment item; the number is in the name.
    /// </summary>
    public enum eItemMiddleCategory
    {
        AL_EM_00_HELM = 0,
        AL_EM_01_SHOULDER = 1,
        AL_EM_02_ARMOR = 2,
        AL_EM_03_LEG = 3,
        AL_EM_04_GLOVE = 4,
        AL_EM_05_BOOTS = 5,
        AL_EM_06_BELT = 6,
        AL_EM_07_BRACELET = 7,
        AL_EM_08_RING = 8,
        AL_EM_09_PIERCING = 9,
        AL_EM_10_NECKLACE = 10,
        AL_EM_15_PET = 15,
        AL_EM_16_FLAG = 16,
    }
}
