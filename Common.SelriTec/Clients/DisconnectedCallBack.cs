/*
 * Delegate taking the IClient concerned, with the same signature as ConnectedCallBack.
 */
namespace Common.SelriTec.Clients
{
    public delegate void DisconnectedCallBack(IClient client);
}
