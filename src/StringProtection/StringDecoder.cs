/*
 * Rebuilds text from a string of letters in which each group of four characters encodes one 16-bit
 * value, four bits per letter measured from 'a', lowest bits first, and subtracts a shift that
 * grows with each character. Also declares two empty attribute classes.
 */
using System;

namespace StringProtection
{
    public class StringDecoder
    {
        public StringDecoder()
        {
        }

        public static string Decode(string encoded, int key)
        {
            ushort shift = (ushort)key;
            // Characters past the last full group of four are ignored.
            char[] chars = new char[encoded.Length / 4];

            for (int index = 0; index < encoded.Length / 4; index++)
            {
                // For example, "baab" gives 1 + 0 + 0 + (1 << 12) = 4097 before the shift is taken
                // off.
                ushort value = (ushort)(encoded[4 * index] - 97
                    + (encoded[4 * index + 1] - 97 << 4)
                    + (encoded[4 * index + 2] - 97 << 8)
                    + (encoded[4 * index + 3] - 97 << 12));
                value -= shift;

                chars[index] = (char)value;
                // The ushort wraps modulo 65536, so a key of 65535 becomes 1788 for the second
                // character.
                shift += 1789;
            }

            return new string(chars);
        }
    }
}
namespace Xenocode.Client.Attributes.AssemblyAttributes
{
    internal class ProcessedByXenocode : Attribute
    {
    }

    class SuppressDisassembly : Attribute
    {
    }
}
