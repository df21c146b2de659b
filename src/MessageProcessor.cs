using System;
using System.Collections.Generic;
using System.Linq;

using Lidgren.Network;


using ShipCraft.NetworkProtocol.Actions;
using ShipCraft.NetworkProtocol.MessageData;



namespace ShipCraft.NetworkProtocol
{
    /// <summary>
    /// Handles all incomming messages and redirects then to the proper channels.
    /// This is a Singleton object that outside systems can register as a handler
    /// for different types of DataActions.
    /// </summary>
    public class MessageProcessor
    {


        #region Comand Handler Functions
        ////////////////////////////////////////////////////////////////////
        //                        Command Handlers                        //
        ////////////////////////////////////////////////////////////////////
        #region Delegates

        public delegate void MessageHandler(DataAction action, NetIncomingMessage msg);

        #endregion

        /// <summary>
        /// Plain Dictionary and Lists without locks, so registration and dispatch should stay on
        /// one thread.
        /// </summary>
        private Dictionary<MessageHandlerType, List<MessageHandler>> handlerTable = new Dictionary<MessageHandlerType, List<MessageHandler>>();


        /// <summary>
        /// Lazy creation without locking; two threads reaching this at once can each build an
        /// instance.
        /// </summary>
        private static MessageProcessor instance;
        public static MessageProcessor Instance
        {
            get
            {
                if (instance == null)
                    instance = new MessageProcessor();
                return instance;
            }
        }


        /// <summary>
        /// Registers a handler with an array of Handler Types.
        /// </summary>
        /// <param name="Types">An Array of Types to be registered.</param>
        /// <param name="Handler">The handler that will be called on incomming messages.</param>
        /// <exception cref="ArgumentNullException">thrown when either 'Type' or 'Handler' are null.</exception>
        public void RegisterHandler(MessageHandlerType[] Types, MessageHandler Handler)
        {
            if (Handler == null) throw new ArgumentNullException("Handler");
            if (Types == null) throw new ArgumentNullException("Types");

            // Types before a failing one stay registered; an empty array registers nothing.
            foreach (MessageHandlerType type in Types)
                RegisterHandler(type, Handler);
        }

        /// <summary>
        /// Registers a handler with a specific Handler Type.
        /// </summary>
        /// <param name="Type">The MessageHandlerType to be registered.</param>
        /// <param name="Handler">The handler that will be called on incomming messages.</param>
        /// <exception cref="ArgumentNullException">thrown when 'Handler' is null.</exception>
        public void RegisterHandler(MessageHandlerType Type, MessageHandler Handler)
        {
            if (Handler == null) throw new ArgumentNullException("Handler");

            // A type's list is created on its first registration and never deleted afterwards.
            List<MessageHandler> currentList = handlerTable.Keys.Contains(Type) ? handlerTable[Type] : null;

            if (currentList == null)
            {
                currentList = new List<MessageHandler>();
                handlerTable.Add(Type, currentList);
            }

            // Duplicates are kept, so the same handler registered twice for a type runs twice per
            // message.
            currentList.Add(Handler);
        }

        /// <summary>
        /// Unregister a Command Handler, the handler and Type pair must be the same as when the handler was added.
        /// </summary>
        /// <param name="Type">The MessageCommand type that is associated with the handler.</param>
        /// <param name="Handler">The handler to be removed.  Handlers are removed if the handler and type pair match.</param>
        /// <exception cref="ArgumentNullException">thrown when 'Handler' is null.</exception>
        public void UnRegisterHandler(MessageHandlerType Type, MessageHandler Handler)
        {
            if (Handler == null) throw new ArgumentNullException("Handler");

            if (handlerTable.Keys.Contains(Type))
            {
                List<MessageHandler> currentList = handlerTable[Type];
                if (currentList != null)
                {
                    // Remove drops only the first matching entry, so a handler added twice must be
                    // removed twice. The emptied list stays in the table.
                    currentList.Remove(Handler);
                }
            }
        }

        /// <summary>
        /// A messages handler to notify handler function of a new command.
        /// </summary>
        /// <param name="action">the DataAction of the message.</param>
        /// <param name="msg">The original message recived.</param>
        public bool InvokeHandler(MessageHandlerType Type, DataAction action, NetIncomingMessage msg)
        {
            if (handlerTable.Keys.Contains(Type))
            {
                List<MessageHandler> currentList = handlerTable[Type];
                if (currentList != null)
                {
                    // Handlers run in registration order on the caller's thread; one that throws
                    // stops the rest and the exception reaches the caller. Adding or removing a
                    // handler for this type from inside a handler makes ForEach throw.
                    currentList.ForEach(x => x(action, msg));
                }
                return true;
            }

            return false;
        }
    #endregion

        /// <summary>
        /// Sends a message contents onto its appropriate handler.
        /// </summary>
        /// <param name="msg">The message as recived from the network.</param>
        /// <returns>true = message process properly, false an error occored.</returns>
        public bool ProcessIncommingMessage(NetIncomingMessage msg)
        {
            // The first byte picks the action kind; a byte outside the ActionType values falls to
            // the default case and returns false without reading further.
            ActionType messageType = (ActionType) msg.ReadByte();
            BaseAction action = null;

            /// Check each action type to see the type of message being sent to us.
            switch (messageType)
            {
                /// Handle Data action, are commands from one system to the next about particular pieces of
                /// game state. We dont care directly about what kind of messages these are so long as they
                /// have been registered with a handler.
                case ActionType.DataAction:
                {
                    // The handler type is read as a 32-bit int right after the one-byte action
                    // type, so senders must write the same order and widths.
                    MessageHandlerType type = (MessageHandlerType) msg.ReadInt32();
                    DataAction dAction = new DataAction(type);
                    dAction.ReadFromMessage(msg);

                    // Returns true whenever the type has a list, even an empty one left after
                    // every handler was unregistered; false only if no handler was ever registered
                    // for it.
                    return InvokeHandler(type, dAction, msg);
                }
                /// Handel entity actions, these are chagnes to game state coming from the server to the
                /// client.  This is how objcets will 'load into' the game world, and how the state of
                /// objects and properaties thereof are changed.  This is a message type specifically
                /// reserved for this purpose.
                case ActionType.EntitySyncAction:
                {
                    // The sync action reads its own payload below, and nothing here passes it to a
                    // handler.
                    action = new EntitySyncAction(true);
                }
                break;

                default:
                    return false;
            }

            if (action != null)
            {
                action.ReadFromMessage(msg);
                return true;
            }
            else
                return false;
        }

    }
}
