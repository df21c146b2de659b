using Lidgren.Network;
using ShipCraft.NetworkProtocol.MessageData;
using System.Reflection;

namespace ShipCraft.NetworkProtocol.Actions
{
    /// <summary>
    /// Основное сетевое действие,
    /// которое содержит данные
    /// </summary>
    public class DataAction : BaseAction
    {
        MessageHandlerType msgDataType;

        /// <summary>
        /// Данные для данного действия
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Создание пустого сетевого действия
        /// </summary>
        /// <param name="DataType">Тип данных для действия</param>
        public DataAction(MessageHandlerType DataType)
            : base(ActionType.DataAction)
        {
            // The handler type is kept so it can be written after the action type byte, telling
            // the reader which data class to build.
            this.msgDataType = DataType;

			//Создание экземпляра класса соотв типу данных
			this.Data = MessageDataFactory.Instance.CreateInstance(DataType);
		}

		/// <summary>
		/// Создание данных сетевого действия
		/// </summary>
		/// <param name="DataType">Тип данных для действия</param>
		/// <param name="Data">Данные</param>
		public DataAction(MessageHandlerType DataType, object Data)
			: base(ActionType.DataAction)
		{
			this.msgDataType = DataType;
			this.Data = Data;
		}

		/// <summary>
		/// Получить данные в определённом типе
		/// </summary>
		/// <typeparam name="T">Класс данных</typeparam>
		public T GetData<T>()
		{
			// Throws InvalidCastException if T does not match the runtime type of Data.
			return (T)Data;
		}

        public override void ReadFromMessage(NetIncomingMessage msg)
        {
            base.ReadFromMessage(msg);
            //происходит считывание всех свойств как в entity
            msg.ReadAllProperties(this.Data, BindingFlags.Public | BindingFlags.Instance);

        }

        public override void WriteIntoMessage(NetOutgoingMessage msg)
        {
            // The order on the wire is the action type byte, then the handler type as an int, then
            // the properties.
            base.WriteIntoMessage(msg);

            //записать тип сетевого данного
            msg.Write((int)this.msgDataType);

            //записывает все трансферные свойства
            msg.WriteAllProperties(this.Data, BindingFlags.Public | BindingFlags.Instance);

        }

    }
}
