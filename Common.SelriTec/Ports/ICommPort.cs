/*
 * Port over an IClient that offers Read and Write calls keyed by an ICommInfo, both returning
 * bytes.
 */
using Common.SelriTec.Clients;
using Common.SelriTec.CommInfos;

namespace Common.SelriTec.Ports
{
    public interface ICommPort
    {
        IClient Client { get; }

        byte[] Read(ICommInfo info);
        byte[] Write(ICommInfo info, object value);
    }
}
