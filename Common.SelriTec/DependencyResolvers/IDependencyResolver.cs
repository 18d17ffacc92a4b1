/*
 * Receives a parameter after its online or its project value changes.
 */
namespace Common.SelriTec.DependencyResolvers
{
    public interface IDependencyResolver
    {
        void OnOnlineValueChanged(IParam param);
        void OnProjectValueChanged(IParam param);
    }
}
