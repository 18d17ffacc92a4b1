namespace Common.SelriTec
{
    /// <summary>
    /// A comm parameter of one byte.
    /// </summary>
    public class ByteCommParam : CommParam<byte>
    {
        public override int Length => 1;

        public ByteCommParam(string name, byte defaultValue) : base(name, defaultValue)
        {
        }
    }
}
