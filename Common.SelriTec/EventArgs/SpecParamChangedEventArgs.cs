/*
 * Event data naming the spec parameter that changed, carried in Param for the handler.
 */
namespace Common.SelriTec.EventArgs
{
    public class SpecParamChangedEventArgs : System.EventArgs
    {
        public ISpecParam Param { get; }

        public SpecParamChangedEventArgs(ISpecParam param)
        {
            Param = param;
        }
    }
}
