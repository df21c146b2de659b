using System;
using System.Linq;

namespace ShipCraft.NetworkProtocol.Actions
{
    /// <summary>
    /// Defines the different type of action classes available for tansmission.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Data Action is a 'command' in the system.  All Data actions are defined by
        /// a type from the protocol.  Your own systems may register handlers for
        /// specific DataAction types.
        /// </summary>
        DataAction,

        /// <summary>
        /// The Entity Sync action is how objects in the game world will reflect their
        /// state from the server to the Client.
        /// </summary>
        EntitySyncAction
    }
}
