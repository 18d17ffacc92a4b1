/*
 * Defines a grouping node that holds child parameters but has no value of its own. It reports a
 * length of -1, cannot be edited, and counts as a structure entry whenever it has a parent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Common.SelriTec.CommInfos;
using Common.SelriTec.Exceptions;
using Common.SelriTec.EnumEntries;
using Common.SelriTec.Converters;
using Common.SelriTec.Ports;
using Common.SelriTec.Validators;
using Common.SelriTec.Collections;

namespace Common.SelriTec
{
    public class CategoryParam : Param
    {
        #region Override Properties

        public override IValidator Validator { get; set; }

        public override int Length => -1;

        /// <summary>
        /// Unlike value parameters, any parent at all makes a category a structure entry.
        /// </summary>
        public override bool IsStructEntry => Parent != null;

        #endregion

        #region Constructor

        public CategoryParam(string name) : base(name)
        {
            _children = new ParamCollection(this);
            IsEditable = false;
        }

        #endregion
    }
}
