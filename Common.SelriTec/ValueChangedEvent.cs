/*
 * Event signature for ISpecParam.ValueChanged, carrying SpecParamChangedEventArgs.
 */
using Common.SelriTec.Exceptions;

namespace Common.SelriTec
{
    public delegate void ValueChangedEvent(object sender, EventArgs.SpecParamChangedEventArgs args);
}
