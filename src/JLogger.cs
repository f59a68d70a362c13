/*
 * Sends formatted messages to the Unity console through static methods. One shared switch,
 * ConsoleVisible, silences Write, WriteWarning and WriteFormat, but not WriteError,
 * EssentialWriteFormat or ColorWrite. Every message passes through string.Format, so literal
 * braces must be doubled, and a placeholder beyond the supplied arguments throws. The bool
 * overloads put a per-call condition in front of the matching method.
 */
using UnityEngine;

// A basic logging system that prints to the Unity console, with the ability
// to hide non-essential output.

public class JLogger
{
    #region Members
    /// <summary>
    /// Static, so changing it affects every caller at once; it defaults to true, so output shows
    /// until something turns it off.
    /// </summary>
    public static bool ConsoleVisible = true;
    #endregion

    #region Methods

	public static void Write(string log, params object[] args)
	{
		if (ConsoleVisible)
		{
			Debug.Log(string.Format(log, args));
		}    
	}

	public static void WriteWarning(string log, params object[] args)
	{
		if (ConsoleVisible)
		{
			Debug.LogWarning(string.Format(log, args));
		}
	}

    public static void WriteFormat(string log, params object[] args)
    {
        if (ConsoleVisible)
        {
            Debug.Log(string.Format(log, args));
        }
    }

    public static void WriteError(string log, params object[] args)
    {
		// Not gated by ConsoleVisible, so errors reach the console even when other output is
		// hidden.
		Debug.LogError(string.Format(log, args));
    }

    // Use this functions to log to the console even if the console is set to not visible
    public static void EssentialWriteFormat(string log, params object[] args)
    {
        Debug.Log(string.Format(log, args));
    }

    // Write in colour (can use Rich Text in Unity)
    public static void ColorWrite(eLogColor col, string log, params object[] args)
    {
        // Starts as the plain text, so a colour value without a case below is logged uncoloured.
        string text = log;
        switch (col)
        {
            case eLogColor.BLACK:
            text = "<color=black>" + log + "</color>";
            break;
            case eLogColor.RED:
            text = "<color=red>" + log + "</color>";
            break;
            case eLogColor.YELLOW:
            text = "<color=yellow>" + log + "</color>";
            break;
            case eLogColor.BLUE:
            text = "<color=blue>" + log + "</color>";
            break;
            case eLogColor.GRAY:
            text = "<color=gray>" + log + "</color>";
            break;
            case eLogColor.GREEN:
            text = "<color=green>" + log + "</color>";
            break;
            case eLogColor.CLEAR:
            text = "<color=clear>" + log + "</color>";
            break;
            case eLogColor.CYAN:
            text = "<color=cyan>" + log + "</color>";
            break;
        }
        // The colour tag is added before formatting, so the arguments land inside it; for example,
        // RED with "hp {0}" and 5 logs "<color=red>hp 5</color>".
        Debug.Log(string.Format(text, args));
    }

    public static void Write(bool flag, string log, params object[] args)
    {
        if (flag)
        {
            Write(log, args);
        }
    }

    public static void WriteWarning(bool flag, string log, params object[] args )
    {
        if (flag)
        {
            WriteWarning(log, args);
        }
    }

    public static void WriteError(bool flag, string log, params object[] args )
    {
        // Only the flag is checked here, and WriteError ignores ConsoleVisible, so a true flag
        // logs even when the console is hidden.
        if (flag)
        {
            WriteError(log, args);
        }
    }
    #endregion
}
