/*
 * Global static state for the client: the local user, other users, friends, posts, server and
 * world records, plus shortcuts that reach scene objects through DeRoot.Instance. InitVirtualDatas
 * fills these lists with generated data. It builds a random friend list and request list from a
 * shuffled pool of users, and sorts the avatar data keys from the data info tables into item
 * groups. The shortcut properties resolve on every access, so they only work once DeRoot.Instance
 * and the scene they pass through exist.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public static class DeClientInstance
    {
        static public int Stage = 0;

        static public DeNetData_User NetMyUser = new DeNetData_User();
        static public List<int> VirtualCollectionKeys = new List<int>();
        /// <summary>
        /// One list per item classification; the slots stay null until InitVirtualDatas creates
        /// them.
        /// </summary>
        static public List<int>[] VirtualItemKeys = new List<int>[(int)eItemClassification.Max];
        static public List<int> VirtualQuestKeys = new List<int>();

        static public List<DeNetData_User> AllNetUser = new List<DeNetData_User>();
        static public DeNetData_FriendInfo NetFriendInfo = new DeNetData_FriendInfo();
        static public List<DeNetData_Post> AllPosts = new();
        static public JNetData_ServerInfo NetFieldServer = null;
        static public DeNetData_DinoWorld NetDinoWorld = null;
        static public eNetClientAuthority UserAuthority = eNetClientAuthority.Normal;

        static public DeRoot ClientRoot { get { return DeRoot.Instance; } }
        static public DeScene_Lobby Scene_Lobby { get { return ClientRoot.Scene_Lobby; } }
        static public DeScene_DinoWorld Scene_DinoWorld { get { return ClientRoot.Scene_DinoWorld; } }       
        static public JSceneManager SceneManager { get { return ClientRoot.SceneManager; } }
        
        /// <summary>
        /// Camera, world and background follow the chain DeRoot, DinoWorld scene, world, so they
        /// need that scene to be loaded.
        /// </summary>
        static public Camera UnityCamera { get { return Scene_DinoWorld.MainCamera; } }
        static public DeDinoWorld DinoWorld { get { return Scene_DinoWorld.DinoWorld; } }
        static public DeBackground Background { get { return DinoWorld.Background; } }
        
        static public DeAssetManager AssetManager { get { return ClientRoot.AssetManager; } }

        static public DeAvatar MainAvatar { get { return ClientRoot.MainAvatar; } }
        static public DeAvatarPlayerController MainAvatarController { get { return ClientRoot.MainAvatarController; } }


        static public void InitVirtualDatas()
        {
            DeClientInstance.NetMyUser.Nickname = "CybeLia";
            DeClientInstance.NetMyUser.Level = 1;
            DeClientInstance.NetMyUser.CurExp = 0;
            DeClientInstance.NetMyUser.GoalExp = 100;

            DeClientInstance.AllNetUser.Clear();
            // Creates users with IDs 1000 to 1099; Random.Range with ints excludes its maximum, so
            // levels fall between 1 and 99.
            for (int i = 0; i < 100; i++)
            {
                DeClientInstance.AllNetUser.Add(new DeNetData_User()
                {
                    UserID = 1000 + i,
                    Name = "테스트" + (i + 1).ToString(),
                    Level = UnityEngine.Random.Range(1, 100),
                });
            }

            JUtil.Shuffle(DeClientInstance.AllNetUser);

            int nCountOfFriend, nStartRange;

            DeClientInstance.NetFriendInfo.FriendList.NetUsers.Clear();
            // Takes 0 to 10 users from the end of the shuffled pool as friends and removes them
            // from the pool, so no user lands in two lists; with 100 users and a count of 3,
            // nStartRange is 97 and indices 99, 98 and 97 move.
            nCountOfFriend = UnityEngine.Random.Range(0, 11);
            nStartRange = DeClientInstance.AllNetUser.Count - nCountOfFriend;
            for (int i = DeClientInstance.AllNetUser.Count - 1; nStartRange <= i; i--)
            {
                DeClientInstance.NetFriendInfo.FriendList.NetUsers.Add(DeClientInstance.AllNetUser[i]);
                DeClientInstance.AllNetUser.RemoveAt(i);
            }

            DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Clear();
            // Then 0 to 4 of the remaining users become friend requests, each paired with a
            // coin-flip isClientRequest flag.
            nCountOfFriend = UnityEngine.Random.Range(0, 5);
            nStartRange = DeClientInstance.AllNetUser.Count - nCountOfFriend;
            for (int i = DeClientInstance.AllNetUser.Count - 1; nStartRange <= i; i--)
            {
                DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers.Add((DeClientInstance.AllNetUser[i], 1 == UnityEngine.Random.Range(0, 2)));
                DeClientInstance.AllNetUser.RemoveAt(i);
            }

            DeClientInstance.AllPosts.Clear();
            DeClientInstance.AllPosts.Add(new DeNetData_Post()
            {
                UserName = "CybeLia",
                SendDate = DateTime.Now,
                Subject = "환영합니다.",
                Contents = "안녕, 루카에 접속하신걸 환영해요!!",
            });

            // Recreates every classification list, dropping keys from any earlier call; the
            // buckets below use indices 0 to 3, so at least four classifications are assumed.
            for (int i = 0; i < VirtualItemKeys.Length; i++)
            {
                DeClientInstance.VirtualItemKeys[i] = new List<int>();
            }

            foreach (var iter in JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar))
            {
                // Buckets by key range: 101 to 1000 go to group 0, 1001 to 3000 to group 1, 3001
                // to 10000 to group 2, above 10000 to group 3, and keys of 100 or less join no
                // group; for example, 2500 lands in group 1.
                if (100 < iter.Key && iter.Key <= 1000)
                {
                    DeClientInstance.VirtualItemKeys[0].Add(iter.Key);
                }
                else if (1000 < iter.Key && iter.Key <= 3000)
                {
                    DeClientInstance.VirtualItemKeys[1].Add(iter.Key);
                }
                else if (3000 < iter.Key && iter.Key <= 10000)
                {
                    DeClientInstance.VirtualItemKeys[2].Add(iter.Key);
                }
                else if (10000 < iter.Key)
                {
                    DeClientInstance.VirtualItemKeys[3].Add(iter.Key);
                }

                // Every positive key also counts as a collection key, whatever its group.
                if (0 < iter.Key)
                {
                    DeClientInstance.VirtualCollectionKeys.Add(iter.Key);
                }
            }
        }
    }
}
