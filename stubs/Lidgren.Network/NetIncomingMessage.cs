// Stands in for the Lidgren.Network library, which no registry here serves: a received message.
// With no transport, it is made from an outgoing message's Data and LengthBits.
namespace Lidgren.Network
{
    public class NetIncomingMessage : NetBuffer
    {
    }
}
