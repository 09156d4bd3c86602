/*
 * Converts integers and strings to and from big-endian byte arrays, most significant byte first.
 * The encoders build new arrays with shifts and masks, and the Get methods read the same layout
 * back starting at a caller-given offset. Strings use Encoding.Default behind a two-byte length
 * prefix, which StringToBytes writes and GetString skips.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;

namespace Valnotix.Business.FileHelper
{
    class ByteUtil
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static byte[] IntToByte(int i)
        {
            byte[] arry = new byte[4];
            // Each shift moves one byte into the low position before masking, so 0x01020304
            // becomes {1, 2, 3, 4}.
            arry[0] = (byte) ((i >> 24) & 0xFF);
            arry[1] = (byte) ((i >> 16) & 0xFF);
            arry[2] = (byte) ((i >> 8) & 0xFF);
            arry[3] = (byte) (i & 0xFF);
            return arry;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static byte[] ShortToByte(short s)
        {
            byte[] arry = new byte[2];
            arry[0] = (byte) ((s >> 8) & 0xFF);
            arry[1] = (byte) (s & 0xFF);
            return arry;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static byte[] LongToByte(long l)
        {
            byte[] arry = new byte[8];
            arry[0] = (byte) ((l >> 56) & 0xFF);
            arry[1] = (byte) ((l >> 48) & 0xFF);
            arry[2] = (byte) ((l >> 40) & 0xFF);
            arry[3] = (byte) ((l >> 32) & 0xFF);
            arry[4] = (byte) ((l >> 24) & 0xFF);
            arry[5] = (byte) ((l >> 16) & 0xFF);
            arry[6] = (byte) ((l >> 8) & 0xFF);
            arry[7] = (byte) (l & 0xFF);
            return arry;
        }

        /// <summary>
        /// 以2字节开始表明长度
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static byte[] StringToBytes(string str)
        {
            int len = 0;
            len = System.Text.Encoding.Default.GetByteCount(str) + 2;
            byte[] bytedata = new byte[len];

            // The prefix holds only the string's byte count, not the prefix itself; "abc" with one
            // byte per character gives {0, 3, 'a', 'b', 'c'}.
            byte[] lenarry = ShortToByte((short) (len - 2));
            int index = 0;
            bytedata[index++] = lenarry[0];
            bytedata[index++] = lenarry[1];

            System.Text.Encoding.Default.GetBytes(str).CopyTo(bytedata, 2);
            return bytedata;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static short GetShort(byte[] src, int offset)
        {
            // The high byte comes first, and the cast to short makes {0xFF, 0xFF} read back as -1.
            short result = (short) (((src[offset] & 0xFF) << 8) |
                                    ((src[offset + 1] & 0xFF)));
            return result;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static int GetInt(byte[] src, int offset)
        {
            int value;
            value = ((src[offset] & 0xFF) << 24) |
                    ((src[offset + 1] & 0xFF) << 16) |
                    ((src[offset + 2] & 0xFF) << 8) |
                    (src[offset + 3] & 0xFF);
            return value;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static long GetLong(byte[] src, int offset)
        {
            long value;
            // The lower int is masked to 32 bits so its sign extension cannot overwrite the upper
            // half; without it a lower half of -1 would turn the whole result into -1.
            value = ((((long) GetInt(src, offset))) << 32) |
                    ((((long) GetInt(src, offset + 4)) & 0xFFFFFFFFL));
            return value;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string GetString(byte[] src, int offset)
        {
            // The stored length is skipped rather than used, so everything from here to the end of
            // src is decoded and the string must be the last field in the buffer.
            offset += 2;
            int len = src.Length - offset;
            return System.Text.Encoding.Default.GetString(src, offset, len);
        }
    }
}
