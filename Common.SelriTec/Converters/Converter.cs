/*
 * Typed base for converters: subclasses implement Convert and ConvertBack over T and U. The
 * explicit IConverter members cast the object argument and call them. Any failure other than
 * SelriTecException is wrapped in a SelriTecException that carries ConvertFailed, the parameter
 * name, the value and the target type's name.
 */
using System;
using Common.SelriTec.Exceptions;

namespace Common.SelriTec.Converters
{

    public abstract class Converter<T, U> : IConverter
    {
        public Type RawType => typeof(T);
        public Type ConvertedType => typeof(U);

        object IConverter.Convert(IParam param, object value)
        {
            try
            {
                // A value that is not a T makes the cast itself throw, and that error is reported
                // as ConvertFailed like any other.
                return Convert(param, (T)value);
            }
            catch (SelriTecException)
            {
                // SelriTecException passes through unchanged so a converter's own error code is not
                // replaced.
                throw;
            }
            catch (Exception e)
            {
                throw new SelriTecException(e, ParameterCode.ConvertFailed, param.Name, value, ConvertedType.Name);
            }
        }

        object IConverter.ConvertBack(IParam param, object value)
        {
            try
            {
                return ConvertBack(param, (U)value);
            }
            catch (SelriTecException)
            {
                throw;
            }
            catch (Exception e)
            {
                // RawType's name is reported here because ConvertBack produces a T, while Convert
                // reports ConvertedType.
                throw new SelriTecException(e, ParameterCode.ConvertFailed, param.Name, value, RawType.Name);
            }
        }

        public abstract U Convert(IParam param, T value);
        public abstract T ConvertBack(IParam param, U value);
    }
}
