/*
 * Provides the settings actions: choosing a quality level counted back from the end of Unity's
 * quality list, returning to the lobby scene, and quitting the app.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem 
{
    public class DeWindow_Setting : JWindow_base
    {
        public static DeWindow_Setting Instance = null;
        
        public override void Awake()
        {
            base.Awake();

            Instance = this;                
        }

        public void OnEnable()
        {    
                     
        }

        public override void OnDisable()
        {
            base.OnDisable();
        }
        
        
        public void OnClick_Quality(int quality)
        {
            // Number of quality levels defined in the project, not the index of the last level.
            int lastLevel = QualitySettings.names.Length;

            if (0 < lastLevel)
            {
                // Counts back from the last level. With 6 levels, Lower picks 3, Normal 4 and
                // Higher 5; with 2 levels, Lower and Normal both clamp to 0. Only Higher applies
                // expensive changes, unknown values pick level 0, and an empty quality list
                // changes nothing.
                switch ((eQuality)quality)
                {
                    case eQuality.Lower:
                        QualitySettings.SetQualityLevel(Mathf.Max(0, lastLevel - 3), false);
                        break;
                    case eQuality.Normal:
                        QualitySettings.SetQualityLevel(Mathf.Max(0, lastLevel - 2), false);
                        break;
                    case eQuality.Higher:
                        QualitySettings.SetQualityLevel(lastLevel - 1, true);
                        break;
                    default:
                        QualitySettings.SetQualityLevel(0, false);
                        break;
                }    
            }
            
        }
    
        public async void OnClick_MainLobby()
        {
            // Passes CloseWindow to the scene change and awaits it. Because the method is async
            // void, callers are not told when the change ends.
            await SceneManager.ChangeScene<DeScene_Lobby>(CloseWindow, null);
        }

        public void OnClick_AppQuit()
        {
            Application.Quit();
        }
        
        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav");

            base.OnClick_Close();
        }
    } 
}
