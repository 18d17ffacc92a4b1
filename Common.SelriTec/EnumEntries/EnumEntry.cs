using Common.SelriTec.Localizes;
using Common.SelriTec.OptionCollections;

namespace Common.SelriTec.EnumEntries
{
    /// <summary>
    /// One raw value (Key) of an enum set and the text shown for it (Value).
    /// </summary>
    public class EnumEntry<T> : IEnumEntry
    {
        public T Key { get; }
        object IEnumEntry.Key => Key;

        public string Value { get; private set; }

        public byte? VariableSize { get; set; }

        public ConversionCollection Conversions { get; } = new ConversionCollection();

        public LocalizeTable LocalizeTable { get; } = new LocalizeTable();

        public EnumEntry(T key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Leaves an empty conversion collection out of JSON.
        /// </summary>
        public bool ShouldSerializeConversions() => Conversions.Count > 0;

        public void Localize(ILocalizeConverter converter)
        {
            var value = converter?.Localize(LocalizeTable, nameof(Value));
            if (value != null)
                Value = value;
        }
    }
}
