/*
 * Contract for a parameter holding one value in raw and converted form, with a single enum set and
 * converter, reporting changes through ValueChanged.
 */
using Common.SelriTec.Converters;
using Common.SelriTec.EnumEntries;
using Newtonsoft.Json;
using System;
namespace Common.SelriTec
{
    public interface ISpecParam : IParam
    {
        #region Parameter Data
        /// <summary>
        /// RawType, ConvertedType and both values stay out of JSON, while EnumSet and Converter are
        /// kept.
        /// </summary>
        [JsonIgnore]
        Type RawType { get; }

        [JsonIgnore]
        Type ConvertedType { get; }

        [JsonIgnore]
        object Value { get; set; }

        [JsonIgnore]
        object RawValue { get; set; }

        #region EnumSet
        [JsonProperty]
        IEnumSet EnumSet { get; set; }

        [JsonIgnore]
        IEnumEntry EnumEntry { get; }
        #endregion

        #region Converter
        [JsonProperty]
        IConverter Converter { get; set; }
        #endregion
        #endregion

        #region Event
        event ValueChangedEvent ValueChanged;
        #endregion

        #region Method
        void RaiseValueChanged();
        #endregion
    }
}
