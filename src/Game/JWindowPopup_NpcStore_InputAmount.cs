/*
 * Amount input popup for the NPC store with a keypad layout and a max-amount toggle; closing it
 * destroys PopupWindow rather than this component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
public class JWindowPopup_NpcStore_InputAmount : JWindow_base
{
    /// <summary>
    /// The order of ePad decides which PadButtons slot each key uses; Max is only the array length.
    /// </summary>
    public enum ePad{ Pad1, Pad2, Pad3, Pad4, Pad5, Pad6, Pad7, Pad8, Pad9, Pad0, Pad_Backspace, Pad_Clear, Max};

    private int ProductionAmount;
    private bool Option_CheckMaxAmount;
    
    public GameObject[] PadButtons = new GameObject[(int)ePad.Max];
    public GameObject[] CheckMaxAmount = new GameObject[2];    //최대>>0_Active, 취소>>1_Active
    public GameObject PopupWindow;

    public override void Awake()
    {
    }

    private void OnEnable()
    {
        
    }

    public override void CloseWindow()
    {
        // With no PopupWindow assigned, closing does nothing.
        if(null == PopupWindow)
        {
            return;
        }

        UnityEngine.Object.Destroy(PopupWindow);
    }
    public void SelectColorOff()
    {        
    }

    public void CheckOption_MaxAmount()
    {
        // Each toggle flips the flag and every CheckMaxAmount object's active state, so the two
        // objects stay opposite only if exactly one of them starts active.
        Option_CheckMaxAmount = !Option_CheckMaxAmount;
        foreach(var go in CheckMaxAmount)
        {            
            go.gameObject.SetActive(!go.gameObject.activeSelf);
        }
    }
}
}
