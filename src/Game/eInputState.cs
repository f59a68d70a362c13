using System;

namespace Zensator.Game
{
    /// <summary>
    /// Bits of an action-script input state: GetNowInputState sets the key bits of the frame, a
    /// branch's Input mask (JInputCheck, same bits) names the keys and conditions it needs.
    /// </summary>
    [Flags]
    public enum eInputState : long
    {
        // keys and buttons of this frame (bits 0-29, the 0x3fffffff part a branch compares with the input)
        IS_UP = 1L << 0,
        IS_DOWN = 1L << 1,
        IS_UP_DOUBLE = 1L << 2,
        IS_DOWN_DOUBLE = 1L << 3,
        IS_UP_UP = 1L << 4,
        IS_DOWN_UP = 1L << 5,
        IS_LEFT = 1L << 6,
        IS_RIGHT = 1L << 7,
        IS_LEFT_DOUBLE = 1L << 8,
        IS_RIGHT_DOUBLE = 1L << 9,
        IS_LEFT_UP = 1L << 10,
        IS_RIGHT_UP = 1L << 11,
        IS_ATTACK = 1L << 12,
        IS_ATTACK_RELEASE = 1L << 13,
        IS_ATTACK_SPECIAL = 1L << 14,
        IS_ATTACK_SPECIAL_RELEASE = 1L << 15,
        IS_BLOCK = 1L << 16,
        IS_PICK = 1L << 17,
        IS_DODGE = 1L << 18,
        IS_DODGE_DOUBLE = 1L << 19,
        IS_DODGE_UP = 1L << 20,
        IS_GUARD = 1L << 21,
        IS_SKILL_CANCEL = 1L << 22,
        IS_CAPSLOCK = 1L << 23,
        IS_TARGET_NEXT = 1L << 24,
        IS_CUST0M_INPUT = 1L << 25,
        IS_LB = 1L << 26,
        IS_LB_UP = 1L << 27,
        IS_RB = 1L << 28,
        IS_RB_UP = 1L << 29,
        // conditions a branch asks for (bits 30 and up), each checked by its own test
        IS_CONTROL = 1L << 30,
        IS_LAND = 1L << 31,
        IS_WALL = 1L << 32,
        IS_CONTROL_SINK_WATER = 1L << 33,
        IS_HIT = 1L << 34,
        IS_GRAB = 1L << 36,
        IS_NOCATCH = 1L << 37,
        IS_GRAB_LAST = 1L << 38,
        IS_STATE_SKILL_CASTING = 1L << 39,
        IS_NEAR_ITEM = 1L << 42,
        IS_NEARPHYSICS = 1L << 43,
        IS_ANGLES_OR_LEFTMOST_OVER = 1L << 44,
        IS_ANGLES_OR_RIGHTMOST_OVER = 1L << 45,
        IS_EVENT_ACTION = 1L << 46,
        IS_ACTION = 1L << 47,
        IS_TOGGLE = 1L << 48,
        IS_PLAYER_VARIABLE = 1L << 49,
        IS_PLAYER_TIMER = 1L << 50,
        IS_CONTROL_CLIMB_DOWN = 1L << 51,
        IS_CONTROL_CLIMB_UP = 1L << 52,
    }
}
