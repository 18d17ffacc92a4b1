/*
 * Defines a specification parameter, not editable by default, that holds one raw value of type T
 * persisted to JSON. An optional converter produces the displayed Value, and an enum set provides
 * named entries. Writes to Value funnel into the RawValue setter, which validates and then either
 * stores the value or, for a structure entry, patches the parent's byte array. Stores raise
 * property notifications down the child tree and then the ValueChanged event.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Converters;
using Common.SelriTec.Validators;
using Common.SelriTec.Utilities;
using Common.SelriTec.Exceptions;
using System.ComponentModel;
using Common.SelriTec.EventArgs;

namespace Common.SelriTec
{
    public abstract class SpecParam<T> : Param, ISpecParam<T>
    {
        public SpecParam(string name, T rawValue) : base(name)
        {
            _rawValue = rawValue;
            IsEditable = false;
        }

        #region FIELD

        /// <summary>
        /// Serialized under the name Value. For a structure entry this field is bypassed and the
        /// parent's array is read instead.
        /// </summary>
        [JsonProperty(Order = 1, PropertyName = "Value")]
        protected T _rawValue;
        protected object _value;

        private IValidator _validator;

        #endregion

        #region [ISpecParam Implementations]

        object ISpecParam.Value { get => Value; set => Value = value; }
        object ISpecParam.RawValue { get => RawValue; set => RawValue = (T)value; }
        /// <summary>
        /// Interface setters cast to T or EnumSet&lt;T&gt;, so a mismatched type fails the cast.
        /// </summary>
        IEnumSet ISpecParam.EnumSet { get => EnumSet; set => EnumSet = (EnumSet<T>)value; }
        IEnumEntry ISpecParam.EnumEntry => EnumEntry;
        void ISpecParam.RaiseValueChanged() => RaiseValueChanged();
        public event ValueChangedEvent ValueChanged;
        public override IValidator Validator
        {
            get
            {
                return _validator;
            }
            set
            {
                _validator = value;
                RaisePropertyChanged(nameof(Validator));
            }
        }
        #endregion

        public Type RawType => typeof(T);

        /// <summary>
        /// The type that Value produces: the converter's converted type when a converter is set,
        /// otherwise T.
        /// </summary>
        public Type ConvertedType => Converter?.ConvertedType ?? RawType;

        [JsonProperty(Order = 0)]
        public IConverter Converter { get; set; }

        [JsonProperty(Order = 0)]
        public EnumSet<T> EnumSet { get; set; }

        /// <summary>
        /// True only when the parent is a spec parameter whose raw type is byte[].
        /// </summary>
        [JsonIgnore]
        public override bool IsStructEntry => (Parent as ISpecParam)?.RawType == typeof(byte[]);

        #region Raw Value

        /// <summary>
        /// 스펙값 RawValue를 직접 갱신합니다.
        /// </summary>
        [JsonIgnore]
        public virtual T RawValue
        {
            get
            {
                try
                {
                    if (IsStructEntry)
                    {
                        // Both the getter and the setter cast the parent to StructSpecParam, so a
                        // structure entry's parent must be of that type.
                        var structSpecParam = (StructSpecParam)Parent;
                        return (T)GetStructEntryValue(typeof(T), structSpecParam.RawValue);
                    }
                    else
                        return _rawValue;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.GetValueFailed, Name);
                }
            }
            set
            {
                try
                {
                    ParamUtility.Validate(this, value);

                    if (IsStructEntry)
                    {
                        var structSpecParam = (StructSpecParam)Parent;
                        // Assigning the patched array back runs the parent's own store, which
                        // checks the array length and notifies the children, including this entry.
                        structSpecParam.RawValue = SetStructEntryValue(structSpecParam.RawValue, value);
                    }
                    else
                    {
                        InternelSetRawValue(value);
                    }
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.SetValueFailed, Name);
                }
            }
        }

        private void InternelSetRawValue(object value)
        {
            // A byte[] value must keep the current length. For example, replacing an 8-byte array
            // with a 6-byte one throws ByteArrayLengthMismatch and nothing is stored.
            if (_rawValue is byte[] && (_rawValue as byte[]).Length != (value as byte[]).Length)
                throw new SelriTecException(ParameterCode.ByteArrayLengthMismatch, Name);

            _rawValue = (T)value;
            // Property notifications, including the children's, are raised before the ValueChanged
            // event.
            RaiseValueChanged();
            ValueChanged?.Invoke(this, new SpecParamChangedEventArgs(this));
        }

        /// <summary>
        /// Internal, so outside code reaches it only through the explicit ISpecParam
        /// implementation.
        /// </summary>
        internal virtual void RaiseValueChanged()
        {
            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(RawValue));
            RaisePropertyChanged(nameof(EnumValue));

            if (Children != null)
                foreach (var child in from param in Children select param as ISpecParam)
                    child.RaiseValueChanged();
        }

        /// <summary>
        /// 스펙값 Value를 직접 갱신합니다.
        /// </summary>
        [JsonIgnore]
        public virtual object Value
        {
            get
            {
                try
                {
                    if (Converter != null)
                        return Converter.Convert(this, RawValue);
                    else
                        return RawValue;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.GetValueFailed, Name);
                }
            }
            set
            {
                try
                {
                    // Conversion order is the converter's ConvertBack, then the TypeDescriptor
                    // converter when a non-null value has another type (the string "3" becomes 3
                    // for an int T), otherwise a direct cast. A null value with a value-type T
                    // fails the cast and is reported as SetValueFailed.
                    if (Converter != null)
                    {
                        RawValue = (T)Converter.ConvertBack(this, value);
                    }
                    else if (value != null && value.GetType() != typeof(T))
                    {
                        var converter = TypeDescriptor.GetConverter(typeof(T));
                        RawValue = (T)converter.ConvertFrom(value);
                    }
                    else
                        RawValue = (T)value;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.SetValueFailed, Name);
                }
            }
        }

        #endregion

        #region Enum Entry
        /// <summary>
        /// The EnumSet of raw value.
        /// </summary>
        [JsonIgnore]
        public virtual EnumEntry<T> EnumEntry => EnumSet?[RawValue];

        /// <summary>
        /// The EnumValue of raw value. (Shortcut)
        /// </summary>
        [JsonIgnore]
        public string EnumValue => EnumEntry?.Value;
        #endregion
    }
}
