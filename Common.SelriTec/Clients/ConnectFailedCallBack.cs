/*
 * Delegate taking the IClient concerned; IClient types OnConnectFailed with it.
 */
namespace Common.SelriTec.Clients
{
    public delegate void ConnectFailedCallBack(IClient client);
}
