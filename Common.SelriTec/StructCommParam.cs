using System.Linq;

namespace Common.SelriTec
{
    /// <summary>
    /// A byte-block comm parameter whose children are struct entries. Its default, online and
    /// project values each hold their own array.
    /// </summary>
    public class StructCommParam : CommParam<byte[]>
    {
        public override int Length => DefaultValue.Length;

        public StructCommParam(string name, byte[] defaultValue) : base(name, defaultValue)
        {
            _onlineRawValue = GetDeepCopyValue(defaultValue);
            _projectRawValue = GetDeepCopyValue(defaultValue);
        }

        protected override byte[] GetDeepCopyValue(byte[] value) => value?.ToArray();
    }
}
