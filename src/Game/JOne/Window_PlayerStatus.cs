/*
 * Player status window that fills its texts from the client's avatar data each time it is enabled.
 * Update calls syncroStatusInfo every frame. Because setDat is async void, a non-empty icon name
 * delays the text writes until the sprite load completes; with no icon the method runs through at
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindowPopup_HeroInfo : JWindow_base
    {

    }

    public class JWindow_PlayerStatus : JWindow_base
    {
        public Image HeroIconImage;
        public Text HeroNameText;
        public Text LvText;
        public Text HeroInfoText;
        public Text HpText;
        public Text MpText;
        public Text WeightText;
        public Text PlayTimeText;

        public void OnEnable()
        {
            setDat();
        }

        void Update()
        {
            syncroStatusInfo();
        
        }

        async void setDat()
        {
            var data = JNetDataCenter.ClientInstance.NetMyAvatar.DataInfo;
            var stat = data.DefaultStat;
            
            // With an empty icon name the current sprite is left unchanged and there is no await.
            if (!string.IsNullOrEmpty( data.Icon))
                HeroIconImage.sprite = await JAssetManager.LoadAsync<Sprite>(data.Icon, false);
               
            
            // Current and maximum values both come from DefaultStat, so the text reads as a full
            // bar: HP 120 shows "120 / 120".
            int hp = stat.HP;
            int maxHp = stat.HP;
            int mp = stat.MP;
            int maxMp = stat.MP;
            

            HeroNameText.text = data.DisplayName;
            LvText.text = data.Level.ToString();
            HeroInfoText.text = data.Desc;
            HpText.text = hp.ToString() + " / " + maxHp.ToString();
            MpText.text = mp.ToString() + " / " + maxMp.ToString();
            WeightText.text = "현재 가방무게 / 맥스 가방무게";
        }

        void syncroStatusInfo()
        {

        }


    }
}
