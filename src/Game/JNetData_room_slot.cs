/*
 * Represents one slot in a game room: who entered it, their hero and nickname, and the slot's
 * state, type and index, with -1 ids marking an empty slot. Read and Write handle the base fields
 * first and then these six in the same order, so the two must change together.
 */
using System.IO;

namespace Zensator.Game
{
    public class JNetData_room_slot : JNetData_CustomGameData
	{
		public long						EnterHeroGUID			= -1;       // 슬롯에 입장한 Hero의 GUID
		public long						UserGUID				= -1;       // 슬롯에 입장한 유저의 GUID
		public string					EnterGamerNickName		= "";      // 슬롯 입장한 게이머의 닉네임
		public eGameRoomSlotState		SlotState				= eGameRoomSlotState.All;
		public eGameRoomSlotType		SlotType				= eGameRoomSlotType.All;

		// 슬롯 인덱스
		public int		SlotIndex;

		public JNetData_room_slot()
		{
			this.Reset();
		}

		/// <summary>
		/// Clears occupancy to -1 ids, an empty name and All for state and type; SlotIndex is left
		/// as it is, so a reset slot keeps its position.
		/// </summary>
		public virtual void Reset()
		{
			EnterHeroGUID			= -1;
			UserGUID				= -1;
			EnterGamerNickName		= "";
			SlotState				= eGameRoomSlotState.All;
			SlotType				= eGameRoomSlotType.All;
		}

		public override void Read(BinaryReader reader)
		{
			base.Read(reader);
			EnterHeroGUID			= reader.ReadInt64();
			UserGUID				= reader.ReadInt64();
			EnterGamerNickName		= reader.ReadString();
			// Enums travel as 32-bit ints and are cast back without a range check.
			SlotState				= (eGameRoomSlotState)reader.ReadInt32();
			SlotType				= (eGameRoomSlotType)reader.ReadInt32();
			SlotIndex				= reader.ReadInt32();
		}

		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);
			writer.Write(EnterHeroGUID);
			writer.Write(UserGUID);
			// BinaryWriter writes the string with a length prefix, which ReadString expects; a
			// null name would make Write throw.
			writer.Write(EnterGamerNickName);
			writer.Write((int)SlotState);
			writer.Write((int)SlotType);
			writer.Write(SlotIndex);
		}
    }
}
