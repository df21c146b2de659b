/*
 * Runs both ends of the protocol in one process, handing each sent message to the receiving side
 * with Receive. It registers OnPlayerData for the whole player-data group, sends three player
 * commands, processes each one and keeps the received chat message. Next it builds an entity sync
 * message from a changed ship. It restores the ship before processing that message, so the printed
 * ship shows what the message carried. Last, it echoes the kept chat message back through the
 * processor.
 */
using System;
using Lidgren.Network;
using ShipCraft.NetworkProtocol;
using ShipCraft.NetworkProtocol.Actions;
using ShipCraft.NetworkProtocol.Entity;
using ShipCraft.NetworkProtocol.Entity.Entities;
using ShipCraft.NetworkProtocol.Entity.Properties;
using ShipCraft.NetworkProtocol.MessageData;

namespace ShipCraft.NetworkProtocol.Example
{
    /// <summary>
    /// Plays both ends of the wire: what one peer sends, the other receives and processes.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Only used to create outgoing messages; no connection is ever opened.
        /// </summary>
        static readonly NetPeer peer = new NetPeer();

        /// <summary>
        /// The stand-in transport: the receiving end gets the sent bytes.
        /// </summary>
        static NetIncomingMessage Receive(NetOutgoingMessage msg)
        {
            // A new incoming message starts reading at the first byte. LengthBits marks how much
            // of Data was actually written.
            return new NetIncomingMessage { Data = msg.Data, LengthBits = msg.LengthBits };
        }

        static void OnPlayerData(DataAction action, NetIncomingMessage msg)
        {
            // The handler receives the decoded action and prints the login for a connect and the
            // text for a chat. A disconnect carries only PlayerData, so both casts give null and
            // nothing is printed after the id.
            PlayerData data = action.GetData<PlayerData>();
            PlayerConnectedData connected = data as PlayerConnectedData;
            PlayerChatMessageData chat = data as PlayerChatMessageData;
            Console.WriteLine("{0}: player {1} {2}", data.GetType().Name, data.PlayerId,
                connected != null ? connected.Login : chat != null ? chat.Message : "");
        }

        static void Main()
        {
            // One registration for the group is enough for all three command types below to reach
            // OnPlayerData.
            MessageProcessor.Instance.RegisterHandler(MessageHandlerTypeGroup.PlayerData, OnPlayerData);

            DataAction[] commands = {
                new DataAction(MessageHandlerType.PlayerConnectedData, new PlayerConnectedData { PlayerId = 1, Login = "ada" }),
                new DataAction(MessageHandlerType.PlayerChatMessage, new PlayerChatMessageData { PlayerId = 1, Message = "hello" }),
                new DataAction(MessageHandlerType.PlayerDisconnect, new PlayerData { PlayerId = 1 }),
            };
            // Stays null if no chat command is sent, and it is used for the echo at the end.
            NetIncomingMessage chatMessage = null;
            foreach (DataAction command in commands)
            {
                NetIncomingMessage received = Receive(command.CreateMessage(peer));
                MessageProcessor.Instance.ProcessIncommingMessage(received);
                // This message has already been processed, and it is reused later as the source of
                // the echo.
                if (command.Data is PlayerChatMessageData) chatMessage = received;
            }

            RigidBodyEntity ship = EntityFactory.Instance.CreateEntity<RigidBodyEntity>(EntityType.RigidBody);
            // The saved values (the new entity's defaults) are what RestoreState brings back after
            // the message is built.
            ship.SaveState();
            // Index 0 of the three position values and index 3 of the four rotation values.
            PropertyGroup.GetPropertyArray(RigidBodyEntity.PositionPropertyName, 3, ship)[0].Value = 10f;
            PropertyGroup.GetPropertyArray(RigidBodyEntity.RotationPropertyName, 4, ship)[3].Value = 1f;
            NetOutgoingMessage sync = new EntitySyncAction() { Entity = ship }.CreateMessage(peer);
            // Without this restore the ship would already hold the sent values, and the print
            // would not show whether the sync applied them.
            ship.RestoreState();
            MessageProcessor.Instance.ProcessIncommingMessage(Receive(sync));
            Console.Write(ship);

            Console.Write("echo of the chat message, ");
            MessageProcessor.Instance.ProcessIncommingMessage(Receive(ProtocolUtility.CreateEchoMessage(peer, chatMessage)));
        }
    }
}
