namespace Zensator.Game
{
    /// <summary>
    /// Billing kind of a web event item (no named value is used yet).
    /// </summary>
    public enum eWebEventBillingType
    {
    }
}
