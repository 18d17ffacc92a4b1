/*
 * Contract for a connection that is started with Run and ended with Stop or Close. It reports its
 * state through IsConnected and three callback properties, moves raw bytes through Send and Recv,
 * and offers a cancellable asynchronous connection check.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Common.SelriTec.Clients
{
    public interface IClient
    {
        bool IsConnected { get; }

        ConnectedCallBack OnConnected { get; set; }
        ConnectedCallBack OnDisconnected { get; set; }
        ConnectFailedCallBack OnConnectFailed { get; set; }

        int CommTimeout { get; }
        int ConnectTimeout { get; }

        void Run();

        void Stop();

        void Close();

        int Recv(byte[] buffer, int offset, int len);
        int Send(byte[] value);

        void DiscardBuffer();

        Task<bool> ConnectCheckAsync(CancellationToken cancelToken);
    }
}
