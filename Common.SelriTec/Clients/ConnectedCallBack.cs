/*
 * Delegate taking the IClient concerned; IClient uses it for OnConnected and OnDisconnected.
 */
namespace Common.SelriTec.Clients
{
    public delegate void ConnectedCallBack(IClient client);
}
