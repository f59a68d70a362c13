/*
 * Wraps a JNetData_InvenSlotElement and forwards slot type, ID, state, location and cooldown
 * members to it. Most members are virtual so that subclasses can supply their own values.
 */
namespace Zensator.Game
{
    public class JInvenSlotElement
    {
        /// <summary>
        /// Every member reads or writes through this field, and the parameterless constructor
        /// leaves it null. A subclass built that way must assign it before any member is used.
        /// </summary>
        protected JNetData_InvenSlotElement _netInvenSlot;

        public virtual eInvenSlotType SlotType
        {
            get { return _netInvenSlot.SlotType; }
        }

        public virtual long SlotID
        {
            get { return _netInvenSlot.SlotID; }
        }

        public virtual bool IsUseMana(int iCurMP) { return _netInvenSlot.IsUseMana(iCurMP); }
        public virtual bool IsSetSlot() { return _netInvenSlot.IsSetSlot(); }

        public virtual bool IsTwoHandWeapon { get { return _netInvenSlot.IsTwoHandWeapon; } }

        public virtual bool IsOn
        {
            get { return _netInvenSlot.IsOn; }
            set { _netInvenSlot.IsOn = value; }
        }

        public virtual eInvenSlotLocation SlotLocation
        {
            get { return _netInvenSlot.SlotLocation; }
            set { _netInvenSlot.SlotLocation = value; }
        }

        public virtual int SlotIndex
        {
            get { return _netInvenSlot.SlotIndex; }
            set { _netInvenSlot.SlotIndex = value; }
        }

        public virtual float MaxCoolTime
        {
            get { return _netInvenSlot.MaxCoolTime; }
            set { _netInvenSlot.MaxCoolTime = value; }
        }

        public virtual float CurrentCoolTime
        {
            get { return _netInvenSlot.CurrentCoolTime; }
            set { _netInvenSlot.CurrentCoolTime = value; }
        }

        /// <summary>
        /// IsFullCoolTime, CoolTimeRatio, CoolTimeText and the three cooldown methods are not
        /// virtual. They always go to _netInvenSlot, even when a subclass overrides MaxCoolTime or
        /// CurrentCoolTime.
        /// </summary>
        public bool IsFullCoolTime
        {
            get { return _netInvenSlot.IsFullCoolTime; }
        }

        public float CoolTimeRatio
        {
            get { return _netInvenSlot.CoolTimeRatio; }
        }

        public string CoolTimeText
        {
            get { return _netInvenSlot.CoolTimeText; }
        }

        public void SetCoolTimeZero()
        {
            _netInvenSlot.SetCoolTimeZero();
        }

        public void ResetCoolTime()
        {
            _netInvenSlot.ResetCoolTime();
        } 

        public void UpdateCoolTime()
        {
            _netInvenSlot.UpdateCoolTime();
        } 
            
        public JInvenSlotElement() { }
        public JInvenSlotElement(JNetData_InvenSlotElement netInvenSlot) { _netInvenSlot = netInvenSlot; }
    }
}
