/*
 * Combines eNetPeerType values into an int bit mask used to choose RPC targets.
 */
namespace Zensator
{
    /// <summary>
    /// Rpc调用用户目标掩码
    /// 可使用多个枚举进行或&合成多播掩码
    /// var mask = JRpcTargetMask.Make(eNetPeerType.Others , eNetPeerType.ProjectMine);
    /// Actor.Rpc(mask , "Test");
    /// </summary>
    public class JRpcTargetMask 
    {
        public int Flags;
        public static JRpcTargetMask Make(params eNetPeerType[] flags)
        {
            int mask = 0;
            foreach (var v in flags)
            {
                // Bitwise OR of the arguments. Calling Make with no arguments gives 0, for which
                // HasFlag is always false.
                mask |= ((int)v);
            }
            return new JRpcTargetMask() {Flags = mask};
        }
        public bool HasFlag(eNetPeerType flag)
        {
            return (Flags & ((int)flag)) != 0;
        }

        public bool IsMulticast
        {
            get { return HasFlag(eNetPeerType.Others) || HasFlag(eNetPeerType.All); }
        }
    }
}
