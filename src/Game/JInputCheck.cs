/*
 * Names the bits of a 64-bit input mask that action-script branches are built from. Most constants
 * copy their value from an eInputState member, so the mask keeps that enum's bit layout. A few
 * conditions and the number keys use fixed bit positions instead, and the release of a number key
 * adds the top bit.
 */
namespace Zensator.Game
{
    /// <summary>
    /// Input tokens of an action-script branch (the Input attribute, e.g. "W+M1"), ORed into the
    /// branch's Input mask. Keys and conditions use the bits of eInputState: ShortClimb (CLIMBUP) is
    /// checked as IS_CONTROL_CLIMB_DOWN and WallClimb (CLIMBWALL) as IS_CONTROL_CLIMB_UP.
    /// </summary>
    public static class JInputCheck
    {
        /// <summary>
        /// These are const long values, so each is fixed at compile time and inlined into the code
        /// that uses it.
        /// </summary>
        public const long FORWARD = (long)eInputState.IS_UP;
        public const long FORWARDFORWARD = (long)eInputState.IS_UP_DOUBLE;
        public const long W_UP = (long)eInputState.IS_UP_UP;
        public const long BACKWARD = (long)eInputState.IS_DOWN;
        public const long BACKBACK = (long)eInputState.IS_DOWN_DOUBLE;
        public const long S_UP = (long)eInputState.IS_DOWN_UP;
        public const long LEFT = (long)eInputState.IS_LEFT;
        public const long LEFTLEFT = (long)eInputState.IS_LEFT_DOUBLE;
        public const long A_UP = (long)eInputState.IS_LEFT_UP;
        public const long RIGHT = (long)eInputState.IS_RIGHT;
        public const long RIGHTRIGHT = (long)eInputState.IS_RIGHT_DOUBLE;
        public const long D_UP = (long)eInputState.IS_RIGHT_UP;
        public const long Q = (long)eInputState.IS_ATTACK;
        public const long Q_UP = (long)eInputState.IS_ATTACK_RELEASE;
        public const long F = (long)eInputState.IS_ATTACK_SPECIAL;
        public const long F_UP = (long)eInputState.IS_ATTACK_SPECIAL_RELEASE;
        public const long E = (long)eInputState.IS_BLOCK;
        public const long R = (long)eInputState.IS_PICK;
        public const long SPACE = (long)eInputState.IS_DODGE;
        public const long SPACESPACE = (long)eInputState.IS_DODGE_DOUBLE;
        public const long SPACE_UP = (long)eInputState.IS_DODGE_UP;
        public const long SHIFT = (long)eInputState.IS_GUARD;
        public const long INSERT = (long)eInputState.IS_SKILL_CANCEL;
        public const long CAPSLOCK = (long)eInputState.IS_CAPSLOCK;
        public const long TAB = (long)eInputState.IS_TARGET_NEXT;
        public const long CUSTOM = (long)eInputState.IS_CUST0M_INPUT;
        public const long MOUSE1 = (long)eInputState.IS_LB;
        public const long MOUSE1_UP = (long)eInputState.IS_LB_UP;
        public const long MOUSE2 = (long)eInputState.IS_RB;
        public const long MOUSE2_UP = (long)eInputState.IS_RB_UP;
        public const long LAND = (long)eInputState.IS_LAND;
        public const long WALL = (long)eInputState.IS_WALL;
        public const long WATERSINK = (long)eInputState.IS_CONTROL_SINK_WATER;
        public const long HIT = (long)eInputState.IS_HIT;
        public const long CATCH = (long)eInputState.IS_GRAB;
        public const long NOCATCH = (long)eInputState.IS_NOCATCH;
        public const long BIGCATCH = (long)eInputState.IS_GRAB_LAST;
        public const long CASTING = (long)eInputState.IS_STATE_SKILL_CASTING;
        public const long NEARITEM = (long)eInputState.IS_NEAR_ITEM;
        public const long NEARPHYSICS = (long)eInputState.IS_NEARPHYSICS;
        public const long ROTATIONLEFT = (long)eInputState.IS_ANGLES_OR_LEFTMOST_OVER;
        public const long ROTATIONRIGHT = (long)eInputState.IS_ANGLES_OR_RIGHTMOST_OVER;
        public const long EVENT = (long)eInputState.IS_EVENT_ACTION;
        public const long ACTION = (long)eInputState.IS_ACTION;
        public const long TOGGLE = (long)eInputState.IS_TOGGLE;
        public const long PVALUE = (long)eInputState.IS_PLAYER_VARIABLE;
        public const long PTIMER = (long)eInputState.IS_PLAYER_TIMER;
        public const long CLIMBUP = (long)eInputState.IS_CONTROL_CLIMB_DOWN;
        public const long CLIMBWALL = (long)eInputState.IS_CONTROL_CLIMB_UP;
        // conditions with no eInputState name
        public const long DAMAGEHIT = 1L << 35;
        /// <summary>
        /// DEFHIT and DEFHITKO are adjacent bits 40 and 41, so a mask holding both is 3L &lt;&lt;
        /// 40.
        /// </summary>
        public const long DEFHIT = 1L << 40;
        public const long DEFHITKO = 1L << 41;
        // number keys: the main row and the keypad share a bit per digit; the release of a key adds bit 63
        public const long NUM0 = 1L << 53;
        public const long NUM1 = 1L << 54;
        public const long NUM2 = 1L << 55;
        public const long NUM3 = 1L << 56;
        public const long NUM4 = 1L << 57;
        public const long NUM5 = 1L << 58;
        public const long NUM6 = 1L << 59;
        public const long NUM7 = 1L << 60;
        public const long NUM8 = 1L << 61;
        public const long NUM9 = 1L << 62;
        /// <summary>
        /// Bit 63 is the sign bit of a long, so every *_UP number key is a negative value: NUM0_UP
        /// is (1L &lt;&lt; 53) | (1L &lt;&lt; 63).
        /// </summary>
        private const long KEY_UP = 1L << 63;
        /// <summary>
        /// A release keeps its digit's own bit, so a bitwise test for NUM0 alone is also true for
        /// NUM0_UP.
        /// </summary>
        public const long NUM0_UP = NUM0 | KEY_UP;
        /// <summary>
        /// Because every release shares bit 63, NUM1_UP | NUM2 and NUM1 | NUM2_UP are the same
        /// value, with bits 54, 55 and 63 set.
        /// </summary>
        public const long NUM1_UP = NUM1 | KEY_UP;
        public const long NUM2_UP = NUM2 | KEY_UP;
        public const long NUM3_UP = NUM3 | KEY_UP;
        public const long NUM4_UP = NUM4 | KEY_UP;
        public const long NUM5_UP = NUM5 | KEY_UP;
        public const long NUM6_UP = NUM6 | KEY_UP;
        public const long NUM7_UP = NUM7 | KEY_UP;
        public const long NUM8_UP = NUM8 | KEY_UP;
        public const long NUM9_UP = NUM9 | KEY_UP;
        /// <summary>
        /// KEYPAD and NUM constants are equal values, so they are interchangeable in any mask. A
        /// switch on these values cannot list KEYPAD5 and NUM5 as separate cases.
        /// </summary>
        public const long KEYPAD0 = NUM0;
        public const long KEYPAD1 = NUM1;
        public const long KEYPAD2 = NUM2;
        public const long KEYPAD3 = NUM3;
        public const long KEYPAD4 = NUM4;
        public const long KEYPAD5 = NUM5;
        public const long KEYPAD6 = NUM6;
        public const long KEYPAD7 = NUM7;
        public const long KEYPAD8 = NUM8;
        public const long KEYPAD9 = NUM9;
        /// <summary>
        /// Releases alias the same way, so KEYPAD0_UP equals NUM0_UP, bit 63 included.
        /// </summary>
        public const long KEYPAD0_UP = NUM0_UP;
        public const long KEYPAD1_UP = NUM1_UP;
        public const long KEYPAD2_UP = NUM2_UP;
        public const long KEYPAD3_UP = NUM3_UP;
        public const long KEYPAD4_UP = NUM4_UP;
        public const long KEYPAD5_UP = NUM5_UP;
        public const long KEYPAD6_UP = NUM6_UP;
        public const long KEYPAD7_UP = NUM7_UP;
        public const long KEYPAD8_UP = NUM8_UP;
        public const long KEYPAD9_UP = NUM9_UP;
    }
}
