/*
 * Checks that player commands sent as DataAction messages come back out of MessageProcessor as the
 * same typed data, and that handler registration and echo messages work. Each message goes through
 * a full round trip: DataAction.CreateMessage, then Wire.Receive, then ProcessIncommingMessage.
 * Handle records every action it is given in received. The processor is the shared
 * MessageProcessor.Instance, so each test that registers Handle removes it again in a finally
 * block. A failing assertion therefore does not leave the handler behind to collect messages from
 * later tests.
 */
using System;
using System.Collections.Generic;
using Lidgren.Network;
using ShipCraft.NetworkProtocol.Actions;
using ShipCraft.NetworkProtocol.MessageData;
using Xunit;

namespace ShipCraft.NetworkProtocol.Tests
{
    public class DataActionTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this list starts empty in every
        /// test.
        /// </summary>
        readonly List<DataAction> received = new List<DataAction>();

        void Handle(DataAction action, NetIncomingMessage msg)
        {
            received.Add(action);
        }

        /// <summary>
        /// Returns the processor's result, which the tests read as whether a handler took the
        /// message. If no processor is given, the shared instance is used.
        /// </summary>
        bool Send(MessageHandlerType type, object data, MessageProcessor processor = null)
        {
            NetOutgoingMessage msg = new DataAction(type, data).CreateMessage(Wire.Peer);
            return (processor ?? MessageProcessor.Instance).ProcessIncommingMessage(Wire.Receive(msg));
        }

        /// <summary>
        /// Removes Handle from every type in the player-data group. This also undoes the
        /// single-type chat registration in the echo test.
        /// </summary>
        void UnRegister()
        {
            foreach (MessageHandlerType type in MessageHandlerTypeGroup.PlayerData)
                MessageProcessor.Instance.UnRegisterHandler(type, Handle);
        }

        [Fact]
        public void PlayerCommandsReachTheGroupHandler()
        {
            MessageProcessor.Instance.RegisterHandler(MessageHandlerTypeGroup.PlayerData, Handle);
            try
            {
                Assert.True(Send(MessageHandlerType.PlayerConnectedData, new PlayerConnectedData { PlayerId = 1, Login = "ada" }));
                Assert.True(Send(MessageHandlerType.PlayerChatMessage, new PlayerChatMessageData { PlayerId = 2, Message = "hello" }));
                Assert.True(Send(MessageHandlerType.PlayerDisconnect, new PlayerData { PlayerId = 3 }));
            }
            finally { UnRegister(); }

            // Checked after unregistering. The order of received matches the send order, so index
            // 0 is the connect, 1 the chat and 2 the disconnect.
            Assert.Equal(3, received.Count);
            PlayerConnectedData connected = received[0].GetData<PlayerConnectedData>();
            Assert.Equal(1, connected.PlayerId);
            Assert.Equal("ada", connected.Login);
            PlayerChatMessageData chat = received[1].GetData<PlayerChatMessageData>();
            Assert.Equal(2, chat.PlayerId);
            Assert.Equal("hello", chat.Message);
            Assert.Equal(3, received[2].GetData<PlayerData>().PlayerId);
        }

        [Fact]
        public void HandlerRules()
        {
            MessageProcessor.Instance.RegisterHandler(MessageHandlerType.PlayerDisconnect, Handle);
            MessageProcessor.Instance.UnRegisterHandler(MessageHandlerType.PlayerDisconnect, Handle);
            // The result is ignored here. The point is only that the unregistered Handle is not
            // called.
            Send(MessageHandlerType.PlayerDisconnect, new PlayerData());
            Assert.Empty(received);

            // A fresh processor with no handlers is expected to report false.
            Assert.False(Send(MessageHandlerType.PlayerDisconnect, new PlayerData(), new MessageProcessor()));

            // A message holding only a leading byte of 99 is expected to match no action type.
            // Processing then returns false instead of throwing.
            NetOutgoingMessage unknown = Wire.Peer.CreateMessage();
            unknown.Write((byte)99);
            Assert.False(MessageProcessor.Instance.ProcessIncommingMessage(Wire.Receive(unknown)));
        }

        [Fact]
        public void EchoReadsBackTheSameMessage()
        {
            MessageProcessor.Instance.RegisterHandler(MessageHandlerType.PlayerChatMessage, Handle);
            try
            {
                NetOutgoingMessage sent = new DataAction(MessageHandlerType.PlayerChatMessage, new PlayerChatMessageData { PlayerId = 7, Message = "ping" }).CreateMessage(Wire.Peer);
                NetIncomingMessage incoming = Wire.Receive(sent);
                MessageProcessor.Instance.ProcessIncommingMessage(incoming);
                // The echo is built from an incoming message that has already been read to the
                // end.
                NetOutgoingMessage echo = ProtocolUtility.CreateEchoMessage(Wire.Peer, incoming);
                // The echoed message must be processed successfully and reach Handle a second time
                // with the same data.
                Assert.True(MessageProcessor.Instance.ProcessIncommingMessage(Wire.Receive(echo)));
            }
            finally { UnRegister(); }

            // One entry for the original message and one for the echo.
            Assert.Equal(2, received.Count);
            PlayerChatMessageData echoed = received[1].GetData<PlayerChatMessageData>();
            Assert.Equal(7, echoed.PlayerId);
            Assert.Equal("ping", echoed.Message);

            // Either null argument is expected to throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ProtocolUtility.CreateEchoMessage(null, new NetIncomingMessage()));
            Assert.Throws<ArgumentNullException>(() => ProtocolUtility.CreateEchoMessage(Wire.Peer, null));
        }
    }
}
