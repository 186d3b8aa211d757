/*
 * Converts bytes to an unseparated uppercase hex string and back.
 */
using System;
using System.Linq;

namespace DALDARA.Data
{
    public static class HexStringExtension
    {
        public static string ToHexString(this byte[] array)
        {
            return BitConverter.ToString(array).Replace("-", string.Empty);
        }

        public static byte[] ToByteArray(this string hex)
        {
            // Each even index starts a pair, so "0A1B" gives 0x0A, 0x1B; an odd-length string
            // makes the final Substring throw.
            return
                Enumerable.Range(0, hex.Length)
                          .Where(x => x % 2 == 0)
                          .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                          .ToArray();
        }
    }
}
