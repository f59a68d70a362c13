namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// The role a player takes in the city; None until a role is picked. Sent to the field server as
    /// an int (C2FS_ChoiceSimUserType).
    /// </summary>
    public enum eSimUserType
    {
        None,
        Mayor,
        Construction,
        FireDepartment,
        Welfare,
        Observer,
    }
}
