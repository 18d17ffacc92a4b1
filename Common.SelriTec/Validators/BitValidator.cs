/*
 * Accepts a byte of 0 or 1 only, and carries a description that localization can replace.
 */
using Common.SelriTec.Localizes;

namespace Common.SelriTec.Validators
{
    /// <summary>
    /// Accepts the byte values 0 and 1 only.
    /// </summary>
    public class BitValidator : IValidator
    {
        public string Description { get; set; }

        public LocalizeTable LocalizeTable { get; } = new LocalizeTable();

        /// <summary>
        /// The pattern needs a boxed byte, so an int 1 or a bool true fails as well.
        /// </summary>
        public bool Validate(object value) => value is byte bit && bit <= 1;

        public void Localize(ILocalizeConverter converter)
        {
            // A null converter or a missing key gives null here, which leaves Description as it
            // was.
            var description = converter?.Localize(LocalizeTable, nameof(Description));
            if (description != null)
                Description = description;
        }
    }
}
