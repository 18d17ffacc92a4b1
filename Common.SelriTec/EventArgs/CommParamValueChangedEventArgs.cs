/*
 * Event data naming the comm parameter whose value changed; ProjectValueChanged handlers read its
 * Param.
 */
namespace Common.SelriTec.EventArgs
{
    public class CommParamValueChangedEventArgs : System.EventArgs
    {
        public ICommParam Param { get; }

        public CommParamValueChangedEventArgs(ICommParam param)
        {
            Param = param;
        }
    }
}
