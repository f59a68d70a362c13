/*
 * Client-side network call that asks the content server to hatch an egg item into a new avatar.
 */
using Zensator.Network;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    public class DaNetClient : JGameNetClient
    {
        public static DaRoot ClientRoot { get { return DaRoot.Instance; } }

        public static async Task<JNetData_Avatar> DinoHatchingAsync(long avatarID
       ,long itemID)
        {
            if (UsingContentServer == false) return null;
            
            var (err, newAv) = await JBestWebRequest.PostWebMessage<JNetData_Avatar>("Item/DinoHatching", new { ID = itemID });
            // Returns null both when no content server is used and when the reply carries a
            // non-empty error.
            if(err=="")
            {
                return newAv;
            }
            return null;
        }
       
    }
}
