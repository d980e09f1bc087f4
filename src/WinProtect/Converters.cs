/*
 * Holds one matching pair of string-to-bytes and bytes-to-string conversions.
 */
using System;

namespace WinProtect
{
    class Converters
    {
        public Func<string, byte[]> In { get; set; }
        public Func<byte[], string> Out { get; set; }
    }
}
