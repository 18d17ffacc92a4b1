using System.Collections.ObjectModel;

namespace Common.SelriTec.Collections
{
    /// <summary>
    /// The children of a parameter; each child added or set here gets the owner as its Parent.
    /// </summary>
    public class ParamCollection : ObservableCollection<IParam>
    {
        private readonly Param _owner;

        public ParamCollection(Param owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, IParam item)
        {
            SetParent(item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, IParam item)
        {
            SetParent(item);
            base.SetItem(index, item);
        }

        private void SetParent(IParam item)
        {
            if (item is Param param)
                param.Parent = _owner;
        }
    }
}
