// Stands in for the Lidgren.Network library, which no registry here serves: a message being
// written for sending.
namespace Lidgren.Network
{
    public class NetOutgoingMessage : NetBuffer
    {
    }
}
