/*
 * Adds one static helper to the game network client. It creates a guard avatar on the server for
 * each avatar type from ColleagueStart up to, but not including, Max. Requests are awaited one at
 * a time, and only the successful results are cached.
 */
using Zensator.Game.MetaCampus;


using System;
using System.Numerics;
using System.Threading.Tasks;


namespace Zensator.Game.MetaCampus
{
    public class McNetClient : JGameNetClient
    {
        public static McRoot ClientRoot { get { return McRoot.Instance; } }


        public static async Task MakeDefaultGuards()
        {
            long userID = NetDataCenter.UserID;

            for (var at = eAvatarType.ColleagueStart; at < eAvatarType.Max; ++at)
            {
                ( string err, JNetData_AvatarDetail netAv ) = await NewGuardAvatarAsync( userID, DfBase.ToAvatarKey(at) );
                // An empty error string means success. Failed types are skipped with no retry or
                // report.
                if (err == "")
                    JNetDataCenter.ClientInstance.NetGuardAvatars.Add( netAv );
            }
        }
    }
}
