/*
 * Singleton converter between a raw byte array and a hex string built by ParamUtility. ConvertBack
 * parses the string and resizes the bytes to the parameter's Length.
 */
using Common.SelriTec.Utilities;

namespace Common.SelriTec.Converters
{
    public class ByteArrayToHexStringConverter : SingletonConverter<ByteArrayToHexStringConverter, byte[], string>
    {
        public override string Convert(IParam param, byte[] value)
        {
            return ParamUtility.ByteArrayToHexString(value);
        }

        public override byte[] ConvertBack(IParam param, string value)
        {
            return ParamUtility.Resize(ParamUtility.HexStringToByteArray(value), param.Length);
        }
    }
}
