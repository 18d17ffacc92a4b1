/*
 * Localizable set of enum entries looked up by key through the indexer. Description stays out of
 * JSON, while Entries are serialized even when references loop.
 */
using Common.SelriTec.Localizes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Common.SelriTec.EnumEntries
{
    public interface IEnumSet : ILocalizable
    {
        [JsonIgnore]
        string Description { get;  }

        IEnumEntry this[object index] { get; }

        [JsonProperty(ItemReferenceLoopHandling = ReferenceLoopHandling.Serialize)]
        IEnumerable<IEnumEntry> Entries { get; }
    }
}
