/*
 * Base slot list item: NetData casts the stored value and yields null when it is not an inventory
 * element, and StartDrag permits every drag unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JListItem_InvenSlot : JListItem_base
    {
        public JNetData_InvenSlotElement NetData { get { return _netdata_value as JNetData_InvenSlotElement; } }

        internal virtual void SetData(JNetData_InvenSlotElement netItem, bool updateNetData)
        {
            _netdata_value = netItem;
          
        }

        internal virtual bool StartDrag()
        {
            return true;
        }

    }
}
