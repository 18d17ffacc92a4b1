/*
 * Untyped converter contract between raw and converted values, each call given the IParam
 * concerned. Both Type properties stay out of JSON.
 */
using Newtonsoft.Json;
using System;

namespace Common.SelriTec.Converters
{
    public interface IConverter
    {
        [JsonIgnore]
        Type RawType { get; }
        [JsonIgnore]
        Type ConvertedType { get; }

        object Convert(IParam param, object value);
        object ConvertBack(IParam param, object value);
    }
}
