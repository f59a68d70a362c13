/*
 * Quick slot that holds one field object taken from an inventory slot. OnTouchDown toggles this
 * slot as the single static Selected slot and plays or stops the shared particle effect.
 * Interaction uses the held object through the main avatar and spends its energy on success.
 * OnClick_TitleButton opens, switches or closes the inventory window on this slot's tab. The
 * static SelectTab keeps the last tab clicked, so clicking the same tab again closes an open
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeQuickSlot : DeBaseObject
    {
        public static DeQuickSlot Selected;
        public static eInstallType SelectTab;
        /// <summary>
        /// Shared by all slots and filled by the first slot to Awake while no live effects are held,
        /// using that slot's children; playEffect moves effect 0 under whichever slot is selected.
        /// </summary>
        private static ParticleSystem[] selectAnimEffects;

        public eInstallType CurrentTab = eInstallType.None;

        public DeDataInfo_FieldObject DataInfoFieldObject { get; set; }

        public Image ItemIconMainImage;
        public Image ItemIconOutlineImage;

        private bool _lock = false;

        public void Awake()
        {
            // Icons stay off until ChangeSlotData loads one.
            setActiveIconImage(false);

            // The array is also refilled when its first effect has been destroyed, since Unity
            // reports destroyed objects as null here.
            if (selectAnimEffects == null || 0 == selectAnimEffects.Length || null == selectAnimEffects[0])
            {
                selectAnimEffects = GetComponentsInChildren<ParticleSystem>(true);
            }
        }

        public async void ChangeSlotData(DeListItem_InvenSlot invenSlot)
        {
            DataInfoFieldObject = invenSlot.DataInfo;
            // The data is swapped before the await, so a touch during loading already uses the new
            // object.
            ItemIconMainImage.sprite = await JGuiHelper.LoadIconAsync(invenSlot.ItemIconName);
            setActiveIconImage(true);
        }

        private void setActiveIconImage(bool isActive)
        {
            ItemIconMainImage.enabled = isActive;

            if (null != ItemIconOutlineImage)
            {
                ItemIconOutlineImage.enabled = isActive;
            }
        }

        private void playEffect()
        {
            if (null == selectAnimEffects)
            {
                return;
            }

            // Only effect 0 is moved to this slot's centre and switched on; every effect is then
            // played.
            for (int i = 0; i < selectAnimEffects.Length; ++i)
            {
                if (0 == i)
                {
                    selectAnimEffects[i].transform.SetParent(transform);
                    selectAnimEffects[i].transform.localPosition = Vector3.zero;
                    selectAnimEffects[i].gameObject.SetActive(true);
                }

                selectAnimEffects[i].Play();
            }
        }

        private void stopEffect()
        {
            if (null == selectAnimEffects)
            {
                return;
            }

            for (int i = 0; i < selectAnimEffects.Length; ++i)
            {
                if (0 == i)
                {
                    // Effect 0 is switched off but stays under the slot it was last moved to.
                    selectAnimEffects[i].gameObject.SetActive(false);
                }

                selectAnimEffects[i].Stop();
            }
        }

        public async void Interaction()
        {
            if (true == _lock)
            {
                return;
            }

            if (null == DataInfoFieldObject)
            {
                return;
            }

            // This check runs before locking, so a slot without enough energy neither locks nor
            // spends.
            if (false == DataInfoFieldObject.IsValidEnergy(DeResourceManager.Instance.Energy))
            {
                return;
            }

            // The lock is held across the await, so further touches are dropped until the avatar's
            // result comes back.
            _lock = true;

            if (true == await DeClientInstance.MainAvatarController.TouchInputAsync(DataInfoFieldObject))
            {
                // Energy is spent only when the avatar accepts the touch, and not while a tutorial
                // is in progress.
                if (false == DeTutorialManager.Instance.IsProgress)
                {
                    DeResourceManager.Instance.Energy -= DataInfoFieldObject.ConsumeEnergy;
                }

                JEventHandler.ExecuteEvent("OnEvent_Interaction");
            }

            _lock = false;
        }

        public void OnClick_TitleButton()
        {
            DeWindow_Inventory window = DeWindow_Inventory.Instance;

            // Without a window instance, the world window opens the inventory on this tab. With
            // one, a click on the active window's current tab closes it, and any other tab
            // switches to that tab.
            if (null == window)
            {
                Window_DinoWorld.OnClick_Inventory(CurrentTab);
            }
            else
            {
                JSoundManager.Instance.PlayEffect("Click1.wav",0.6f);

                if (window.IsActive)
                {
                    if (SelectTab != CurrentTab)
                    {
                        window.OnTab(CurrentTab);
                    }
                    else
                    {
                        window.CloseWindow();
                    }
                }
                else
                {
                    window.OnTab(CurrentTab);
                    JSingleton<JWindowManager>.Instance.OpenWindow(window, 0f, 150f, false);
                }
            }

            // Set in every path, including closing, so the next click compares against this tab.
            SelectTab = CurrentTab;
        }

        public void OnTouchDown()
        {
            // Captured before Selected changes, so pressing the selected slot again clears it.
            DeQuickSlot pressedButton = Selected;

            // 현재 눌러진 버튼의 정보가 없으면 해제
            if (null == DataInfoFieldObject)
            {
                stopEffect();
                Selected = null;
                return;
            }

            // 현재 눌러진 버튼을 다시 눌렀으면 해제
            if (pressedButton == this)
            {
                stopEffect();
                Selected = null;
            }
            else
            {
                Selected = this;
                playEffect();
            }
        }

        public void OnTouchUp()
        {
        }
    }
}
