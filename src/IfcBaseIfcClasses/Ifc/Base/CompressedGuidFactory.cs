/*
 * Builds a random 22-character id by splitting the 16 bytes of a new Guid into six numbers: one
 * single byte and five 24-bit groups. Each number is written in base 64 using the 64-symbol table,
 * the first as 2 digits and the rest as 4 digits each, which gives 2 + 5 × 4 = 22.
 */
namespace Ifc.Base
{
    using System;

    public static class CompressedGuidFactory
    {
        private const string CONVERSION_TABLE_64 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        public static string Build()
        {
            var guidBytes = Guid.NewGuid().ToByteArray();
            var numbers = new uint[6];
            numbers[0] = guidBytes[15];
            numbers[1] = ((uint)guidBytes[14] << 16) + ((uint)guidBytes[13] << 8) + guidBytes[12];
            numbers[2] = ((uint)guidBytes[11] << 16) + ((uint)guidBytes[10] << 8) + guidBytes[9];
            numbers[3] = ((uint)guidBytes[8] << 16) + ((uint)guidBytes[7] << 8) + guidBytes[6];
            numbers[4] = ((uint)guidBytes[5] << 16) + ((uint)guidBytes[4] << 8) + guidBytes[3];
            numbers[5] = ((uint)guidBytes[2] << 16) + ((uint)guidBytes[1] << 8) + guidBytes[0];

            string result = string.Empty;
            // len is one more than the digit count, so 3 gives 2 digits for the single byte and 5
            // gives 4 digits for each 24-bit group, whose largest value, 2^24 − 1, equals 64^4 −
            // 1.
            int len = 3;
            for (int i = 0; i < 6; i++)
            {
                if (!Encode(numbers[i], out var tmp, len))
                {
                    return string.Empty;
                }

                result += tmp;
                len = 5;
            }
            return result;
        }

        private static bool Encode(uint number, out string code, int len)
        {
            code = string.Empty;

            if (len > 5)
            {
                return false;
            }

            var tmp = number;
            var wt = len - 1;
            var buffer = new char[5];
            // Digits fill the buffer from the right, most significant first; for example, 70 with
            // len 3 gives table indexes 1 then 6.
            for (var i = 0; i < wt; i++)
            {
                buffer[wt - i - 1] = CONVERSION_TABLE_64[(int)(tmp % 64)];
                tmp /= 64;
            }

            // A value left over means the number needs more digits than wt, and the encoding
            // fails.
            if (tmp != 0)
            {
                return false;
            }

            code = new string(buffer, 0, len - 1);

            return true;
        }
    }
}
