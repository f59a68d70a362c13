/*
 * Minimal user identity: id, login id and nickname as auto-properties.
 */
namespace Zensator.Game
{
    public class JNetData_SimpleUserInfo
    {
        public long UserID                      { get; set; }
        public string LoginId                   { get; set; }
        public string Nickname                  { get; set; }
    }
}
