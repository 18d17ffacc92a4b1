/*
 * Holds a device parameter with two raw values: a project value kept in memory and saved to JSON,
 * and an online value written to and read back from a device through a communication port.
 * Displayed values are the raw values passed through optional converters, and enum sets map raw
 * values to named entries. When the parent's raw type is a byte array, this parameter is a
 * structure entry and reads its raw values as a slice of the parent's array. Each change is pushed
 * out through property notifications, value-changed events, dependency resolvers and a walk down
 * the children.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.ComponentModel;
using Common.SelriTec.CommInfos;
using Common.SelriTec.Exceptions;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Converters;
using Common.SelriTec.Ports;
using Common.SelriTec.Validators;
using Common.SelriTec.Collections;
using Common.SelriTec.Utilities;
using Common.SelriTec.EventArgs;
using Common.SelriTec.DependencyResolvers;
using Common.SelriTec.Localizes;

namespace Common.SelriTec
{
    public abstract class CommParam<T> : Param, ICommParam
    {
        #region [ICommParam Implementations]

        object ICommParam.DefaultValue => DefaultValue;

        /// <summary>
        /// The untyped setters cast straight to T, so a value of another type fails with an invalid
        /// cast rather than being converted. ProjectValue and OnlineValue are the paths that
        /// convert.
        /// </summary>
        object ICommParam.OnlineRawValue { get => OnlineRawValue; set => OnlineRawValue = (T)value; }
        object ICommParam.ProjectRawValue { get => ProjectRawValue; set => ProjectRawValue = (T)value; }

        IEnumEntry ICommParam.OnlineEnumEntry => OnlineEnumEntry;
        IEnumEntry ICommParam.ProjectEnumEntry => ProjectEnumEntry;
        /// <summary>
        /// Setting through the interface requires an EnumSet&lt;T&gt;; any other enum set type
        /// fails the cast.
        /// </summary>
        IEnumSet ICommParam.EnumSet { set => EnumSet = (EnumSet<T>)value; }
        IEnumSet ICommParam.ProjectEnumSet
        {
            get => ProjectEnumSet;
            set => ProjectEnumSet = (EnumSet<T>)value;
        }
        IEnumSet ICommParam.OnlineEnumSet
        {
            get => OnlineEnumSet;
            set => OnlineEnumSet = (EnumSet<T>)value;
        }
        void ICommParam.RaiseOnlineValueChanged() => RaiseOnlineValueChanged();
        void ICommParam.RaiseProjectValueChanged() => RaiseProjectValueChanged();
        
        public event CommParamValueChangedEvent ProjectValueChanged;
        public event CommParamValueChangedEvent OnlineValueChanged;
        
        /// <summary>
        /// Used here to choose the word-swap path in ReadOnlineValue. On a parent, it also decides
        /// whether the children count as structure entries.
        /// </summary>
        public Type RawType => typeof(T);

        /// <summary>
        /// Not serialized, so a port must be assigned after loading before online values can be
        /// read or written.
        /// </summary>
        [JsonIgnore]
        public ICommPort CommPort
        {
            get
            {
                return _commPort;
            }
            set
            {
                _commPort = value;
                RaisePropertyChanged(nameof(CommPort));
            }
        }

        [JsonIgnore]
        public bool IsOnline
        {
            get
            {
                // A structure entry reports its parent's online state, and its own field is
                // ignored while it is one.
                if (IsStructEntry)
                    return (Parent as ICommParam).IsOnline;
                else 
                    return _isOnline;
            }
            set
            {
                // The setter stores the field and re-raises the notification down through the
                // children, even for a structure entry whose getter reads the parent instead.
                _isOnline = value;
                RaiseIsOnlineChanged();
            }
        }

        /// <summary>
        /// True only when the parent is a communication parameter whose raw type is byte[]. A null
        /// parent, or one that is not an ICommParam, gives false.
        /// </summary>
        [JsonIgnore]
        public override bool IsStructEntry => (Parent as ICommParam)?.RawType == typeof(byte[]);

        [JsonIgnore]
        public IConverter Converter
        {
            // Write-only shortcut that gives both online and project values the same converter.
            // Each assignment raises its own change notifications.
            set
            {
                OnlineValueConverter = value;
                ProjectValueConverter = value;
            }
        }

        [JsonProperty(Order = 1)]
        public ICommInfo CommInfo { get; set; }

        [JsonProperty(Order = 1)]
        public IConverter ProjectValueConverter
        {
            get
            {
                return _projectValueConverter;
            }
            set
            {
                // Replacing the converter changes the converted ProjectValue, so value listeners
                // are notified as well as the property itself.
                _projectValueConverter = value;
                RaiseProjectValueChanged();
                RaisePropertyChanged(nameof(ProjectValueConverter));
            }
        }

        [JsonProperty(Order = 1)]
        public IConverter OnlineValueConverter
        {
            get
            {
                return _onlineValueConverter;
            }
            set
            {
                _onlineValueConverter = value;
                RaiseOnlineValueChanged();
                RaisePropertyChanged(nameof(OnlineValueConverter));
            }
        }

        [JsonProperty(Order = 1)]
        public override IValidator Validator
        {
            get
            {
                return _validator;
            }
            set
            {
                // Besides the property change, both the online and the project value notifications
                // are raised.
                _validator = value;
                RaisePropertyChanged(nameof(Validator));
                RaiseOnlineValueChanged();
                RaiseProjectValueChanged();
            }
        }

        [JsonIgnore]
        public EnumSet<T> EnumSet
        {
            set
            {
                OnlineEnumSet = value;
                ProjectEnumSet = value;
            }
        }

        [JsonProperty(Order = 1)]
        public EnumSet<T> OnlineEnumSet
        {
            get
            {
                return _onlineEnumSet;
            }
            set
            {
                // Only a different reference raises the online change, so reassigning the same set
                // does nothing.
                if (_onlineEnumSet != value)
                {
                    _onlineEnumSet = value;
                    RaiseOnlineValueChanged();
                }
            }
        }

        [JsonProperty(Order = 1)]
        public EnumSet<T> ProjectEnumSet
        {
            get
            {
                return _projectEnumSet;
            }
            set
            {
                if (_projectEnumSet != value)
                {
                    _projectEnumSet = value;
                    RaiseProjectValueChanged();
                }
            }
        }
        #endregion

        #region FIELD

        private IValidator _validator;
        private bool _isOnline;
        private IConverter _projectValueConverter;
        private IConverter _onlineValueConverter;
        private ICommPort _commPort;

        /// <summary>
        /// Only the project raw value is written to JSON, under the name ProjectValue. The online
        /// raw value carries no attribute and is not serialized.
        /// </summary>
        [JsonProperty(Order = 1, PropertyName = "ProjectValue")]
        protected T _projectRawValue;

        protected T _onlineRawValue;
        private EnumSet<T> _onlineEnumSet;
        private EnumSet<T> _projectEnumSet;

        #endregion


        #region FIELD For Converter
        public string OnlineValueUnit
        {
            get
            {
                return _onlineValueUnit;
            }
            set
            {
                _onlineValueUnit = value;
                RaisePropertyChanged(nameof(OnlineValueUnit));
            }
        }

        public string ProjectValueUnit
        {
            get
            {
                return _projectValueUnit;
            }
            set
            {
                _projectValueUnit = value;
                RaisePropertyChanged(nameof(ProjectValueUnit));
            }
        }

        /// <summary>
        /// Write-only shortcut that assigns the same unit to the online and project values.
        /// </summary>
        public string ValueUnit
        {
            set
            {
                OnlineValueUnit = value;
                ProjectValueUnit = value;
            }
        }

        /// <summary>
        /// DefaultValue is "raw default value" (ProjectRawValue 와 OnlineRawValue의 원래 값입니다.)
        /// </summary>
        [JsonProperty(Order = 1)]
        public T DefaultValue { get; protected set; }

        /// <summary>
        /// In project value.
        /// Value 정의
        /// DefaultValue
        /// ProjectRawValue
        /// OnlineRawValue
        /// Project Value = Converter(ProjectRawValue); 
        /// Online Value = Converter(OnlineRawValue);
        /// </summary>
        [JsonIgnore]
        public object ProjectValue
        {
            get
            {
                try
                {
                    if (ProjectValueConverter != null)
                        return ProjectValueConverter.Convert(this, ProjectRawValue);
                    else
                        return ProjectRawValue;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Library exceptions pass through unchanged. Any other failure, such as a
                    // throwing converter, is wrapped with GetProjectValueFailed and the parameter
                    // name.
                    throw new SelriTecException(e, ParameterCode.GetProjectValueFailed, Name);
                }
            }
            set
            {
                try
                {
                    // Conversion order is the converter's ConvertBack first, then the
                    // TypeDescriptor converter for T when value has another type (for example the
                    // string "12" becomes 12 when T is int), otherwise a direct cast. Every path
                    // ends in the ProjectRawValue setter, which validates.
                    if (ProjectValueConverter != null)
                        ProjectRawValue = (T)ProjectValueConverter.ConvertBack(this, value);
                    else if (value.GetType() != typeof(T))
                    {
                        var converter = TypeDescriptor.GetConverter(typeof(T));
                        ProjectRawValue = (T)converter.ConvertFrom(value);
                    }
                    else
                        ProjectRawValue = (T)value;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.SetProjectValueFailed, Name);
                }
            }
        }

        /// <summary>
        /// In online value
        /// Value 정의
        /// DefaultValue
        /// ProjectRawValue
        /// OnlineRawValue
        /// Project Value = Converter(ProjectRawValue); 
        /// Online Value = Converter(OnlineRawValue);
        /// </summary>
        [JsonIgnore]
        public object OnlineValue
        {
            get
            {
                try
                {
                    if (OnlineValueConverter != null)
                        return OnlineValueConverter.Convert(this, OnlineRawValue);
                    else
                        return OnlineRawValue;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.GetOnlineValueFailed, Name);
                }
            }
            set
            {
                try
                {
                    // Uses the same conversion order as ProjectValue, but the result goes to the
                    // OnlineRawValue setter, which writes to the device.
                    if (OnlineValueConverter != null)
                        OnlineRawValue = (T)OnlineValueConverter.ConvertBack(this, value);
                    else if (value.GetType() != typeof(T))
                    {
                        var converter = TypeDescriptor.GetConverter(typeof(T));
                        OnlineRawValue = (T)converter.ConvertFrom(value);
                    }
                    else
                        OnlineRawValue = (T)value;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.SetOnlineValueFailed, Name);
                }
            }
        }

        private string _onlineValueUnit;
        private string _projectValueUnit;
        #endregion

        #region Raw Value

        [JsonIgnore]
        public virtual T ProjectRawValue
        {
            get
            {
                try
                {
                    // For a structure entry, the value is decoded from the parent's current
                    // project byte array on every read, not from _projectRawValue.
                    if (IsStructEntry)
                    {
                        var structCommParam = (ICommParam)Parent;
                        return (T)GetStructEntryValue(typeof(T), (byte[])structCommParam.ProjectRawValue);
                    }
                    else
                        return _projectRawValue;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.GetProjectValueFailed, Name);
                }
            }
            set
            {
                try
                {
                    // Validation runs before anything is stored here or in the parent.
                    ParamUtility.Validate(this, value);

                    if (IsStructEntry)
                    {
                        var structCommParam = (ICommParam)Parent;
                        // The patched array is assigned back through the parent's setter. The
                        // parent then raises its change notifications, and its walk over children
                        // reaches this entry's notifications too.
                        structCommParam.ProjectRawValue = SetStructEntryValue((byte[])structCommParam.ProjectRawValue, value);
                    }
                    else
                        InternelSetProjectRawValue(value);
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.SetProjectValueFailed, Name);
                }
            }
        }

        [JsonIgnore]
        public virtual T OnlineRawValue
        {
            get
            {
                try
                {
                    if (IsStructEntry)
                    {
                        var structCommParam = (ICommParam)Parent;
                        return (T)GetStructEntryValue(typeof(T), (byte[])structCommParam.OnlineRawValue);
                    }
                    else
                        return _onlineRawValue;
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.GetOnlineValueFailed, Name);
                }
            }
            set
            {
                try
                {
                    // Validates the value, checks for a port and comm info, then writes the raw
                    // value to the device.
                    ParamUtility.Validate(this, value);
                    ParamUtility.CheckCommPort(this);
                    ParamUtility.CheckCommInfo(this);

                    CommPort.Write(CommInfo, value);

                    // The setter never stores the written value itself; it stores whatever the
                    // device returns on the read-back, so the online value reflects the device
                    // even if that differs from what was written.
                    ReadOnlineValue();
                }
                catch (SelriTecException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new SelriTecException(e, ParameterCode.SetOnlineValueFailed, Name);
                }
            }
        }
        #endregion

        #region Enum Entry
        /// <summary>
        /// The EnumSet of raw value in online.
        /// </summary>
        [JsonIgnore]
        public virtual EnumEntry<T> OnlineEnumEntry => OnlineEnumSet?[OnlineRawValue];

        /// <summary>
        /// The EnumSet of raw value in project.
        /// </summary>
        [JsonIgnore]        
        public virtual EnumEntry<T> ProjectEnumEntry => ProjectEnumSet?[ProjectRawValue];

        /// <summary>
        /// The EnumValue of raw value in online. (Shortcut)
        /// </summary>
        [JsonIgnore]        
        public string OnlineEnumValue => OnlineEnumEntry?.Value;

        /// <summary>
        /// The EnumValue of raw value in project. (Shortcut)
        /// </summary>
        [JsonIgnore]        
        public string ProjectEnumValue => ProjectEnumEntry?.Value;
        #endregion

        #region Constructor
        /// <summary>
        /// Online and project raw values both start at DefaultValue.
        /// </summary>
        public CommParam(string name, T defaultValue) : base(name)
        {
            DefaultValue = defaultValue;
            _onlineRawValue = defaultValue;
            _projectRawValue = defaultValue;
        }

        // Online value를 읽어서 파라미터에 할당합니다.
        public void ReadOnlineValue()
        {
            // Reads raw bytes for CommInfo from the port, word-swaps them when T is byte[],
            // converts them to T and stores them, which also marks the parameter online. Any
            // failure marks it offline before the exception leaves. The exception is wrapped with
            // GetOnlineValueFailed unless it is already a library exception.
            try
            {
                ParamUtility.CheckCommPort(this);
                ParamUtility.CheckCommInfo(this);

                var dataFromDevice = CommPort.Read(CommInfo);

                // 바이트 배열일 경우
                if (RawType == typeof(byte[]))
                    dataFromDevice = ParamUtility.WordSwap(dataFromDevice);

                var value = ParamUtility.ByteArrayToValue(dataFromDevice, RawType);

                InternelSetOnlineRawValue(value);
            }
            catch (SelriTecException)
            {
                IsOnline = false;
                throw;
            }
            catch (Exception e)
            {
                IsOnline = false;
                throw new SelriTecException(e, ParameterCode.GetOnlineValueFailed, Name);
            }
        }
        #endregion


        /// <summary>
        /// The default returns the same reference. Derived types can override it so that stored
        /// values do not share an array or object with the caller.
        /// </summary>
        protected virtual T GetDeepCopyValue(T value)
        {
            return value;
        }

        /// <summary>
        /// Stores the value without validation or device access, raises the online change
        /// notifications, then sets IsOnline, whose notification also reaches the children.
        /// </summary>
        public void InternelSetOnlineRawValue(object value)
        {
            _onlineRawValue = GetDeepCopyValue((T)value);
            RaiseOnlineValueChanged();
            IsOnline = true;
        }

        /// <summary>
        /// Stores without validation; of the two project paths, only the ProjectRawValue setter
        /// validates.
        /// </summary>
        protected void InternelSetProjectRawValue(object value)
        {
            _projectRawValue = GetDeepCopyValue((T)value);
            RaiseProjectValueChanged();
        }

        /// <summary>
        /// Raises notifications for the five project-side properties, then the ProjectValueChanged
        /// event, then each non-null dependency resolver. It then recurses into each child so that
        /// structure entries announce values decoded from the changed parent bytes.
        /// </summary>
        public virtual void RaiseProjectValueChanged()
        {
            RaisePropertyChanged(nameof(ProjectValue));
            RaisePropertyChanged(nameof(ProjectRawValue));
            RaisePropertyChanged(nameof(ProjectEnumSet));
            RaisePropertyChanged(nameof(ProjectEnumValue));
            RaisePropertyChanged(nameof(ProjectEnumEntry));
            ProjectValueChanged?.Invoke(this, new CommParamValueChangedEventArgs(this));

            foreach (var resolver in DependencyResolvers)
                resolver?.OnProjectValueChanged(this);

            if (Children != null)
                foreach (var child in from param in Children select param as ICommParam)
                    child.RaiseProjectValueChanged();
        }

        /// <summary>
        /// Online counterpart of RaiseProjectValueChanged, with the same order of notifications,
        /// event, resolvers and children.
        /// </summary>
        public virtual void RaiseOnlineValueChanged()
        {
            RaisePropertyChanged(nameof(OnlineValue));
            RaisePropertyChanged(nameof(OnlineRawValue));
            RaisePropertyChanged(nameof(OnlineEnumSet));
            RaisePropertyChanged(nameof(OnlineEnumValue));
            RaisePropertyChanged(nameof(OnlineEnumEntry));
            OnlineValueChanged?.Invoke(this, new CommParamValueChangedEventArgs(this));

            foreach (var resolver in DependencyResolvers)
                resolver?.OnOnlineValueChanged(this);

            if (Children != null)
                foreach (var child in from param in Children select param as ICommParam)
                    child.RaiseOnlineValueChanged();
        }

        /// <summary>
        /// Children recurse because a structure entry's IsOnline getter reads its parent's state.
        /// </summary>
        public void RaiseIsOnlineChanged()
        {
            RaisePropertyChanged(nameof(IsOnline));

            if (Children != null)
                foreach (var child in from param in Children select param as ICommParam)
                    child.RaiseIsOnlineChanged();
        }

        /// <summary>
        /// Localizes both enum sets and a localizable Tag before the base pass over name,
        /// description, validator and children.
        /// </summary>
        public override void Localize(ILocalizeConverter converter)
        {
            OnlineEnumSet?.Localize(converter);
            ProjectEnumSet?.Localize(converter);

            (Tag as ILocalizable)?.Localize(converter);

            base.Localize(converter);
        }

        /// <summary>
        /// Example: a parameter named Speed with T int prints "[System.Int32] Speed".
        /// </summary>
        public override string ToString()
        {
            return $"[{RawType}] {Name}";
        }
    }
}
