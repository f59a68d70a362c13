/*
 * Drives a HUD's name label and two-layer HP bar for the pawn found above the HUD target. After
 * the HUD initialization event, it copies the nickname and HP ratio and subscribes to the pawn's
 * damage event. Each LateUpdate eases the main bar toward the current ratio. After damage, the
 * tracking bar is held for half a second and then eased down to the main bar. If the pawn is
 * missing or no longer alive, the HUD is destroyed.
 */
using Zensator;
using UnityEngine;
using UnityEngine.UI;
using Zensator.Network;
using Zensator.Game;
using System;
using TMPro;

namespace Zensator.Game
{
    public class JHudAvatarBaseInfo : JWindow_base
    {
        [Serializable]
        public class NSetting
        {
            public TextMeshProUGUI Name;
            public Image TrackingHp;
            public Image MainHp;
        }
        protected JHeadUpDisplay _hud;
        protected JGamePawn _gamePawn;

        /// <summary>
        /// Seconds since the last damage event; the tracking bar starts moving only after this
        /// exceeds 0.5.
        /// </summary>
        protected float _trackingDelay;
        protected bool _isDamage;

        public NSetting Setting = new NSetting();

        public override void Awake()
        {
            base.Awake();
            _hud = gameObject.GetComponent<JHeadUpDisplay>();    
        }

        public void SetAvatarInfo(bool showName, bool showHp)
        {
            // The HUD stays shown if either part is requested; the two flags are not stored.
            _hud.IsShow = showName || showHp;
        }

        public void OnEnable()
        {
            JEventHandler.RegisterEvent(_hud, "OnHeadUpDisplayInitialized", OnHeadUpDisplayInitialized);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            JEventHandler.UnregisterEvent(_hud, "OnHeadUpDisplayInitialized", OnHeadUpDisplayInitialized);

            if (null != _gamePawn)
            {
                JEventHandler.UnregisterEvent(_gamePawn, "OnDamage", OnDamage);
            }
        }

        public void OnHeadUpDisplayInitialized()
        {
            _gamePawn = _hud.TargetTM.GetComponentInParent<JGamePawn>();

            if (null == _gamePawn) { return; }

            Setting.Name.text = _gamePawn.Nickname;
            // Both bars start at the same fill, so no drain is shown for health lost before
            // initialization.
            Setting.TrackingHp.fillAmount = Setting.MainHp.fillAmount = _gamePawn.HP / _gamePawn.MaxHP;    

            JEventHandler.RegisterEvent(_gamePawn, "OnDamage", OnDamage);
        }

        public void OnDamage()
        {
            if (null == _gamePawn) { return; }

            Setting.Name.text = _gamePawn.Nickname;
            _isDamage = true;
            // Resetting the delay on every hit keeps the tracking bar held while damage keeps
            // arriving.
            _trackingDelay = 0;
        }

        public void LateUpdate()
        {
            // This also fires before initialization has found a pawn, because _gamePawn is still
            // null then.
            if(null == _gamePawn || false == _gamePawn.IsLive)
            {
                _hud.Destroy();
                return;
            }

            float delta = Time.deltaTime;
            // The factor is delta * 5; at 60 fps that is about 0.083, so each frame closes roughly
            // 8% of the remaining gap.
            Setting.MainHp.fillAmount = Mathf.Lerp(Setting.MainHp.fillAmount, _gamePawn.HP / _gamePawn.MaxHP, delta * 5);

            if (_isDamage)
            {
                _trackingDelay += delta;
                if (0.5f < _trackingDelay)
                {
                    Setting.TrackingHp.fillAmount = Mathf.Lerp(Setting.TrackingHp.fillAmount, Setting.MainHp.fillAmount, delta * 10);                    
                    // The bar snaps to the main bar once it catches up, because Lerp approaches
                    // the target but may never reach it exactly.
                    if (Setting.TrackingHp.fillAmount <= Setting.MainHp.fillAmount)
                    {
                        _isDamage = false;
                        _trackingDelay = 0;
                        Setting.TrackingHp.fillAmount = Setting.MainHp.fillAmount;
                    }
                }
            }
        }
    }
}
