/*
 * Provides the shared base for parameter nodes: name, description, flags and tag with change
 * notifications, plus a parent link and an owned child collection that form a tree, localization,
 * and a command hook. Find walks the tree by a separator-joined path, and Path builds such a path.
 * GetStructEntryValue and SetStructEntryValue read and patch one entry's slice of its parent's
 * byte array, using the offsets and optional bit mask in StructEntryInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using Common.SelriTec.StructEntryInfos;
using Common.SelriTec.Utilities;
using System.IO;
using Common.SelriTec.Enumerations;
using Common.SelriTec.Localizes;
using Common.SelriTec.DependencyResolvers;

namespace Common.SelriTec
{
    public abstract class Param : IParam
    {
        #region IParam Implementations
        public abstract int Length { get; }
        public abstract IValidator Validator { get; set; }
        public abstract bool IsStructEntry { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Derived types also call this to announce computed properties such as converted values.
        /// </summary>
        public void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public event CommandExecutedEvent CommandExecuted;

        #endregion

        #region FIELD

        private string _name;
        private string _description;
        /// <summary>
        /// Created with this node passed in, so the collection knows its owning node.
        /// </summary>
        protected ParamCollection _children;
        private StructEntryInfo _structEntryInfo;
        private Representation _representation;
        private object _tag;

        #endregion

        #region FIELD For Structure

        /// <summary>
        /// Set only from inside this assembly. The derived IsStructEntry checks read it.
        /// </summary>
        public IParam Parent { get; internal set; }

        public IList<IParam> Children
        {
            get
            {
                return _children;
            }
            // Refills the existing collection instead of replacing it, so the collection created
            // with this node as owner is kept.
            private set
            {
                _children.Clear();
                foreach (var item in value)
                    _children.Add(item);
            }
        }

        #endregion

        #region Common Properties

        [JsonProperty]
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        [JsonProperty]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Parameters start editable and visible; categories and spec parameters turn editing off
        /// in their constructors.
        /// </summary>
        private bool _isEditable = true;
        [JsonProperty]
        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                _isEditable = value;
                RaisePropertyChanged(nameof(IsEditable));
            }
        }

        private bool _isVisible = true;
        [JsonProperty]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public Representation Representation
        {
            get
            {
                return _representation;
            }
            set
            {
                _representation = value;
                RaisePropertyChanged(nameof(Representation));
            }
        }

        public string Path
        {
            get
            {
                // Example: a child Speed under Motor under a root Device gives
                // "Device\Motor\Speed" on Windows, because the separator is the platform's
                // directory separator.
                if (Parent != null)
                    return $"{Parent.Path}{System.IO.Path.DirectorySeparatorChar}{Name}";
                else
                    return Name;
            }
        }

        public StructEntryInfo StructEntryInfo
        {
            get
            {
                return _structEntryInfo;
            }
            set
            {
                _structEntryInfo = value;
            }
        }

        [JsonProperty]
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
                RaisePropertyChanged(nameof(Tag));
            }
        }
        #endregion

        #region Common Dependency Properties

        /// <summary>
        /// Newtonsoft orders by the Order value, so this, DependencyResolvers and LocalizeTable are
        /// written after the other members.
        /// </summary>
        [JsonProperty(Order = int.MaxValue)]
        public List<IParam> DependencyParams { get; }

        [JsonProperty(Order = int.MaxValue)]
        public DependencyResolverList DependencyResolvers { get; }
        #endregion
        [JsonProperty(Order = int.MaxValue)]
        public LocalizeTable LocalizeTable { get; }

        #region Constructor
        /// <summary>
        /// Every node gets an empty child collection, localization table, dependency list and
        /// resolver list, so the get-only ones are never null after construction.
        /// </summary>
        public Param(string name)
        {
            Name = name;
            _children = new ParamCollection(this);
            LocalizeTable = new LocalizeTable();
            DependencyParams = new List<IParam>();
            DependencyResolvers = new DependencyResolverList();
        }
        public Param(string name, int byteOffset,int byteLength, int bitOffset, int bitLength) : this(name)
        {
            StructEntryInfo = new StructEntryInfo(byteOffset, byteLength, bitOffset,bitLength);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises CommandExecuted with this node and its dependency parameters; without a
        /// subscriber nothing happens.
        /// </summary>
        public void Execute()
        {
            CommandExecuted?.Invoke(this, DependencyParams);
        }

        /// <summary>
        /// A null converter or a null lookup result leaves the current text unchanged. Children are
        /// localized after this node.
        /// </summary>
        public virtual void Localize(ILocalizeConverter converter)
        {
            var name = converter?.Localize(LocalizeTable, nameof(Name));
            if (name != null)
                Name = name;

            var description = converter?.Localize(LocalizeTable, nameof(Description));
            if (description != null)
                Description = description;

            Validator?.Localize(converter);

            if (Children != null)
                foreach (var child in Children)
                    child.Localize(converter);
        }

        /// <summary>
        /// Paths are relative to this node and do not include its own name. Example: "Motor\Speed"
        /// splits at the first separator into "Motor" and "Speed", then each child named Motor is
        /// tried in order and the first non-null result of its Find("Speed") is returned. A path
        /// without a separator returns the first child with that exact name, and no match gives
        /// null.
        /// </summary>
        public IParam Find(string path)
        {
            string currentPath = path;
            string childrenPath = string.Empty;

            var position = path.IndexOf(System.IO.Path.DirectorySeparatorChar);

            if (position != -1)
            {
                currentPath = path.Substring(0, position);
                childrenPath = path.Substring(position + 1, path.Length - position - 1);
            }

            var matches = (from x in _children where x.Name == currentPath select x).ToArray();
            foreach (var match in matches)
                if (string.IsNullOrEmpty(childrenPath))
                    return match;
                else
                {
                    var find = match.Find(childrenPath);
                    if (find != null)
                        return find;
                }

            return null;
        }

        protected object GetStructEntryValue(Type type, byte[] structData)
        {
            ParamUtility.CheckStructEntryInfo(this);

            // Example: ByteOffset 2 and ByteLength 1 over [10, 20, 30, 40] give [30]. A mask then
            // reduces that slice in place to the entry's bits before conversion.
            var entryData = structData.Skip(StructEntryInfo.ByteOffset).Take(StructEntryInfo.ByteLength).ToArray();

            if (StructEntryInfo.BitMask != null)
                StructEntryInfo.BitMask.GetValue(ref entryData, Length);

            return ParamUtility.ByteArrayToValue(entryData, type);
        }

        /// <summary>
        /// Patches this entry's bytes into structData (the passed array is changed in place) and
        /// returns a new array holding the whole updated structure, which callers assign back to
        /// the parent's raw value.
        /// </summary>
        protected byte[] SetStructEntryValue(byte[] structData, object value)
        {
            ParamUtility.CheckStructEntryInfo(this);

            var prevData = structData.Skip(StructEntryInfo.ByteOffset).Take(StructEntryInfo.ByteLength).ToArray();
            var newData = ParamUtility.ValueToByteArray(value);

            // With a mask, only the masked bits of the previous bytes change. Without one, the new
            // value's leading bytes overwrite the whole slice.
            if (StructEntryInfo.BitMask != null)
                StructEntryInfo.BitMask.SetValue(ref prevData, newData);
            else
                Array.Copy(newData, prevData, prevData.Length);

            Array.Copy(prevData, 0, structData, StructEntryInfo.ByteOffset, StructEntryInfo.ByteLength);

            return structData.ToArray();
        }
        #endregion
    }
}
