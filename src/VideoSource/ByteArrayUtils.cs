/*
 * Finds a byte pattern in a byte array, either by testing one offset or by scanning a bounded
 * range for the pattern's first occurrence.
 */
using System;

namespace VideoSource
{
    internal class ByteArrayUtils
    {       
        //Two methods to match sequences of bytes                 
        public static bool Compare(byte[] array, byte[] needle, int startIndex)
        {
            // No bounds check: the array must hold needle.Length bytes from startIndex on.
            int needleCount = needle.Length;
            for (int i = 0, sp = startIndex; i < needleCount; i++, sp++)
                if (array[sp] != needle[i])
                    return false;
            return true;
        }
        public static int Find(byte[] array, byte[] needle, int startIndex, int count)
        {
            int needleCount = needle.Length;
            while (count >= needleCount)
            {
                // Only count - needleCount + 1 start positions leave room for a whole match, e.g.
                // count 10 and a 3-byte needle give 8.
                int index = Array.IndexOf(array, needle[0], startIndex, count - needleCount + 1);
                if (index == -1) break;
                int i = 0;
                for (int sp = index; i < needleCount; i++, sp++)
                {
                    if (array[sp] != needle[i])
                        break;
                }
                if (i == needleCount)
                    return index;
                // Shrink the window by the bytes passed so the scan stays inside the original
                // range.
                count -= (index - startIndex + 1);
                startIndex = index + 1;
            }
            return -1;
        }
    }
}
