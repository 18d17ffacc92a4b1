/*
 * Looks up localized strings by key, or by table and property name.
 */
namespace Common.SelriTec.Localizes
{
    public interface ILocalizeConverter
    {
        string this[string index] { get; }

        string Localize(LocalizeTable table, string propertyName);
    }

}
