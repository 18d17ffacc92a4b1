using Common.SelriTec.Conversions;
using System.Collections.Generic;

namespace Common.SelriTec.OptionCollections
{
    /// <summary>
    /// The conversions of an enum entry.
    /// </summary>
    public class ConversionCollection : List<IConversion>
    {
    }
}
