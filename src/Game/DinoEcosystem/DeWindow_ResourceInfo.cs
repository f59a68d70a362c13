/*
 * Shows a short popup naming a resource and its value, then fades it out and closes it. Init
 * restarts the timer at full opacity and fills the title and text from DeResourceManager. Update
 * advances the timer by DeRoot.DeltaTime, holds for two seconds, fades all three graphics over one
 * more second, then closes the window. While the window exists, the OnChangeRecoveryValue event
 * replaces the description text; the handler is registered in Awake and unregistered in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    using Zensator.Game.DinoEcosystem;

    public class DeWindow_ResourceInfo : JWindow_base
    {
        public Text TitleNameText;
        public Text DescText;
        public Image BackgroundImage;
        
        private eResourceType _resourceType;
        /// <summary>
        /// Seconds elapsed since Init, measured in DeRoot's time.
        /// </summary>
        private float _delay = 0;
        private const float showTime = 2.0f;
        /// <summary>
        /// Length of the fade after the hold period ends.
        /// </summary>
        private const float fadeOutDelay = 1.0f;  
        
        public override void Awake()
        {
            base.Awake();
            JEventHandler.RegisterEvent<eResourceType, float>("OnChangeRecoveryValue", OnChangeRecoveryValue);
        }
        
        public override void OnDestroy()
        {
            JEventHandler.UnregisterEvent<eResourceType, float>("OnChangeRecoveryValue", OnChangeRecoveryValue);
            
            base.OnDestroy();
        }
        
        
        /// <summary>
        /// Resetting _delay and alpha here restarts the hold and fade for a window that is shown
        /// again.
        /// </summary>
        public void Init(eResourceType resourceType)
        {
            _delay = 0;
            setColors(1.0f);
            
            _resourceType = resourceType;
            TitleNameText.text = resourceTypeToTitleName(_resourceType);
            DescText.text = resourceTypeToDesc(_resourceType);
        }
        
        public void Update()
        {   
            _delay += DeRoot.DeltaTime;

            if (showTime <= _delay)
            {
                // Time elapsed since the hold period ended. For example, _delay 2.25 gives 0.25
                // and an alpha of 0.75; from _delay 3 onward the window closes.
                float colorAlpha = _delay - showTime;

                if (fadeOutDelay <= colorAlpha)
                {
                    CloseWindow();
                }
                else
                {
                    setColors(Mathf.Max(0.0f, 1.0f - colorAlpha));
                }
            }
        }
        
        /// <summary>
        /// Runs for any resource type, whichever type the popup currently shows. For Energy, the
        /// per-minute value is scaled by TimeScale and truncated, so 1.5 at scale 2 gives 3. Plant
        /// and Animal get fixed labels instead of scores, and any other type sets the text to
        /// empty.
        /// </summary>
        public void OnChangeRecoveryValue(eResourceType resourceType, float value)
        {
            string desc = "";

            switch (resourceType)
            {
                case eResourceType.Energy:
                    desc = "1분당 " + ((int)(value * DeRoot.TimeScale)).ToString() + " 회복";             
                    break;
                case eResourceType.Plant:
                    desc = "식물 점수";
                    break;
                case eResourceType.Animal:
                    desc = "동물 점수";
                    break;
            }
            
            DescText.text = desc;
        }

        /// <summary>
        /// Maps a resource type to its title. A type outside the three cases yields an empty
        /// string.
        /// </summary>
        private string resourceTypeToTitleName(eResourceType resourceType)
        {
            string desc = "";

            switch (resourceType)
            {
                case eResourceType.Energy:
                    desc = $"자원 : 에너지";
                    break;
                case eResourceType.Plant:
                    desc = $"식물 점수";
                    break;
                case eResourceType.Animal:
                    desc = $"동물 점수";
                    break;
            }
            
            return desc;
        }
       
        /// <summary>
        /// Unlike the event handler, this shows the current Plant and Animal scores. Energy uses
        /// the same scaled, truncated per-minute formula.
        /// </summary>
        private string resourceTypeToDesc(eResourceType resourceType)
        {
            string desc = "";

            switch (resourceType)
            {
                case eResourceType.Energy:
                    desc = $"1분당 {(int)(DeResourceManager.Instance.RecoveryEnergy * DeRoot.TimeScale)} 회복";
                    break;
                case eResourceType.Plant:
                    desc = $"{DeResourceManager.Instance.PlantScore}";
                    break;
                case eResourceType.Animal:
                    desc = $"{DeResourceManager.Instance.AnimalScore}";
                    break;
            }
            
            return desc;
        }
        
        /// <summary>
        /// Changes only the alpha of each graphic and keeps its RGB, so fading does not alter the
        /// colours.
        /// </summary>
        private void setColors(float alpha)
        {
            {
                Color color = DescText.color;
                color.a = alpha;
                DescText.color = color;    
            }
            {
                Color color = TitleNameText.color;
                color.a = alpha;
                TitleNameText.color = color;    
            }
            {
                Color color = BackgroundImage.color;
                color.a = alpha;
                BackgroundImage.color = color;
            }
        }
    }

}
