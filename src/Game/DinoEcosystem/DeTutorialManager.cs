/*
 * Tracks which tutorials have run and pauses the game while one is shown. Awake registers every
 * type from ControllDesc up to Max and publishes itself as Instance. StartTutorial ignores unknown
 * or completed types, sets the time scale to 0 and, for ControllDesc, opens the tutorial window in
 * yes/no mode and marks IsProgress. CompleteTutorial and SkipTutorials clear IsProgress and
 * restore the time scale to 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeTutorialManager : MonoBehaviour
    {
        public static DeTutorialManager Instance;
        private bool _lock;
        private List<eTutorialType> _allTutorials = new List<eTutorialType>();
        private List<eTutorialType> _completeTutorials = new List<eTutorialType>();
        public bool IsProgress { get; set; }
        public List<eTutorialType> CompleteTutorials
        {
            get { return _completeTutorials; }
        }

        public void Awake()
        {
            Instance = this;

            // This relies on the enum values being contiguous from ControllDesc up to Max; Max
            // itself is not added.
            for (eTutorialType type = eTutorialType.ControllDesc; type < eTutorialType.Max; ++type)
            {
                _allTutorials.Add(type);
            }
        }

        public async void StartTutorial(eTutorialType tutorialType)
        {
            if (true == _lock)
            {
                return;
            }

            if (false == _allTutorials.Contains(tutorialType))
            {
                return;
            }

            if (true == _completeTutorials.Contains(tutorialType))
            {
                return;
            }

            _lock = true;

            // The time scale drops to 0 for every accepted type, but only ControllDesc opens a
            // window and sets IsProgress.
            DeRoot.TimeScale = 0f;

            if (eTutorialType.ControllDesc == tutorialType)
            {
                DeWindow_Tutorial window = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DeWindow_Tutorial>(true);

                window.ChangePopupType(DeWindow_Tutorial.ePopupType.YesNo);

                IsProgress = true;
            }

            _lock = false;
        }

        public void CompleteTutorial(eTutorialType tutorialType)
        {
            // A repeated completion is ignored and leaves the time scale as it is.
            if (false == _completeTutorials.Contains(tutorialType))
            {
                _completeTutorials.Add(tutorialType);

                IsProgress = false;
                DeRoot.TimeScale = 1f;
            }
        }

        public void SkipTutorials()
        {
            _completeTutorials.Clear();

            for (eTutorialType type = eTutorialType.ControllDesc; type < eTutorialType.Max; ++type)
            {
                _completeTutorials.Add(type);
            }

            IsProgress = false;
            DeRoot.TimeScale = 1f;
        }
    }
}
