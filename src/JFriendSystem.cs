namespace Zensator
{
    /// <summary>
    /// 친구 목록
    /// </summary>
    public class JFriendSystem : JObject
    {
        /// <summary>
        /// Startup needs no work here; this empty override replaces JObject's Awake.
        /// </summary>
        public override void Awake()
        {

        }
    }
}
