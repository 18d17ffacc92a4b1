/*
 * Contract for a conversion that exposes only an integer Priority.
 */
namespace Common.SelriTec.Conversions
{
    public interface IConversion {
        int Priority { get; }

    }
}
