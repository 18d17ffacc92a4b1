namespace Common.SelriTec
{
    /// <summary>
    /// A byte-block spec parameter whose children are struct entries.
    /// </summary>
    public class StructSpecParam : SpecParam<byte[]>
    {
        public override int Length => _rawValue?.Length ?? 0;

        public StructSpecParam(string name, byte[] rawValue) : base(name, rawValue)
        {
        }
    }
}
