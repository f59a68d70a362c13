/*
 * Popup holding inspector-set buttons for four players and a finish button, plus a selected-number
 * field starting at 0. Its enable and first-player click handlers have empty bodies.
 */
using System;
using Zensator;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.DreamCity
{

    public class PopUp_MayorVote : MonoBehaviour
    {
        public NSetting Setting = new NSetting();
        public int SelectNumber = 0;

        public void OnEnable()
        {
        }

        public void OnClickPlayer_1()
        {
        }
        [Serializable]
        public class NSetting
        {
            public Button Player1_Select;
            public Button Player2_Select;
            public Button Player3_Select;
            public Button Player4_Select;
            public Button VoteFinish;
        }
    }

}
