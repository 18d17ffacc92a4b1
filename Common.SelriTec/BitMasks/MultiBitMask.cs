/*
 * Bit mask covering bits LSB through MSB inclusive, built once in the constructor.
 */
using System.Numerics;

namespace Common.SelriTec.BitMasks
{
    public sealed class MultiBitMask : BitMask
    {
        public int LSB { get; }
        public int MSB { get; }

        public override int BitLength => MSB - LSB + 1;
        public override int BitShift => LSB;

        public MultiBitMask(int LSB, int MSB)
        {
            this.LSB = LSB;
            this.MSB = MSB;
            CreateMask();
        }

        protected override void CreateMask()
        {
            Mask = 0;
            // Sets BitLength low ones, then shifts them up to LSB. For example, LSB 2 and MSB 4
            // give 0b111 << 2 = 0b11100.
            for (int i = 0; i < BitLength; i++)
                Mask |= BigInteger.One << i;
            Mask <<= BitShift;
        }
    }
}
