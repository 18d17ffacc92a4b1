/*
 * Represents a parameter for a single bit. It reuses the byte parameter base, swaps in a bit
 * validator, and can place itself at one bit within a one-byte slice of a parent byte-array
 * structure.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Common.SelriTec.CommInfos;
using Common.SelriTec.Exceptions;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Converters;
using Common.SelriTec.Ports;
using Common.SelriTec.Validators;
using Common.SelriTec.StructEntryInfos;
using Common.SelriTec.BitMasks;

namespace Common.SelriTec
{
    public class BitCommParam : ByteCommParam
    {
        [JsonConstructor]
        public BitCommParam(string name, byte defaultValue) : base(name, defaultValue)
        {
            Validator = new BitValidator();
        }        

        public BitCommParam(string name, byte defaultValue, int byteOffset, int bitOffset)
            : this(name, defaultValue)
        {
            // The entry covers one byte at byteOffset, and the mask selects bitOffset inside that
            // byte.
            StructEntryInfo = new StructEntryInfo(byteOffset, 1, new SingleBitMask(bitOffset));
        }
    }
}
