using Lidgren.Network;
using System;

namespace ShipCraft.NetworkProtocol.Entity.Properties
{
	/// <summary>
	/// Свойство для строки по типу
	/// </summary>
	public class StringProperty : EntityProperty
	{
		/// <summary>
		/// Получить значение строки или указать его
		/// </summary>
		public string StringValue
		{
			get { return (string)this.Value; }
			set { this.Value = value; }
		}

		/// <summary>
		/// Коснтруктор для свойства как для типа,и id, и имени
		/// так же инициализируется его строковое значение
		/// </summary>
		/// <param name="Type">Тип свойства</param>
		/// <param name="Id">Идентификатор свойства</param>
		/// <param name="Name">Имя свойства</param>
		public StringProperty(PropertyType Type, int Id, string Name) : base(Type, Id, Name)
		{
			// Starts as null; Lidgren's string writing is expected to handle null.
			this.StringValue = null;
		}

		/// <summary>
		/// Записать сетевое свойство в сообщение
		/// </summary>
		/// <param name="msg">Сообщение</param>
		public override void WriteIntoMessage(NetOutgoingMessage msg)
		{
			base.WriteIntoMessage(msg);
			// Written as a Lidgren string, which ReadString on the other side reads back.
			msg.Write(this.StringValue);
		}

        /// <summary>
        /// Прочитать сетевое свойство из сообщения
        /// </summary>
        /// <param name="msg">Сообщение</param>
        public override void ReadFromMessage(NetIncomingMessage msg)
		{
			base.ReadFromMessage(msg);
			this.Value = msg.ReadString();

		}
	}

}
