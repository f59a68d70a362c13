/*
 * Base data for anything that can sit in an inventory slot: owner, slot location and index, and a
 * cooldown timer that counts up from zero to MaxCoolTime. Subclasses supply identity and display
 * members; get-only base members left unoverridden yield null, 0 or false.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public abstract class JNetData_InvenSlotElement : JNetData
    {
        public virtual string Name {get;}
        public virtual long SlotID { get; }
        public long OwnerID;

        public float MaxCoolTime;
        public float CurrentCoolTime;
        public eInvenSlotLocation SlotLocation;
        public int SlotIndex;

        /// <summary>
        /// By default mana never falls short and the element counts as a set slot; JNetData_Skill
        /// overrides the mana check and JNetData_Item the set-slot check.
        /// </summary>
        public virtual bool IsUseMana(int iCurMP)
        {
            return true;
        }

        public virtual bool IsSetSlot()
        {
            return true;
        }

        public virtual bool IsTwoHandWeapon => false;

        public virtual bool IsOn { get; set; }

        public virtual string IconName { get; }
        public virtual string Desc { get; }
        public virtual bool SlotEnable { get; }

        public bool IsFullCoolTime => CurrentCoolTime >= MaxCoolTime;
        /// <summary>
        /// Example: MaxCoolTime 10 and CurrentCoolTime 2.5 give a ratio of 0.25 and a text of "7",
        /// the floor of the 7.5 seconds remaining.
        /// </summary>
        public float CoolTimeRatio => CurrentCoolTime / MaxCoolTime;
        public string CoolTimeText => Mathf.Floor(MaxCoolTime - CurrentCoolTime).ToString();
        public virtual eInvenSlotType SlotType => eInvenSlotType.None;

        public virtual void SetCoolTimeZero()
        {
            CurrentCoolTime = 0.0f;
        }
        
        public virtual void ResetCoolTime()
        {
            CurrentCoolTime = MaxCoolTime;
        }
        
        /// <summary>
        /// Adds Time.deltaTime only while the timer is below its max, so it must run once per
        /// frame; the last step may carry CurrentCoolTime past MaxCoolTime by up to one frame's
        /// delta.
        /// </summary>
        public void UpdateCoolTime()
        {
            if (IsFullCoolTime == false)
            {
                CurrentCoolTime += Time.deltaTime;
                if (CurrentCoolTime < 0.0f)
                {
                    CurrentCoolTime = 0.0f;
                }
            }
        }
    }
}
