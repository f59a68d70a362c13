/*
 * Extension methods that convert short, int and long values between host byte order and big-endian
 * network order, using IPAddress.HostToNetworkOrder and NetworkToHostOrder. On a little-endian
 * host each call reverses the bytes, and on a big-endian host it returns the value unchanged.
 */
using System.Net.Sockets;

namespace Zensator.Network.BigEndianExtension
{
    public static class BigEndian
    {
        public static short ToBigEndian(this short value)
        {
            return System.Net.IPAddress.HostToNetworkOrder(value);
        }

        public static int ToBigEndian(this int value)
        {
            return System.Net.IPAddress.HostToNetworkOrder(value);
        }

        public static long ToBigEndian(this long value)
        {
            return System.Net.IPAddress.HostToNetworkOrder(value);
        }

        /// <summary>
        /// Reversing bytes undoes itself, so FromBigEndian(ToBigEndian(x)) gives back x for every
        /// x.
        /// </summary>
        public static short FromBigEndian(this short value)
        {
            return System.Net.IPAddress.NetworkToHostOrder(value);
        }

        public static int FromBigEndian(this int value)
        {
            return System.Net.IPAddress.NetworkToHostOrder(value);
        }

        public static long FromBigEndian(this long value)
        {
            return System.Net.IPAddress.NetworkToHostOrder(value);
        }
    }
}
