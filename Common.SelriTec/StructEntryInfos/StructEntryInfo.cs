using Common.SelriTec.BitMasks;
using Newtonsoft.Json;

namespace Common.SelriTec.StructEntryInfos
{
    /// <summary>
    /// Where an entry sits in its parent's byte block; BitMask is null for whole bytes.
    /// </summary>
    public class StructEntryInfo
    {
        public int ByteOffset { get; }
        public int ByteLength { get; }
        public IBitMask BitMask { get; }

        [JsonConstructor]
        public StructEntryInfo(int byteOffset, int byteLength, IBitMask bitMask)
        {
            ByteOffset = byteOffset;
            ByteLength = byteLength;
            BitMask = bitMask;
        }

        public StructEntryInfo(int byteOffset, int byteLength, int bitOffset, int bitLength)
            : this(byteOffset, byteLength, new MultiBitMask(bitOffset, bitOffset + bitLength - 1))
        {
        }
    }
}
