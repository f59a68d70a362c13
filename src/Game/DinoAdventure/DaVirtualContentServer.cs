/*
 * Answers selected web messages locally with fixed or test data instead of a remote server; any
 * method name it does not handle goes to the base JVirtualContentServer. DaRoot installs it as the
 * web message handler when the virtual content server setting is on.
 */
using Zensator.Network;
using static Zensator.Game.JVirtualContentServer;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    public class DaVirtualContentServer : JVirtualContentServer
    {
        public DaVirtualContentServer()
        {

            // Test data is created once, at construction, before any message is handled.
            InitializeTestNetDatas();

        }
        public override string OnMessage(eWebRequestMethod httpMethod, string method_name
            , object json, string[] parameters)
        {
            switch (method_name)
            {
                case "SchoolClass/GetOrNew":
                    {
                        var netData = new JNetData_School() { SchoolClassID = 1 };
                        return Result("", netData);
                    }
                case "Quiz/RandomQuiz":
                    {
                        // This is always one fixed question with four choices, returned as a
                        // one-element list.
                        var quiz = new JNetData_Quiz()
                        {
                            Question = "수학 문제", Views = new string[] { "보기1", "보기2", "보기3", "보기4" },
                            Answer = 1, Grade = 1, QuizType = eQuizType.Normal
                        };
                        List<JNetData_Quiz> quizs = new List<JNetData_Quiz>();
                        quizs.Add(quiz);
                        return Result("", quizs);
                    }
                case "Quiz/CheckAnswer":
                    {
                        return Result("correct");
                    }
                // The egg in the storage hatches into the dino it links to, which joins the user's guards.
                case "Item/DinoHatching":
                    {
                        // The request body is read as an object with a long ID; the returned
                        // avatar matches the JNetData_Avatar that DinoHatchingAsync expects.
                        var egg = NetMyAvatar.ItemInventory.FindStorageItem(json.FromJsonAnonymousType(new { ID = 0L }).ID);
                        var dino = MakeGuardAvatar(NetUser.UserID, egg.DataInfo.LinkAvatarKey);
                        NetGuardAvatars.Add(dino);
                        return Result("", dino.Avatar);
                    }

                default:
                    return base.OnMessage(httpMethod, method_name, json, parameters);

            }
        }
    }
}
