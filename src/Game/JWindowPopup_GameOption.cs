/*
 * Game option popup whose buttons open one of two fixed community web pages through
 * Application.OpenURL or apply the options when returning to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
public class JWindowPopup_GameOption : JWindow_base
{
	public GameObject onGamePad;
	public GameObject offGamePad;
	public GameObject onFixJoystick;
	public GameObject offFixJoystick;

	private static string facebookUrl = "https://www.facebook.com/ExampleGamePage";
	private static string naverCafeUrl = "http://cafe.naver.com/examplegamecafe";

	public override void Awake()
	{
		base.Awake();
	}

    /// <summary>
    /// Virtual so that a subclass supplies the apply step that OnClick_mainMenu runs.
    /// </summary>
    public virtual void ApplyOptions()
    {
    }

	public void OnClick_facebook()
	{
		Application.OpenURL(facebookUrl);
	}

	public void OnClick_naverCafe()
	{
		Application.OpenURL(naverCafeUrl);
	}

	public void OnClick_mainMenu()
	{
		ApplyOptions();
	}

	public void OnClick_FixJoyStick()
	{
	}

	public void OnClick_FreeJoyStick()
	{
	}

	public void TurnOnGamePad(bool active)
	{

	}

	public void TurnOffGamePad(bool active)
	{

	}

	public void TurnOnFixJoystick(bool active)
	{

	}

	public void TurnOffFixJoystick(bool active)
	{

	}
}
}
