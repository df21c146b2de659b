/*
 * Contract for objects that read themselves from, and write themselves into, Lidgren messages.
 */
using Lidgren.Network;

namespace ShipCraft.NetworkProtocol
{
    interface INetworkSerializable
    {
        void ReadFromMessage(NetIncomingMessage msg);
        void WriteIntoMessage(NetOutgoingMessage msg);
    }
}
