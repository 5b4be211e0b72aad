/*
 * Static helpers that convert byte arrays to and from float, ushort and hex-text forms. Global
 * uses the float conversions to serialize parameter values for backup and restore, and
 * BitConverter gives multi-byte values the machine's byte order.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Norremex
{
    class Converter
    {
        public static string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
            {
                // Each byte becomes two upper-case hex digits followed by a space; for example, {
                // 0x0A, 0xFF } gives "0A FF ", trailing space included.
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
            }
            return sb.ToString().ToUpper();
        }

        public static byte[] FloatArrayToByteArray(float[] fData)
        {
            byte[] result = new byte[fData.Length * 4];
            for (int i = 0; i < fData.Length; i++)
            {
                BitConverter.GetBytes(fData[i]).CopyTo(result, i * 4);
            }
            return result;
        }

        public static float[] ByteArrayToFloatArray(byte[] bData)
        {
            // Integer division drops trailing bytes that do not fill a whole float; for example,
            // 10 bytes give 2 floats.
            float[] result = new float[bData.Length / 4];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = BitConverter.ToSingle(bData, i * 4);
            }
            return result;
        }

        public static ushort[] ByteArrayToUshortArray(byte[] bData)
        {
            // As with floats, an odd last byte is ignored.
            ushort[] result = new ushort[bData.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = BitConverter.ToUInt16(bData, i * 2);
            }
            return result;
        }
    }
}
