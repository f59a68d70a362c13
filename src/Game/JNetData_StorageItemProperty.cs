/*
 * Database-side item records and their conversion to JNetData_Item. Each converter starts from
 * JNetData_Item.Create and returns null when it does, then overwrites the instance fields from the
 * record, refills the cooldown from the data row, clears options and copies all five socket
 * values. The auction record folds three byte flags into the status bit field; the stored record
 * copies its Flag byte as is.
 */
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JDBData_ItemBase
    {
        public int ItemKey;
        public long SerialNo;
        public int CurrentDurability;
        public int CurrentStackCount;
        public int CurrentSealCount;
        public int EnchantRate;
        public int CustomColor;
        public int UsePeriod;
        public long DateEnd;
        public byte Flag;

        public bool IsSet()
        {
            // A SerialNo of 0 marks an empty record, unlike the net item, which tests ItemKey.
            return SerialNo != 0;
        }
    }

    public class JDBData_ItemOption
    {
        public int ItemOptionNo;
        public int ItemOptionValue1;
        public int ItemOptionValue2;
        public int ItemOptionValue3;
    }

    public class JDBData_ItemSocket
    {
        public int[] ItemSocket = new int[5];

        /// <summary>
        /// Example: sockets 3, 0, 0, 8, 0 give a count of 2 and a first empty index of 1;
        /// GetEmptySocket returns -1 only when all five are filled.
        /// </summary>
        public int GetSocketCnt()
        {
            int result = 0;
            for (int i = 0; i < 5; ++i)
            {
                if (ItemSocket[i] != 0)
                {
                    result = result + 1;
                }
            }
            return result;
        }

        public int GetEmptySocket()
        {
            for (int i = 0; i < 5; ++i)
            {
                if (ItemSocket[i] == 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public class JDBData_AuctionItemProperty
    {
        public int ItemKey;
        public int Duration;
        public int StackCount;
        public int ChargeCount;
        public byte Sealed;
        public byte Seized;
        public int EnforceCount;
        public int CustomColor;
        public int UsePeriod;
        public byte Enforceavle;
        public long ItemEndTime;
        public JDBData_ItemSocket ItemSocket;
        public List<JDBData_ItemOption> ItemOptions;

        /// <summary>
        /// ItemSocket must be set, since every socket value is read from it.
        /// </summary>
        public JNetData_Item Create(long itemUID)
        {
            JNetData_Item itemnetdata = JNetData_Item.Create(ItemKey, CustomColor, itemUID);
            if (null == itemnetdata)
                return null;

            // Each nonzero byte sets its bit, so Sealed 1 and Enforceavle 1 give SEALED |
            // ENCHANT_ABLE, with SIZED left clear.
            byte statusFlag = 0;
            if (0 != Sealed) statusFlag = (byte)((int)(statusFlag | (int)eITEM_STATUS_FLAG.SEALED));
            if (0 != Seized) statusFlag = (byte)((int)(statusFlag | (int)eITEM_STATUS_FLAG.SIZED));
            if (0 != Enforceavle) statusFlag = (byte)((int)(statusFlag | (int)eITEM_STATUS_FLAG.ENCHANT_ABLE));

            itemnetdata.ItemID = itemUID;
            itemnetdata.CurDurability = Duration;
            itemnetdata.CurStackCount = StackCount;
            itemnetdata.CurSealCount = ChargeCount;
            itemnetdata.EnchantLevel = EnforceCount;
            itemnetdata.AvailableTime = ItemEndTime;
            itemnetdata.StatusFlag = statusFlag;
            itemnetdata.CustomColor = CustomColor;
            itemnetdata.UsePeriod = UsePeriod;
            // Create leaves MaxCoolTime at zero, so this loads it from the row and fills the
            // timer.
            itemnetdata.ResetCoolTime();
            itemnetdata.SetBaseItemOption(true);

            for (int i = 0; i < ItemOptions.Count; ++i)
            {

            }

            for (int i = 0; i < 5; i++)
            {
                int option = ItemSocket.ItemSocket[i];
                itemnetdata.SetItemStoneSocket(i, option);
            }

            return itemnetdata;
        }
    }

    public class JDBData_ItemProperty : JDBData_ItemBase
    {
        public int ItemOptionCount;   // 아이템옵션 갯수
        /// <summary>
        /// Fixed 15 entries, all null at first; ItemOptionCount says how many leading entries are
        /// read and must not exceed 15.
        /// </summary>
        public JDBData_ItemOption[] ItemOptions = new JDBData_ItemOption[15];  // 옵션 단계
        public JDBData_ItemSocket ItemSocket;   // 아이템 정보

        public JNetData_Item CreateNetData()
        {
            JNetData_Item itemnetdata = JNetData_Item.Create(ItemKey, CustomColor, SerialNo);
            if (null == itemnetdata)
                return null;

            itemnetdata.ItemID = SerialNo;
            itemnetdata.CurDurability = CurrentDurability;
            itemnetdata.CurStackCount = CurrentStackCount;
            itemnetdata.CurSealCount = CurrentSealCount;
            itemnetdata.EnchantLevel = EnchantRate;
            itemnetdata.AvailableTime = DateEnd;
            // Flag is widened from a byte, so only the low eight bits of StatusFlag can come from
            // the record.
            itemnetdata.StatusFlag = Flag;
            itemnetdata.CustomColor = CustomColor;
            itemnetdata.UsePeriod = UsePeriod;
            itemnetdata.ResetCoolTime();
            itemnetdata.SetBaseItemOption(true);

            for (int i = 0; i < ItemOptionCount; ++i)
            {
                var itemOption = ItemOptions[i];
            }

            // Copies every socket into StoneSockets, which also has five entries.
            for (int i = 0; i < 5; i++)
            {
                int option = ItemSocket.ItemSocket[i];
                itemnetdata.SetItemStoneSocket(i, option);
            }

            return itemnetdata;
        }
    }
}
