/*
 * Narrows RawValue to T, hiding the object-typed RawValue of ISpecParam.
 */
using Common.SelriTec.Converters;
using Common.SelriTec.EnumEntries;
using Newtonsoft.Json;
namespace Common.SelriTec
{
    public interface ISpecParam<T> : ISpecParam
    {
        new T RawValue { get; set; }

    }
}
