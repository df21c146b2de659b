// Stands in for the Lidgren.Network library, which no registry here serves: a peer that only
// makes messages, with no sockets behind it.
namespace Lidgren.Network
{
    public class NetPeer
    {
        public NetOutgoingMessage CreateMessage()
        {
            return new NetOutgoingMessage();
        }
    }
}
