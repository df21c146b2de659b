using Lidgren.Network;
using Xunit;

// EntityFactory.Instance and MessageProcessor.Instance are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShipCraft.NetworkProtocol.Tests
{
    static class Wire
    {
        public static readonly NetPeer Peer = new NetPeer();

        /// <summary>
        /// Hands a sent message to the receiving end, as the transport would.
        /// </summary>
        public static NetIncomingMessage Receive(NetOutgoingMessage msg)
        {
            return new NetIncomingMessage { Data = msg.Data, LengthBits = msg.LengthBits };
        }
    }
}
