using Lidgren.Network;
using System;

namespace ShipCraft.NetworkProtocol.Entity.Properties
{
	/// <summary>
	/// Свойство для целого числа(Int)
	/// </summary>
	public class IntProperty : EntityProperty
	{
		/// <summary>
		/// Получить/установить для целого числа(Int)
		/// </summary>
		public int IntValue
		{
			get { return (int)this.Value; }
			set { this.Value = value; }
		}

		/// <summary>
		/// Коснтруктор для свойства как для типа,и id, и имени
		/// так же инициализируется его значение
		/// </summary>
		/// <param name="Type">Тип свойства</param>
		/// <param name="Id">Идентификатор свойства</param>
		/// <param name="Name">Имя свойства</param>
		public IntProperty(PropertyType Type, int Id, string Name) : base(Type, Id, Name)
		{
			// Sets a boxed 0 so that the int cast in the getter does not fail on a null value.
			this.IntValue = 0;
		}

		/// <summary>
		/// Запись свойства в сообщение = записать целое(Int)
		/// </summary>
		/// <param name="msg">Сообщение</param>
		public override void WriteIntoMessage(NetOutgoingMessage msg)
		{
			base.WriteIntoMessage(msg);
			// Always 4 bytes on the wire, with no compression.
			msg.Write(this.IntValue);
		}

        /// <summary>
        ///  Чтение свойства из сообщения = прочитать целое (Int)
        /// </summary>
        /// <param name="msg">Сообщение</param>
        public override void ReadFromMessage(NetIncomingMessage msg)
		{
			base.ReadFromMessage(msg);
			this.Value = msg.ReadInt32();
		}
	}
}
