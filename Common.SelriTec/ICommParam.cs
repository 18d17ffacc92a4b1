/*
 * Contract for a parameter that keeps two parallel sides, online and project. Each side holds raw
 * and converted values and has its own enum set, converter and unit. Write-only EnumSet, Converter
 * and ValueUnit setters fill both sides at once. The online side is tied to a CommPort and a
 * CommInfo, and each side has its own change event and Raise method. JSON keeps the definitions,
 * DefaultValue, converters and CommInfo but none of the live values.
 */
using Common.SelriTec.BitMasks;
using Common.SelriTec.CommInfos;
using Common.SelriTec.Converters;
using Common.SelriTec.Enumerations;
using Common.SelriTec.Exceptions;
using Common.SelriTec.Localizes;
using Common.SelriTec.Ports;
using Newtonsoft.Json;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.EventArgs;
using System;

namespace Common.SelriTec
{
    public interface ICommParam : IParam, ILocalizable
    {
        #region Parameter Data
        [JsonIgnore]
        Type RawType { get; }

        /// <summary>
        /// DefaultValue is serialized, unlike the four raw and converted values below.
        /// </summary>
        [JsonProperty]
        object DefaultValue { get; }

        [JsonIgnore]
        object OnlineRawValue { get; set; }

        [JsonIgnore]
        object ProjectRawValue { get; set; }

        [JsonIgnore]
        object OnlineValue { get; set; }

        [JsonIgnore]
        object ProjectValue { get; set; }

        [JsonIgnore]
        string OnlineEnumValue { get; }

        [JsonIgnore]
        string ProjectEnumValue { get; }

        [JsonIgnore]
        IEnumEntry OnlineEnumEntry { get; }

        [JsonIgnore]
        IEnumEntry ProjectEnumEntry { get; }

        #region EnumSet
        /// <summary>
        /// Write-only setters that apply to both the online and the project side at once.
        /// </summary>
        [JsonIgnore]
        IEnumSet EnumSet { set; }

        /// <summary>
        /// The per-side sets are serialized; the combined EnumSet setter above is ignored because
        /// it has no getter to read from.
        /// </summary>
        [JsonProperty]
        IEnumSet OnlineEnumSet { get; set; }

        [JsonProperty]
        IEnumSet ProjectEnumSet { get; set; }
        #endregion

        #region Converter
        /// <summary>
        /// Like EnumSet, Converter and ValueUnit are write-only setters, so JSON keeps only the
        /// per-side properties.
        /// </summary>
        [JsonIgnore]
        IConverter Converter { set; }

        [JsonProperty]
        IConverter OnlineValueConverter { get; set; }

        [JsonProperty]
        IConverter ProjectValueConverter { get; set; }
        #endregion

        #region ValueUnit
        [JsonIgnore]
        string ValueUnit { set; }

        [JsonProperty]
        string OnlineValueUnit { get; set; }

        [JsonProperty]
        string ProjectValueUnit { get; set; }
        #endregion

        /// <summary>
        /// IsOnline is runtime state and is not stored in JSON.
        /// </summary>
        [JsonIgnore]
        bool IsOnline { get; set; }
        #endregion

        #region Comm Data
        /// <summary>
        /// CommPort is not stored in JSON while CommInfo is, so a loaded parameter has no port
        /// until one is assigned.
        /// </summary>
        [JsonIgnore]
        ICommPort CommPort { get; set; }

        [JsonProperty]
        ICommInfo CommInfo { get; set; }
        #endregion

        #region Event
        event CommParamValueChangedEvent OnlineValueChanged;
        event CommParamValueChangedEvent ProjectValueChanged;
        #endregion

        #region Methods
        void ReadOnlineValue();

        void RaiseIsOnlineChanged();

        void RaiseOnlineValueChanged();
        void RaiseProjectValueChanged();

        #endregion
    }
}
