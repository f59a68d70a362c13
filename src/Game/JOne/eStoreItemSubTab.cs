namespace Zensator.Game.JOne
{
    /// <summary>
    /// Sub tab of the store window (OnClick_ChangeSubTab casts the button's int to it).
    /// </summary>
    public enum eStoreItemSubTab
    {
        Equipment = 0,
    }
}
