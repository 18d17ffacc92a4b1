using Common.SelriTec.Localizes;
using System.Collections.Generic;
using System.Linq;

namespace Common.SelriTec.EnumEntries
{
    /// <summary>
    /// The entries of an enum, found by their raw key.
    /// </summary>
    public class EnumSet<T> : IEnumSet
    {
        public string Description { get; set; }

        public List<EnumEntry<T>> Entries { get; }
        IEnumerable<IEnumEntry> IEnumSet.Entries => Entries;

        public LocalizeTable LocalizeTable { get; } = new LocalizeTable();

        public EnumSet(params EnumEntry<T>[] entries)
        {
            Entries = new List<EnumEntry<T>>(entries);
        }

        /// <summary>
        /// The entry of that key, or null.
        /// </summary>
        public EnumEntry<T> this[T key] => Entries.FirstOrDefault(x => EqualityComparer<T>.Default.Equals(x.Key, key));

        IEnumEntry IEnumSet.this[object index] => index is T key ? this[key] : null;

        public void Localize(ILocalizeConverter converter)
        {
            foreach (var entry in Entries)
                entry.Localize(converter);
        }
    }
}
