/*
 * One enumeration entry: a key, a display string, an optional VariableSize and conversions. The
 * conversions are left out of JSON when at their default.
 */
using Common.SelriTec.Conversions;
using Newtonsoft.Json;
using Common.SelriTec.Localizes;

namespace Common.SelriTec.EnumEntries
{
    public interface IEnumEntry : ILocalizable
    {
        object Key { get; }
        string Value { get; }
        byte? VariableSize { get; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        OptionCollections.ConversionCollection Conversions { get; }
    }
}
