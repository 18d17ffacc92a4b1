/*
 * Bit mask for exactly one bit, built once in the constructor.
 */
using System.Numerics;

namespace Common.SelriTec.BitMasks
{
    public class SingleBitMask : BitMask
    {
        public int Bit { get; }

        public override int BitLength => 1;
        public override int BitShift => Bit;

        public SingleBitMask(int bit)
        {
            Bit = bit;
            CreateMask();
        }

        protected override void CreateMask()
        {
            Mask = 0;
            // For example, Bit 3 gives Mask 0b1000, BitLength 1 and BitShift 3.
            Mask |= BigInteger.One << BitShift;
        }
    }
}
