/*
 * At launch, scans the command-line arguments for one that begins with fileName followed by "://".
 * It takes that argument's uuid query parameter and stores it in NetworkManager.uuid for the later
 * login. When no argument yields a uuid, a popup with no cancel button quits the app on confirm.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Web;
public class DeepLinkManager : MonoBehaviour
{
    [Header("실행파일명 작성(소문자)")]
    [SerializeField]
    private string fileName;

    string uuid;
    private void Start()
    {

        string[] commandLineArgs = System.Environment.GetCommandLineArgs();

        foreach (var arg in commandLineArgs)
        {
            // Every matching argument overwrites uuid, so the last match decides the value checked
            // below.
            if (arg.StartsWith(fileName + "://"))
            {
                uuid = GetQueryParameter(arg, "uuid");
                DeepLinkHandle(uuid);
                Debug.LogWarning("안녕하세요");
            }

        }
        if (string.IsNullOrEmpty(uuid))
        {
            SingletonDonDestoryMono<PopupManager>.Instance.PopupOpen(false, "로그인이 필요한 서비스입니다.\r\n올바른 방법으로 실행해 주세요",
                () => { Application.Quit(); });
        }

    }
    string GetQueryParameter(string url, string key)
    {
        try
        {
            // Only the query string is read, so an argument ending in "?uuid=abc" yields "abc". A
            // missing key gives null, and a string that is not a valid URI is logged and also
            // gives null.
            System.Uri uri = new System.Uri(url);
            System.Collections.Specialized.NameValueCollection queryParams = HttpUtility.ParseQueryString(uri.Query);
            return queryParams[key];
        }
        catch (System.Exception e)
        {
            Debug.LogError("URL 파싱 중 오류 발생: " + e.Message);
            return null;
        }
    }

    void DeepLinkHandle(string uuid)
    {
        // A null uuid leaves NetworkManager.uuid at whatever it held before.
        if (uuid != null)
        {
            NetworkManager.uuid = uuid;
        }
    }
}
