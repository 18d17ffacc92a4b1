/*
 * Reads and writes a bit field inside a little-endian byte array using BigInteger arithmetic.
 * Subclasses fill Mask in CreateMask and supply BitShift, the field's lowest bit. SetValue clears
 * those bits and ORs in the shifted value, while GetValue masks them and shifts them down. Both
 * replace the array through ref.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Numerics;

namespace Common.SelriTec.BitMasks
{
    public abstract class BitMask : IBitMask
    {
        [JsonIgnore]
        public BigInteger Mask { get; protected set; }

        [JsonIgnore]
        public abstract int BitLength { get; }
        [JsonIgnore]
        public abstract int BitShift { get; }

        public void SetValue(ref byte[] field, byte[] value)
        {
            var fieldBigInteger = new BigInteger(field);
            var valueBigInteger = new BigInteger(value);
            valueBigInteger = ((valueBigInteger & (Mask >> BitShift)) << BitShift);
            // The final AND trims the result to the field's own width and clears any sign. For
            // example, field {0x01}, Mask 0x0C and value 3 give 0x0D.
            fieldBigInteger = (fieldBigInteger & ~Mask | valueBigInteger) & GetBigIntegerBitMask(field.Length * 8);

            field = ConvertToByteArray(fieldBigInteger, field.Length);
        }

        public void GetValue(ref byte[] field, int length)
        {
            var fieldBigInteger = new BigInteger(field);
            fieldBigInteger = (fieldBigInteger & Mask) >> BitShift;

            field = ConvertToByteArray(fieldBigInteger, length);
        }

        public static byte[] ConvertToByteArray(BigInteger value, int length)
        {
            var bytes = value.ToByteArray();
            // ToByteArray is little-endian, so Take drops the high bytes and Resize pads zeros at
            // the high end. For example, 255 yields {0xFF, 0x00}, which is trimmed to one byte.
            if (bytes.Length > length)
            {
                bytes = bytes.Take(length).ToArray();
            }
            else if (bytes.Length < length)
            {
                Array.Resize(ref bytes, length);
            }

            return bytes;
        }

        private static BigInteger GetBigIntegerBitMask(int bitLength) => (BigInteger.One << bitLength) - BigInteger.One;
        protected abstract void CreateMask();
    }
}
