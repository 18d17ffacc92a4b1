/*
 * Contract for a node in a named parameter tree, with a Parent, Children, a Path and Find for
 * locating a node by path string. It also carries dependency resolvers and parameters, an optional
 * validator, struct-entry information and UI flags. It raises PropertyChanged and CommandExecuted
 * and offers Execute.
 */
using Common.SelriTec.DependencyResolvers;
using Common.SelriTec.Enumerations;
using Common.SelriTec.Localizes;
using Common.SelriTec.StructEntryInfos;
using Common.SelriTec.Validators;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel;

namespace Common.SelriTec
{
    public interface IParam : INotifyPropertyChanged, ILocalizable
    {
        event CommandExecutedEvent CommandExecuted;

        /// <summary>
        /// Parent, Length, IsStructEntry and Path are not written to JSON.
        /// </summary>
        [JsonIgnore]
        IParam Parent { get; }

        [JsonProperty]
        DependencyResolverList DependencyResolvers { get; }

        [JsonProperty]
        List<IParam> DependencyParams { get; }

        [JsonProperty]
        string Name { get; set; }

        [JsonProperty]
        string Description { get; set; }

        [JsonProperty]
        object Tag { get; set; }

        [JsonIgnore]
        int Length { get; }

        #region UI
        /// <summary>
        /// Representation is written as its enum name rather than its number.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(StringEnumConverter))]
        Representation Representation { get; set; }
        #endregion

        #region Struct
        [JsonIgnore]
        bool IsStructEntry { get; }

        [JsonProperty]
        StructEntryInfo StructEntryInfo { get; set; }
        #endregion

        [JsonProperty]
        IValidator Validator { get; set; }

        #region Method
        IParam Find(string path);
        void Execute();
        #endregion

        #region Path Method
        [JsonIgnore]
        string Path { get; }
        #endregion

        /// <summary>
        /// Children are serialized next to last, just before LocalizeTable (Order int.MaxValue),
        /// and without type names.
        /// </summary>
        [JsonProperty(Order = int.MaxValue - 1, TypeNameHandling = TypeNameHandling.None)]
        IList<IParam> Children { get; }

        #region UI
        [JsonProperty]
        bool IsVisible { get; set; }

        [JsonProperty]
        bool IsEditable { get; set; }
        #endregion
    }
}
