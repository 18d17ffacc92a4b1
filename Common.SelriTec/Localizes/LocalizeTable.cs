using System.Collections.Generic;

namespace Common.SelriTec.Localizes
{
    /// <summary>
    /// Localization keys by property name, e.g. "Name" to "param.mode.name".
    /// </summary>
    public class LocalizeTable : Dictionary<string, string>
    {
    }
}
