using Lidgren.Network;
using System;

namespace ShipCraft.NetworkProtocol.Actions
{
	/// <summary>
	/// Базовый класс для сетевых действий
	/// </summary>
	public class BaseAction : INetworkSerializable
	{
		ActionType type;

		/// <summary>
		/// Тип полученного сетевого действия
		/// </summary>
		public ActionType Type
		{
			get { return this.type; }
		}

		/// <summary>
		/// Коснтруктор основного сетевого действия
		/// </summary>
		/// <param name="Type">Тип сетевого действия</param>
		public BaseAction(ActionType Type)
		{
			this.type = Type;
		}

		/// <summary>
		/// Упаковка сетевого действия в сообщение
		/// </summary>
		/// <param name="msg">Сообщение</param>
		virtual public void WriteIntoMessage(NetOutgoingMessage msg)
		{
			//Записать тип
			msg.Write((Byte)this.Type);
		}

		/// <summary>
		/// Распаковка сообщения в сетевое действие
		/// </summary>
		/// <param name="msg">Сообщение</param>
		virtual public void ReadFromMessage(NetIncomingMessage msg)
		{

		}

		/// <summary>
		/// Создать сетевое сообщение с сетевым действием
		/// </summary>
		/// <param name="peer">Сетевой узел</param>
		/// <returns>Сообщение с записанным действием</returns>
		public NetOutgoingMessage CreateMessage(NetPeer peer)
		{
			// The type byte is written before any subclass payload, so a reader can dispatch on
			// the first byte of the message.
			NetOutgoingMessage msg = peer.CreateMessage();
			this.WriteIntoMessage(msg);
			return msg;
		}
	}
}
