/*
 * Pages through help entries, where each NHelpInfo pairs a sprite for MainImage with a description
 * object that is active only for the current page. OnEnable reads the page count and calls
 * RefreshData to draw the current page. OnClick_Prev and OnClick_Next move one page, keep the
 * buttons' interactable states and the "n / total" label in step, and swap which description is
 * active. _currentImageIndex is not reset on enable, so the window reopens on the page it was left
 * at.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_Help : JWindow_base
    {
        public static DeWindow_Help Instance = null;
        //////////////////////////////////////////////////////////////////////////////

        [Serializable]
        public class NHelpInfo
        {
            public Sprite Sprite;
            public GameObject Desc;
        }

        public NHelpInfo[] HelpInfos;

        public Image MainImage;
        public Button PrevButton;
        public Button NextButton;
        public Text Page;

        private int _currentImageIndex = 0;
        private int _maxImageCount = 0;

        //////////////////////////////////////////////////////////////////////////////

        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnEnable()
        {
            // Taken on each enable so the count follows HelpInfos.
            _maxImageCount = HelpInfos.Length;
            RefreshData();
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnDisable()
        {
            base.OnDisable();
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void RefreshData()
        {
            // Only disables buttons at the ends; the click handlers are what re-enable them.
            if (0 == _currentImageIndex) PrevButton.interactable = false;
            if (_currentImageIndex + 1 == _maxImageCount) NextButton.interactable = false;

            // All descriptions are hidden before the current one is shown, so exactly one is
            // active. HelpInfos needs at least one entry for the lookup below.
            foreach (NHelpInfo helpInfo in HelpInfos)
            {
                helpInfo.Desc.SetActive(false);
            }

            // The integer addition runs first, so index 2 of 5 pages reads "3 / 5".
            Page.text = _currentImageIndex + 1 + " / " + _maxImageCount;
            NHelpInfo helpInfo2 = HelpInfos[_currentImageIndex];
            MainImage.sprite = helpInfo2.Sprite;
            helpInfo2.Desc.SetActive(true);
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnClick_Prev()
        {
            int prevIndex = _currentImageIndex;

            // On the first page the index stays 0, but the label, sprite and description are still
            // redrawn.
            if (0 < _currentImageIndex)
            {
                --_currentImageIndex;
                NextButton.interactable = true;
            }

            Page.text = (_currentImageIndex + 1) + " / " + _maxImageCount;

            PrevButton.interactable = 0 != _currentImageIndex;

            MainImage.sprite = HelpInfos[_currentImageIndex].Sprite;

            if (0 <= prevIndex || prevIndex < _maxImageCount)
            {
                HelpInfos[prevIndex].Desc.SetActive(false);
            }
            HelpInfos[_currentImageIndex].Desc.SetActive(true);
        }
        //////////////////////////////////////////////////////////////////////////////
        public void OnClick_Next()
        {
            int prevIndex = _currentImageIndex;

            // Advances only below the last index. Example with 5 pages: from index 3 it moves to
            // 4, and Next becomes non-interactable because 5 < 5 is false.
            if (_currentImageIndex + 1 < _maxImageCount)
            {
                ++_currentImageIndex;
                PrevButton.interactable = true;
            }

            Page.text = (_currentImageIndex + 1) + " / " + _maxImageCount;
            NextButton.interactable = _currentImageIndex + 1 < _maxImageCount;

            MainImage.sprite = HelpInfos[_currentImageIndex].Sprite;

            if (0 <= prevIndex || prevIndex < _maxImageCount)
            {
                HelpInfos[prevIndex].Desc.SetActive(false);
            }
            HelpInfos[_currentImageIndex].Desc.SetActive(true);
        }
        //////////////////////////////////////////////////////////////////////////////
        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav", 0.6f);
            base.OnClick_Close();
        }
        //////////////////////////////////////////////////////////////////////////////
    }
}
