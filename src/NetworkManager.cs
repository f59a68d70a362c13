/*
 * Keeps process-wide login state in static fields and wraps server calls as coroutines that post a
 * WWWForm to gameUrl plus a path, all started on the singleton instance. A session begins when
 * Login posts the stored uuid to game/userInfo. On success it fills userNo, the nickname, the
 * guest flag and the shutdown window, and starts a game/over report that repeats once a minute.
 * Update then compares that window with the local clock every frame and opens a quit popup inside
 * it. Progress and save upload read userNo, and Download requires isLogin, so they rely on that
 * login having succeeded.
 */
using BestHTTP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public class NetworkManager : SingletonDonDestoryMono<NetworkManager>
{
    private static readonly string serverUrl = "https://school-portal.example";

    /// <summary>
    /// Each path given to GameConnect or DownLoadConnect is appended here, so "game/login" is
    /// posted to serverUrl + "/api/game/login".
    /// </summary>
    private static string gameUrl = serverUrl + "/api/";

    /// <summary>
    /// Set only by a successful LoginWeb reply. QuitGame sends nothing while it is null or empty.
    /// </summary>
    public static string userNo;
    public const int gameId = 21;
    /// <summary>
    /// Filled from the launch deep link or from a login reply, and sent to game/userInfo and
    /// game/over to identify the session.
    /// </summary>
    public static string uuid = "YOUR_UUID";
    /// <summary>
    /// 로그인 했는지 , 
    /// </summary>
    public static bool isLogin = false;
    /// <summary>
    /// 로그인중인지
    /// </summary>
    public static bool isLoginning = false;
    /// <summary>
    /// Mirrors data.isGuest from game/userInfo. While it is true, SendToProgress sends nothing.
    /// </summary>
    public static bool isGuestLogin = false;

    public static string nickName = "";

    /// <summary>
    /// Taken from the firstLogin field of game/userInfo, so it stays true until a login reply says
    /// otherwise.
    /// </summary>
    public static bool isFirstLogin = true;

    public static int grade;
    public static int stageNum;
    public static int level;

    /// <summary>
    /// Both hold today's date plus the server's HH:mm times. They remain DateTime.MinValue until a
    /// login reply supplies both times.
    /// </summary>
    public static DateTime shutDownStartDateTime;
    public static DateTime shutDownEndDateTime;
    protected override void Awake()
    {
        base.Awake();

    }

    private void Update()
    {
        // Checked every frame once logged in. PopupOpen ignores requests while its box is already
        // open, so the repeated calls show one popup.
        if (isLogin)
        {
            // A start later than the end means the window crosses midnight. With start 22:00 and
            // end 06:00, the popup opens at 23:00 (after the start) or at 05:00 (before the end).
            // With no times received, both are MinValue, so this branch is skipped and the check
            // below fails because MinValue >= now is false.
            if (shutDownStartDateTime > shutDownEndDateTime)
            {
                if(shutDownStartDateTime <= DateTime.Now || shutDownEndDateTime >= DateTime.Now)
                {
                    SingletonDonDestoryMono<PopupManager>.Instance.PopupOpen(false, "종료시간이 되어 게임이 종료됩니다.", Application.Quit);

                }

            }
            else if (shutDownStartDateTime <= DateTime.Now && shutDownEndDateTime >= DateTime.Now)
            {
                SingletonDonDestoryMono<PopupManager>.Instance.PopupOpen(false, "종료시간이 되어 게임이 종료됩니다.", Application.Quit);

            }


        }
    }

    #region UserAPI

    //유저 프로그레스 정보
    public static void StageClear(int grade, int stage, int level)
    {

        // Posts the cleared grade, stage and level to game/prog/save. The reply is only parsed and
        // then dropped, so callers cannot tell success from failure. Unlike SendToProgress, this
        // also runs for guests.
        WWWForm form = new WWWForm();
        form.AddField("userNo", userNo);
        form.AddField("gameNo", gameId);
        form.AddField("grade", grade);
        form.AddField("stageNum", stage);
        form.AddField("level", level);

        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect("game/prog/save", form, (data) =>
        {
            try
            {
                JSON.Parse(data);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }));
    }


    //앱 로그인
    public static void AndroidLogin(bool isGuest)
    {
        // Ignored while the flag is set. AndroidLoginWeb sets it and clears it only on a -1 reply,
        // so after a success, a -2 reply or a failed request, later calls do nothing.
        if(!isLoginning)
        {
            SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(AndroidLoginWeb(isGuest));

        }
    }

    static IEnumerator AndroidLoginWeb(bool isGuest)
    {
        isLoginning = true;
        LogInPanel panel = FindObjectOfType<LogInPanel>();
        WWWForm form = new WWWForm();
        form.AddField("gameNo", gameId);
        // Guest logins send fixed credentials instead of the panel's inputs, but the panel is
        // still looked up because the reply handling uses it.
        form.AddField("loginId", isGuest ? "dream" : panel.idInput.text);
        form.AddField("loginPw", isGuest ? "GUEST_PASSWORD_PLACEHOLDER" : panel.passwordInput.text);

        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect("game/login", form, (data) =>
        {
            try
            {
                var jso = JSON.Parse(data);
                int code = jso["code"];
                // Code 1 keeps the returned uuid and hides the panel. Code -1 shows the server's
                // error text on the panel and allows another attempt. Code -2 opens a popup whose
                // confirm quits the app. Other codes do nothing.
                switch (code)
                {
                    case 1:
                        {
                            // Only uuid is taken from this reply; isLogin and userNo are set by
                            // LoginWeb's game/userInfo reply.
                            uuid = jso["data"]["uuid"];
                            panel.gameObject.SetActive(false);
                            break;
                        }

                    case -1:
                    {
                            string error = jso["error"];
                            panel.ErrorPopup(error);
                            isLoginning = false;
                            break;
                    }
                    case -2:
                    {
                            SingletonDonDestoryMono<PopupManager>.Instance.PopupOpen(false, jso["error"], () =>
                            {
                                Application.Quit();
                            });
                            break;

                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }));
    }


    public static void SendToProgress(string fieldName)
    {
        // Guests send nothing. Other users post the field name as "object" to the same
        // game/prog/save endpoint that StageClear uses.
        if(!isGuestLogin)
        {
            SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(SendToProgressWeb(fieldName));

        }
    }

    static IEnumerator SendToProgressWeb(string fieldName)
    {
        WWWForm form = new WWWForm();
        form.AddField("userNo", userNo);
        form.AddField("gameNo", gameId);
        form.AddField("object", fieldName);
        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect("game/prog/save", form, (data) =>
        {
            try
            {
                var jso = JSON.Parse(data);
                int code = jso["code"];
                // Both codes are only logged, and a -1 reply is not retried.
                switch (code)
                {
                    case 1:
                        {
                            Debug.Log("엔터 필드 로그 보냄");
                            break;
                        }
                    case -1:
                        {
                            Debug.Log("엔터 필드 로그 보내기 값 -1");
                            break;
                        }


                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }));

    }

    //로그인
    public static void Login()
    {
        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(LoginWeb());
    }

    static IEnumerator LoginWeb()
    {
        string url = "";

        WWWForm form = new WWWForm();
        form.AddField("gameNo", gameId);
        // The user is identified only by uuid, with no id or password, so uuid must already hold
        // the deep-link or login value.
        form.AddField("uuid", uuid);
        url = "game/userInfo";

        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect(url, form, (data) =>
        {
            try
            {
                var jso = JSON.Parse(data);
                int code = jso["code"];
                switch (code)
                {
                    case 1:
                        {
                            isLogin = true;
                            userNo = jso["data"]["userNo"];
                            uuid = jso["data"]["uuid"];
                            // StartCoroutine runs LogTimeCo up to its first wait straight away, so
                            // the first game/over post goes out here, using the userNo assigned
                            // just above.
                            LogTime();
                            nickName = jso["data"]["userId"];
                            isFirstLogin = jso["firstLogin"];
                            if (jso["data"]["isGuest"].AsBool)
                            {
                                isGuestLogin = true;
                            }
                            else
                            {
                                isGuestLogin = false;
                            }
                            string end = jso["endTime"];
                            string st = jso["startTime"];
                            // The window is set only when both times are present. Each HH:mm
                            // string is joined to today's date, so "18:30" becomes today at 18:30.
                            // A value in another format throws into the catch below, leaving the
                            // start time unset if the end time failed.
                            if(end != null && st != null)
                            {

                                shutDownEndDateTime = DateTime.ParseExact(string.Format("{0:yyyy-MM-dd} {1}", DateTime.Now, end), "yyyy-MM-dd HH:mm", null);
                                shutDownStartDateTime = DateTime.ParseExact(string.Format("{0:yyyy-MM-dd} {1}", DateTime.Now, st), "yyyy-MM-dd HH:mm", null);
                            }

                        }
                        break;


                    case -1:
                        {
                            // A -1 reply shows the server error in a popup whose confirm quits the
                            // app.
                            SingletonDonDestoryMono<PopupManager>.Instance.PopupOpen(false, jso["error"],
                               () => { Application.Quit(); });
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }));
    }

    #endregion API


    #region Log
    //로그시간 체크중
    public static void LogTime()
    {
        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(LogTimeCo());
    }
    public static IEnumerator LogTimeCo()
    {
        // Runs for the life of the instance, reporting to game/over once every 60 seconds; nothing
        // inside it ends the loop.
        while (true)
        {
            QuitGame();
            yield return new WaitForSeconds(60);
        }
    }



    //로그체크 게임종료
    public static void QuitGame(bool isQuit = false)
    {
        // Does nothing until LoginWeb has stored a userNo.
        if (!string.IsNullOrEmpty(userNo))
        {
            SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(QuitGameWeb(isQuit));

        }
    }
    static IEnumerator QuitGameWeb(bool isQuit)
    {
        WWWForm form = new WWWForm();
        form.AddField("userNo", userNo);
        form.AddField("gameNo", gameId);
        form.AddField("uuid", uuid);
        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect("game/over", form, (data) =>
         {
             try
             {
                 var jso = JSON.Parse(data);
                 // The reply code is read but not acted on.
                 int code = jso["code"];
             }
             catch (Exception e)
             {
                 Debug.LogException(e);
             }
         }));

    }
    //게임종료
    private void OnApplicationQuit()
    {
        // Starts one more game/over report when the application quits.
        QuitGame();
    }
    

    #endregion end of log

    #region GameDataBinary
    /// <summary>
    /// Holds the most recently downloaded save. Download resets it to null before each attempt.
    /// </summary>
    public static byte[] binaryData;

    //마인크레프트만
    public static void Upload(byte[] binaryData)
    {
        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(UploadWeb(binaryData));
        
    }
    static IEnumerator UploadWeb(byte[] binaryData)
    {
        WWWForm form = new WWWForm();

        form.AddField("userNo", userNo);
        form.AddField("gameNo", gameId);
        // The bytes are sent as a multipart file field named "file" together with userNo and
        // gameNo. A reply code other than 1 is only logged.
        form.AddBinaryData("file", binaryData);


        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect("mc/save", form, (data) =>
        {
            try
            {
                var jsonNode = JSON.Parse(data);
                if (jsonNode["code"] == 1)
                {
                    Debug.Log("업로드 완료");
                }
                else
                {
                    Debug.Log("업로드 실패");
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }));
    }


    public static IEnumerator Download()
    {
        // Only after a successful game/userInfo login. The result is in binaryData once the
        // returned routine has ended; it stays null when the download failed.
        binaryData = null;
        if (isLogin)
        {
            yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(DownloadWeb());
        }
    }
    static IEnumerator DownloadWeb()
    {
        WWWForm form = new WWWForm();
        form.AddField("gameNo", gameId);
        form.AddField("userNo", userNo);

        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(DownLoadConnect("mc/download", form, (data) =>
        {
            try
            {
                // DownLoadConnect passes the whole request, so the raw response bytes are taken
                // instead of text.
                binaryData = data.downloadHandler.data;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }));

    }
    #endregion end of GameDataBinary

    public static string GetServerURL()
    {
        // Returns the bare server root, without the /api/ suffix that gameUrl adds.
        return serverUrl;
    }

    #region 기본 Connector

    //토큰 의미는 없고, 기본적으로 서버와 연결해줌.
    public static IEnumerator GameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction = null)
    {
        // A null form is replaced with an empty one so the POST is still sent.
        if (data == null)
            data = new WWWForm();

        using (UnityWebRequest request = UnityWebRequest.Post(gameUrl + path, data))
        {
            yield return request.SendWebRequest();
            if (request.result.Equals(UnityWebRequest.Result.ConnectionError) || request.result.Equals(UnityWebRequest.Result.ProtocolError)
                || request.result.Equals(UnityWebRequest.Result.DataProcessingError))
            {
                // Any of the three failure results passes the same form and callbacks into the
                // retry chain with a count of 1. action then runs only if a later attempt
                // succeeds.
                StartGameConnect(path, data, action, errorAction, 1);
            }
            else
            {
                // On success, action receives the body as text; JSON parsing is left to the
                // caller.
                action(request.downloadHandler.text);
            }

        }
    }
    //에러 카운트 , 1분 이상 통신 안될 때를 대비해서 60카운트마다
    static void StartGameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction, int errorCount)
    {
        // Each retry is a new coroutine started at once, with no delay between attempts.
        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GameConnect(path, data, action, errorAction, errorCount));
    }
    static IEnumerator GameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction, int errorCount)
    {
        using (UnityWebRequest request = UnityWebRequest.Post(gameUrl + path, data))
        {
            yield return request.SendWebRequest();
            if (request.result.Equals(UnityWebRequest.Result.ConnectionError) || request.result.Equals(UnityWebRequest.Result.ProtocolError)
                || request.result.Equals(UnityWebRequest.Result.DataProcessingError))
            {
                // The count grows by one per failed retry. This overload runs with counts 1
                // through 60, so 61 posts in all (the first request plus 60 retries) are made
                // before it gives up.
                if (++errorCount > 60)
                {
                    // After the last failure, errorAction receives the status field of the error
                    // body if one was passed. With none, as with every caller in this class, the
                    // request ends without any callback.
                    if (errorAction != null)
                    {
                        JSONNode errorJson = JSON.Parse(request.downloadHandler.text);
                        errorAction(errorJson["status"]);
                        yield break;
                    }
                }
                else
                {
                    StartGameConnect(path, data, action, errorAction, errorCount);
                }
            }
            else
            {
                action(request.downloadHandler.text);
            }

        }
    }

    public static IEnumerator TempGameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction = null)
    {
        if (data == null)
            data = new WWWForm();

        // Same flow as the public GameConnect but posting to a fixed host instead of gameUrl;
        // failures go into the same retry chain.
        using (UnityWebRequest request = UnityWebRequest.Post("http://203.0.113.10:8051/api/" + path, data))
        {
            yield return request.SendWebRequest();
            if (request.result.Equals(UnityWebRequest.Result.ConnectionError) || request.result.Equals(UnityWebRequest.Result.ProtocolError)
                || request.result.Equals(UnityWebRequest.Result.DataProcessingError))
            {
                StartGameConnect(path, data, action, errorAction, 1);
            }
            else
            {
                action(request.downloadHandler.text);
            }

        }
    }

    /// <summary>
    /// action runs only on success. Errors are not retried and errorAction is never called, so on
    /// failure binaryData keeps the null that Download set.
    /// </summary>
    public static IEnumerator DownLoadConnect(string path, WWWForm data, Action<UnityWebRequest> action, Action<string> errorAction = null)
    {
        using (UnityWebRequest request = UnityWebRequest.Post(gameUrl + path, data))
        {
            yield return request.SendWebRequest();
            // The nested checks mean action runs only when the result is none of the three error
            // kinds.
            if (!request.result.Equals(UnityWebRequest.Result.ConnectionError))
            {
                if (!request.result.Equals(UnityWebRequest.Result.ProtocolError))
                {
                    if (!request.result.Equals(UnityWebRequest.Result.DataProcessingError))
                    {
                        action(request);
                    }
                }
            }
        }
    }

    #endregion end of 기본 Connector

}
