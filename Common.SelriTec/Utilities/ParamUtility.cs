using Common.SelriTec.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.SelriTec.Utilities
{
    public static class ParamUtility
    {
        /// <summary>
        /// Raw values of the primitive types: their size in bytes and how to read them from a
        /// little-endian array of that size.
        /// </summary>
        private static readonly Dictionary<Type, (int Size, Func<byte[], object> Read)> Primitives = new Dictionary<Type, (int, Func<byte[], object>)>
        {
            [typeof(bool)] = (1, x => x[0] != 0),
            [typeof(byte)] = (1, x => x[0]),
            [typeof(sbyte)] = (1, x => (sbyte)x[0]),
            [typeof(short)] = (2, x => BitConverter.ToInt16(x, 0)),
            [typeof(ushort)] = (2, x => BitConverter.ToUInt16(x, 0)),
            [typeof(int)] = (4, x => BitConverter.ToInt32(x, 0)),
            [typeof(uint)] = (4, x => BitConverter.ToUInt32(x, 0)),
            [typeof(long)] = (8, x => BitConverter.ToInt64(x, 0)),
            [typeof(ulong)] = (8, x => BitConverter.ToUInt64(x, 0)),
            [typeof(float)] = (4, x => BitConverter.ToSingle(x, 0)),
            [typeof(double)] = (8, x => BitConverter.ToDouble(x, 0)),
        };

        /// <summary>
        /// 0A 0B gives "0A0B".
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");

        /// <summary>
        /// "0A0B" gives 0A 0B; a string that is not pairs of hex digits throws.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            if (hex.Length % 2 != 0)
                throw new FormatException(hex);

            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>
        /// A copy padded with zeros or cut to length.
        /// </summary>
        public static byte[] Resize(byte[] bytes, int length)
        {
            var resized = bytes.ToArray();
            Array.Resize(ref resized, length);
            return resized;
        }

        public static void CheckStructEntryInfo(IParam param)
        {
            if (param.StructEntryInfo == null)
                throw new SelriTecException(ParameterCode.NoStructEntryInfo, param.Name);
        }

        public static void CheckCommPort(ICommParam param)
        {
            if (param.CommPort == null)
                throw new SelriTecException(ParameterCode.NoCommPort, param.Name);
        }

        public static void CheckCommInfo(ICommParam param)
        {
            if (param.CommInfo == null)
                throw new SelriTecException(ParameterCode.NoCommInfo, param.Name);
        }

        /// <summary>
        /// Throws InvalidValue when the parameter's validator rejects the value; without a
        /// validator every value passes.
        /// </summary>
        public static void Validate(IParam param, object value)
        {
            if (param.Validator != null && !param.Validator.Validate(value))
                throw new SelriTecException(ParameterCode.InvalidValue, param.Name, value);
        }

        /// <summary>
        /// A new array with the two bytes of each 16-bit word swapped: 01 02 03 04 gives 02 01 04 03.
        /// </summary>
        public static byte[] WordSwap(byte[] bytes)
        {
            var swapped = bytes.ToArray();
            for (var i = 0; i + 1 < swapped.Length; i += 2)
            {
                swapped[i] = bytes[i + 1];
                swapped[i + 1] = bytes[i];
            }
            return swapped;
        }

        /// <summary>
        /// A byte[] stays as it is; a primitive value is read little-endian, a short array padded
        /// with zeros.
        /// </summary>
        public static object ByteArrayToValue(byte[] bytes, Type type)
        {
            if (type == typeof(byte[]))
                return bytes;

            if (!Primitives.TryGetValue(type, out var primitive))
                throw new NotSupportedException(type.FullName);

            return primitive.Read(bytes.Length < primitive.Size ? Resize(bytes, primitive.Size) : bytes);
        }

        /// <summary>
        /// The inverse of ByteArrayToValue: a byte[] as itself, a primitive value little-endian.
        /// </summary>
        public static byte[] ValueToByteArray(object value)
        {
            switch (value)
            {
                case byte[] bytes: return bytes;
                case bool x: return new[] { (byte)(x ? 1 : 0) };
                case byte x: return new[] { x };
                case sbyte x: return new[] { (byte)x };
                case short x: return BitConverter.GetBytes(x);
                case ushort x: return BitConverter.GetBytes(x);
                case int x: return BitConverter.GetBytes(x);
                case uint x: return BitConverter.GetBytes(x);
                case long x: return BitConverter.GetBytes(x);
                case ulong x: return BitConverter.GetBytes(x);
                case float x: return BitConverter.GetBytes(x);
                case double x: return BitConverter.GetBytes(x);
                default: throw new NotSupportedException(value?.GetType().FullName);
            }
        }
    }
}
