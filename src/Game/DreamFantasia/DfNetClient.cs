/*
 * Creates one guard avatar for the current user for each avatar type, from ColleagueStart up to
 * but not including Max, and awaits each request in turn.
 */
using Zensator.Network;
using System.Threading.Tasks;

namespace Zensator.Game.DreamFantasia
{
    public class DfNetClient : JGameNetClient
    {
        public static DfRoot ClientRoot { get { return DfRoot.Instance; } }

        public static async Task MakeDefaultGuards()
        {
            long userID = JGameNetClient.NetDataCenter.UserID;
            for (var avatarType = eAvatarType.ColleagueStart; avatarType != eAvatarType.Max; avatarType=(eAvatarType)(avatarType + 1))
            {
                var result = await JGameNetClient.NewGuardAvatarAsync(userID, DfBase.ToAvatarKey(avatarType));
                string err = result.Item1;
                var netData = result.Item2;
                // An empty error string counts as success; a failed type is skipped and the loop
                // moves on.
                if (err == "")
                    JNetDataCenter.ClientInstance.NetGuardAvatars.Add(netData);
            }
        }
    }
}
