namespace Zensator
{
    /// <summary>
    /// Bit flags kept in plain int or long fields: test, set and clear the bits of a mask.
    /// </summary>
    public static class JBitMask
    {
        /// <summary>
        /// True when any bit of mask is set in value.
        /// </summary>
        public static bool IsMaskSet(int value, int mask)
        {
            return (value & mask) != 0;
        }

        public static bool IsMaskSet(long value, long mask)
        {
            return (value & mask) != 0;
        }

        public static void SetMask(ref int value, int mask)
        {
            value |= mask;
        }

        public static void SetMask(ref long value, long mask)
        {
            value |= mask;
        }

        public static void UnsetMask(ref int value, int mask)
        {
            value &= ~mask;
        }

        public static void UnsetMask(ref long value, long mask)
        {
            value &= ~mask;
        }
    }
}
