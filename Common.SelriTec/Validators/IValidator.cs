/*
 * Localizable check with an editable Description; Validate returns whether a value is accepted.
 */
using Common.SelriTec.Exceptions;
using Common.SelriTec.Localizes;
using Newtonsoft.Json;

namespace Common.SelriTec.Validators
{
    public interface IValidator : ILocalizable
    {
        string Description{ get; set; }

        bool Validate(object value);
    }
}
