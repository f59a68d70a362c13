/*
 * Bit-flag helpers for eButtonState that test a value for exact equality or for any overlap, and
 * that set or clear flags in place on the caller's variable through ref.
 */
namespace Zensator.Game
{
    public static class ButtonStateExtention
    {
        public static bool Is(this eButtonState enum_state, eButtonState target_state)
        {
            return (enum_state == target_state);
        }

        /// <summary>
        /// True when at least one bit of target_state is set, so Has(A | B) succeeds even if only A
        /// is present; use Is to match the whole value.
        /// </summary>
        public static bool Has(this eButtonState enum_state, eButtonState target_state)
        {
            return ((enum_state & target_state) > 0);
        }

        public static eButtonState Add(this ref eButtonState enum_state, eButtonState target_state)
        {
            enum_state |= target_state;
            return enum_state;
        }

        public static eButtonState Remove(this ref eButtonState enum_state, eButtonState target_state)
        {
            enum_state &= ~target_state;
            return enum_state;
        }
    }
}
