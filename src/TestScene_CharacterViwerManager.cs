/*
 * Shows one character at a time from the children of ChLst and keeps the camera on that
 * character's preset view. Awake builds one labelled list entry per character, and Start shows the
 * first character. KeyCheck toggles the panels, cycles characters with the arrow keys and
 * re-applies the preset on Return, while list clicks select characters by label. The current
 * character is the first active child of ChLst, and each selection passes its name to
 * SetCameraTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestScene_CharacterViwerManager : MonoBehaviour
{
    public GameObject ChLst;
    public GameObject ChLst_ScrollView;
    public GameObject ChLst_Content;
    public GameObject ChLst_Item;
    public GameObject MainCamera;
    public GameObject ViewerInfo;

    private List<GameObject> characterList = new List<GameObject>();
    /// <summary>
    /// Characters already shifted by SetPC_Ch; because HashSet.Add returns false on a repeat, each
    /// object is shifted at most once.
    /// </summary>
    private HashSet<GameObject> shiftedPC_Ch = new HashSet<GameObject>();

    private void Awake()
    {
        for (int i = 0; i < ChLst.transform.childCount; ++i)
        {
            GameObject childObject = ChLst.transform.GetChild(i).gameObject;
            characterList.Add(childObject);
            string childName = childObject.name;
            // item is the template itself, not a copy: its label is rewritten before each
            // Instantiate, so each clone carries its own name while the template keeps the last
            // one.
            GameObject item = ChLst_Item;
            item.transform.GetChild(0).gameObject.GetComponent<Text>().text = childName;
            Object.Instantiate(item, ChLst_Content.transform);
        }

        // Clones copy the template's active state, so this makes every entry under ChLst_Content
        // visible.
        for (int i = 0; i < ChLst_Content.transform.childCount; ++i)
        {
            ChLst_Content.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    void Start()
    {
        // Child 0 is activated without hiding the others, so the scan below always stops at index
        // 0.
        ChLst.transform.GetChild(0).gameObject.SetActive(true);

        string name = "";
        for (int i = 0; i < ChLst.transform.childCount; ++i)
        {
            GameObject childObject = ChLst.transform.GetChild(i).gameObject;
            if (childObject.activeSelf)
            {
                name = childObject.name;
                break;
            }
        }
        MainCamera.GetComponent<TestScene_CameraController>().SetCameraTransform(name);
    }

    void Update()
    {
        KeyCheck();
    }

    public void KeyCheck()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (ViewerInfo.activeSelf)
            {
                ViewerInfo.SetActive(false);
            }
            else
            {
                ViewerInfo.SetActive(true);
            }
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            if (ChLst_ScrollView.activeSelf)
            {
                ChLst_ScrollView.SetActive(false);
            }
            else
            {
                ChLst_ScrollView.SetActive(true);
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            int nChildCount = ChLst.transform.childCount;
            // Only the first active child is hidden; any later active children stay visible.
            int nBeforeNum = -1;
            int nCurNum = -1;
            for (int i = 0; i < nChildCount; ++i)
            {
                if (ChLst.transform.GetChild(i).gameObject.activeSelf)
                {
                    ChLst.transform.GetChild(i).gameObject.SetActive(false);
                    nBeforeNum = i;
                    break;
                }
            }

            // Wraps below zero: with 5 children and child 0 active, child 4 is next. With none
            // active, nBeforeNum stays -1, so -2 also wraps to the last child.
            nCurNum = nBeforeNum - 1;
            if (nCurNum < 0)
            {
                nCurNum = nChildCount - 1;
            }

            GameObject setObj = ChLst.transform.GetChild(nCurNum).gameObject;
            setObj.SetActive(true);
            MainCamera.GetComponent<TestScene_CameraController>().SetCameraTransform(setObj.name);
        }


        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            int nChildCount = ChLst.transform.childCount;
            int nBeforeNum = -1;
            int nCurNum = -1;
            for (int i = 0; i < nChildCount; ++i)
            {
                if (ChLst.transform.GetChild(i).gameObject.activeSelf)
                {
                    ChLst.transform.GetChild(i).gameObject.SetActive(false);
                    nBeforeNum = i;
                    break;
                }
            }

            // Wraps past the end: with 5 children and child 4 active, 5 becomes 0. With none
            // active, -1 + 1 picks child 0.
            nCurNum = nBeforeNum + 1;
            if (nCurNum >= nChildCount)
            {
                nCurNum = 0;
            }

            GameObject setObj = ChLst.transform.GetChild(nCurNum).gameObject;
            setObj.SetActive(true);
            MainCamera.GetComponent<TestScene_CameraController>().SetCameraTransform(setObj.name);
        }

        // Re-applies the current character's preset, putting a freely moved camera back.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            string name = "";
            for (int i = 0; i < ChLst.transform.childCount; ++i)
            {
                GameObject childObject = ChLst.transform.GetChild(i).gameObject;
                if (childObject.activeSelf)
                {
                    name = childObject.name;
                    break;
                }
            }
            MainCamera.GetComponent<TestScene_CameraController>().SetCameraTransform(name);
        }
    }

    void SetPC_Ch(GameObject go)
    {
        if (!shiftedPC_Ch.Add(go))
            return;

        // GetChild is indexed directly, so go needs at least two children and its first child
        // needs at least three. The world height of that third grandchild is added to every child
        // of the second child: a height of 0.3 moves a child at y 1.0 to 1.3.
        var ch = go.transform.GetChild(1).gameObject;
        var skirt = go.transform.GetChild(0).GetChild(2).gameObject;

        if (skirt != null)
        {
            for (int i = 0; i < ch.transform.childCount; i++)
            {
                var y = skirt.transform.position.y;
                var vec = ch.transform.GetChild(i).transform.position;
                vec.y += y;
                ch.transform.GetChild(i).transform.position = vec;
            }
        }
    }

    public void OnClick_ChLstItem(Text text)
    {
        // The shift is applied on the first click of each PC_ entry only, so repeated clicks do not add up.
        if (text.text.Contains("PC_"))
        {
            GameObject go = null;
            // Finds the first ChLst child whose name equals the label exactly; the "PC_" substring
            // only decides whether this search runs.
            for (int i = 0; i < ChLst.transform.childCount; ++i)
                if (ChLst.transform.GetChild(i).gameObject.name == text.text)
                {
                    go = ChLst.transform.GetChild(i).gameObject;
                    break;
                }

            if (null != go)
                SetPC_Ch(go);
        }

        // Activates every character whose name equals the label and hides the rest, so a label
        // that matches no character hides them all.
        foreach (var ch in characterList)
        {
            if (ch.name == text.text)
            {
                ch.SetActive(true);
            }
            else
            {
                ch.SetActive(false);
            }
        }

        MainCamera.GetComponent<TestScene_CameraController>().SetCameraTransform(text.text);
    }
}
