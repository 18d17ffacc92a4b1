/*
 * Event signature for ICommParam's OnlineValueChanged and ProjectValueChanged, carrying
 * CommParamValueChangedEventArgs.
 */
using Common.SelriTec.Exceptions;

namespace Common.SelriTec
{
    public delegate void CommParamValueChangedEvent(object sender, EventArgs.CommParamValueChangedEventArgs args);
}
