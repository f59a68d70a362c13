/*
 * Mail system object whose Awake override is empty and skips base.Awake.
 */
namespace Zensator
{
    public class JMailSystem : JObject
    {
        public override void Awake()
        {

        }
    }
}
