/*
 * Contract for a bit field located by Mask and BitShift, read and written inside byte arrays.
 */
using System.Numerics;

namespace Common.SelriTec.BitMasks
{
    public interface IBitMask
    {
        BigInteger Mask { get; }

        int BitLength { get; }
        int BitShift { get; }

        void GetValue(ref byte[] field, int length);
        void SetValue(ref byte[] field, byte[] value);
    }
}
