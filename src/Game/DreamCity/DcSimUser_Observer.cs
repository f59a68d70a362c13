/*
 * Observer user that only changes the reported type to Observer.
 */
namespace Zensator.Game.DreamCity
{
    public class DcSimUser_Observer : DcSimUser
    {
        public override eSimUserType SimUserType => eSimUserType.Observer;
    }
}
