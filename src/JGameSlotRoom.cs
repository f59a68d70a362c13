/*
 * Declares a room variant that holds slot entries, each for one user, plus a master slot index.
 */
namespace Zensator
{
	public class JRoom_slot
	{
		public JUser _user;
	}

	public class JGameSlotRoom : JGameRoom
	{
		public JRoom_slot[] _room_slots;
		public int _master_slot_index;
	}
}
