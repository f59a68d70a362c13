/*
 * Login form that holds the id and password inputs read by NetworkManager's app login, shows
 * server error text, toggles password masking and validates strings by length and character class.
 * It hides itself on its first Awake and empties both inputs each time it is enabled. CheckString
 * reports why a string failed only through the log and returns false at the first failed rule.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Globalization;

public class LogInPanel : MonoBehaviour
{
    public InputField idInput;
    public InputField passwordInput;

    [SerializeField]
    private Text errorText;
    [SerializeField]
    private GameObject errorObject;
    [SerializeField]
    private Button loginButton;
    [SerializeField]
    private Button guestButton;
    [SerializeField]
    private Button viewPassword;
    
    [SerializeField]
    private bool isViewPW;
    private void Awake()
    {
        // Deactivates itself on Awake, so the panel appears only when other code activates it.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Both inputs are emptied on every enable, so a reopened panel never shows the previous
        // attempt.
        idInput.text = passwordInput.text = string.Empty;
    }

    public void GameExit()
    {
        Application.Quit();
    }

    public void ErrorPopup(string error)
    {
        errorText.text = error;
        if(!errorObject.activeSelf)
        {
            errorObject.SetActive(true);
        }
    }

    public void ViewPassWord(bool isView)
    {
        if (!string.IsNullOrEmpty(passwordInput.text))
        {
            // isView true masks the text (Password) and false shows it (Standard). isViewPW is
            // left as the opposite of isView, and nothing changes while the field is empty.
            passwordInput.contentType = isView ? InputField.ContentType.Password : InputField.ContentType.Standard;
            passwordInput.ForceLabelUpdate();

            isViewPW = !isView;
        }

    }

    //허용할 숫자(true/false), 공백(true/false), 특수문자(true/false), 한국어(true/false), 스트링, 최소길이, 최대길이
    public bool CheckString(bool number, bool space, bool specialCharacters, bool koreaLanguage, string text,int min,int max)
    {
        
        // Length limits are inclusive: with min 4 and max 12, "abc" fails and "abcd" passes.
        if (min > text.Length || max < text.Length)
        {
            Debug.Log("해당 문자는 너무 작습니다.(큽니다)");
            return false;
        }
        if (!space)
        {
            if (text.Any(x => char.IsWhiteSpace(x)))
            {
                Debug.Log("해당 문자는 공백을 포함하고 있습니다.");
                return false;
            }
        }
        if (!specialCharacters)
        {
            // Anything other than a letter, digit or whitespace counts as special, so '_' or '@'
            // fails, while Hangul passes because it is made of letters.
            if (ContainsSpecialCharacter(text))
            {
                Debug.Log("특수문자는 사용할 수 없습니다.");
                return false;
            }
        }
        if (!number) 
        {
            // Only the ASCII digits 0 to 9 are checked, with one Contains call per digit.
            for(int i = 0; i <= 9; i++)
            {
                if (text.Contains(i.ToString()))
                {
                    Debug.Log("숫자는 사용할 수 없습니다.");
                    return false;
                }
            }
        }
        if (!koreaLanguage)
        {
            char[] charArray = text.ToCharArray();

            foreach (char c in charArray)
            {
                // OtherLetter covers Hangul syllables but also CJK ideographs and other caseless
                // scripts, so those are rejected too. Latin letters are not OtherLetter and pass.
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.OtherLetter) 
                {
                    Debug.Log("한국어는 사용할 수 없습니다.");
                    return false;
                }
            }
        }

        return true;
    }

    private bool ContainsSpecialCharacter(string input)
    {
        foreach (char c in input)
        {
            // 문자열에 알파벳, 숫자 또는 공백이 아닌 경우
            if (!char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c))
            {
                return true; // 특수 문자가 포함된 경우 true
            }
        }
        return false; // 특수 문자가 포함되지 않은 경우 false
    }
}
