/*
 * Anything that carries a LocalizeTable, serialized last, and is localized by passing an
 * ILocalizeConverter to Localize.
 */
using Common.SelriTec.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Common.SelriTec.Localizes
{
    public interface ILocalizable
    {
        [JsonProperty(Order = int.MaxValue)]
        LocalizeTable LocalizeTable { get; }

        void Localize(ILocalizeConverter converter);
    }
}
