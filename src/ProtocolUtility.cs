using System;

using Lidgren.Network;

namespace ShipCraft.NetworkProtocol
{
    /// <summary>
    /// Helpers for building outgoing messages from received ones.
    /// </summary>
    public static class ProtocolUtility
    {

        /// <summary>
        /// Creates an echo message to be sent back to the other host.
        /// </summary>
        public static NetOutgoingMessage CreateEchoMessage(NetPeer peer, NetIncomingMessage msg)
        {
            if (peer == null)
                throw new ArgumentNullException("peer");
            if (msg == null)
                throw new ArgumentNullException("msg");

            NetOutgoingMessage returnMessage = peer.CreateMessage();
            // Shares the incoming buffer instead of copying it, and LengthBits keeps the full bit
            // length, so the echo repeats the whole message, including the leading action byte.
            returnMessage.Data = msg.Data;
            returnMessage.LengthBits = msg.LengthBits;

            return returnMessage;
        }

    }

}
