using System.Linq;

namespace ShipCraft.NetworkProtocol.MessageData
{
    /// <summary>
    /// Message Handler Types allow you to register for only the message types which
    /// you need, and help seperate Networking, Game Logic, Chat, and any other future
    /// handler systems that may be added to the game.
    /// </summary>
    public enum MessageHandlerType
    {
        /// <summary>
        /// This is a message handler type that is called when the user disconnects from
        /// the Server to which she was connected.
        /// </summary>
        PlayerDisconnect,

        /// <summary>
        /// This is a message handler type that is called when a new player connects
        /// to the server.
        /// </summary>
        PlayerConnectedData,

        /// <summary>
        /// This is a message handler type that is called when a player has typed
        /// a chat message.
        /// </summary>
        PlayerChatMessage
    }
}
