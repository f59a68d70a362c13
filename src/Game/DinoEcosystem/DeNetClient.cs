/*
 * Wraps the account and school-class web calls made through JBestWebRequest, switching on whether
 * DeRoot uses a content server. Results come back as strings or nullable data, with an empty
 * Result string treated as success. On a successful sign-up or login the returned user is stored
 * in DeClientInstance.NetMyUser. Calls that need the content server return "NotSupported" when it
 * is off, while the ID and email checks pass and the second-password check runs locally.
 */
using System;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public static class DeNetClient
    {
        public static DeRoot ClientRoot { get { return DeRoot.Instance; } }

        /// <summary>
        /// 가상 서버 내부에서만 사용되는 부분
        /// </summary>
        public static bool UsingContentServer { get { return DeNetClient.ClientRoot.UsingContentServer; } }
        public static bool UsingVirtualFieldServer { get { return DeNetClient.ClientRoot.NetSetting.UsingVirtualFieldServer; } }

        // 회원가입 처리
        public static async Task<string> SignUpAsync(JNetData_UserBase netUser)
        {
            if (ClientRoot.UsingContentServer)
            {
                var result = await JBestWebRequest.SendWebMessage<DeNetData_User>(eWebRequestMethod.Post, "Authentication/SignUp", netUser);
                // A non-empty Result is returned as the error, and NetMyUser is left unchanged.
                if ("" != result.Result)
                {
                    return result.Result;
                }

                DeClientInstance.NetMyUser = result.Value;
            }
            else
            {
                // Without a content server, sign-up is not attempted at all.
                return "NotSupported";
            }

            return "";
        }
        // 로그인(가상 로그인 또는 외부로그인 가능 하도록)
        public static async Task<string> LoginAsync(string loginId, string password)
        {
            string result = "";
            var contentServerSetting = ClientRoot.ContentServerSetting;
            if (ClientRoot.UsingContentServer)
            {
                var webResult = await JBestWebRequest.PostWebMessage<DeNetData_User>("Authentication/Login", new { LoginID = loginId, Password = password });
                if ("" != (result = webResult.Result))
                {
                    return result;
                }

                DeNetData_User netUser = webResult.Value;
                DeClientInstance.NetMyUser = netUser;

                // The credentials just sent are written onto the returned user object after it is
                // stored as NetMyUser.
                netUser.LoginID = loginId;
                netUser.Password = password;
            }
            else
            {
                return "NotSupported";
            }

            return result;
        }

        public static async Task<bool> SignUpCheckIDAsync(string signupId)
        {
            if (UsingContentServer)
            {
                var result = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SignUpCheckID", "signupId", signupId);
                // Any non-empty reply counts as the ID being unavailable.
                if ("" != result)
                {
                    return false;
                }
            }

            // Without a content server every ID is accepted.
            return true;
        }

        public static async Task<bool> SignUpCheckEmailAsync(string email)
        { 
            if (UsingContentServer)
            {
                var result = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SignUpCheckEmail", "email", email);
                if ("" != result)
                {
                    return false;
                }
            }

            return true;
        }

        // 보안 비밀번호 입력
        public static async Task<string> SecondPasswordAsync(string second_password = "0")
        {
            if (UsingContentServer)
            {
                long accountId = JAppInstance.ClientInstance.NetUser.UserID;
                // Sends the account ID and password as the two query parameters and returns the
                // server's string as is.
                return await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SecondPassword", accountId.ToString(), second_password);
            }
            else
            {
                // With no server, an empty password reports "NotExists" and anything else, the
                // default "0" included, succeeds with "".
                if ("" == second_password)
                {
                    return "NotExists";
                }
            }

            return "";
        }

        // Field NetServer
        static async Task<bool> getFieldServerInfo()
        {
            var result = await JBestWebRequest.GetWebMessage<JNetData_ServerInfo>("FieldServer/Get");
            if ("" != result.Result)
            {
                // Errors are shown to the user in a message box as well as reported by returning
                // false.
                JWindow_MessageBox.Open(eMessageBoxType.OK, "ERROR-" + result.Result, null);
                return false;
            }

            DeClientInstance.NetFieldServer = result.Value;
            // The server's IP and port are copied into the shared net settings so later
            // connections use them.
            ClientRoot.NetSetting.FieldServerIP = result.Value.ServerIp;
            ClientRoot.NetSetting.FieldServerPort = result.Value.ServerPort;
            return true;
        }

        public static async Task<string> CharacterNickNameCheckAsync(string characterNickName)
        {
            var contentServerSetting = ClientRoot.ContentServerSetting;

            if (ClientRoot.UsingContentServer)
            {
                var result = await JBestWebRequest.SendWebMessage<string>(eWebRequestMethod.Post, "Authentication/CharacterNickName", characterNickName);
                if ("" != result.Result)
                {
                    return result.Result;
                }
            }
            else
            {
                return "NotSupported";
            }

            return "";
        }

        public static async Task<JNetData_School> GetOrNewSchoolClass(string school, int grade, int class1)
        {
            var result = await JBestWebRequest.PostWebMessage<JNetData_School>("SchoolClass/GetOrNew", new { School = school, Grade = grade, Class = class1 });
            // Returns the school record on success and null on any error string.
            if ("" == result.Result)
            {
                return result.Value;
            }

            return null;
        }

        public static async Task<JNetData_School> GetSchoolClass(long schoolClassID)
        {
            var result = await JBestWebRequest.GetWebMessage<JNetData_School>("SchoolClass/Get", "schoolClassID", schoolClassID.ToString());
            if ("" == result.Result)
            {
                return result.Value;
            }

            return null;
        }
    }
}
