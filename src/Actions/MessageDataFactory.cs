using ShipCraft.NetworkProtocol.MessageData;
using System;
using System.Collections.Generic;

namespace ShipCraft.NetworkProtocol.Actions
{
	/// <summary>
	/// Фабрика для DataActions
	/// </summary>
	public class MessageDataFactory
	{
		/// <summary>
		/// This lazy singleton has no lock, so two threads touching it first could each build an
		/// instance.
		/// </summary>
		static MessageDataFactory instance;

		/// <summary>
		/// Получить экземпляр класса
		/// </summary>
		public static MessageDataFactory Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MessageDataFactory();
				}
				return instance;
			}
		}

		Dictionary<MessageHandlerType, Type> table = new Dictionary<MessageHandlerType, Type>();

		public MessageDataFactory()
		{
			// Each handler type may be registered only once, because Dictionary.Add throws on a
			// duplicate key.
			this.RegisterDataType<MessageData.PlayerData>(MessageHandlerType.PlayerDisconnect);
			this.RegisterDataType<MessageData.PlayerConnectedData>(MessageHandlerType.PlayerConnectedData);
			this.RegisterDataType<MessageData.PlayerChatMessageData>(MessageHandlerType.PlayerChatMessage);
		}

		/// <typeparam name="DataType">Класс-данных</typeparam>
		/// <param name="HandlerType">Тип данных</param>
		public void RegisterDataType<DataType>(MessageHandlerType HandlerType)
		{
			table.Add(HandlerType, typeof(DataType));
		}

		/// <param name="HandlerType">Тип данных</param>
		public Type GetDataType(MessageHandlerType HandlerType)
		{
			// Throws KeyNotFoundException for a handler type that has not been registered.
			return table[HandlerType];
		}

		/// <summary>
		/// Создать объект данных
		/// </summary>
		/// <param name="HandlerType">Тип данных</param>
		public object CreateInstance(MessageHandlerType HandlerType)
		{
			// Needs a public parameterless constructor; without one GetConstructor returns null
			// and Invoke throws NullReferenceException.
			return table[HandlerType].GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
		}

		/// <summary>
		/// Создать объект нужного класса
		/// </summary>
		/// <typeparam name="DataType">Класс, нужный для наложения</typeparam>
		/// <param name="HandlerType">Тип данных</param>
		public DataType CreateInstance<DataType>(MessageHandlerType HandlerType)
		{
			return (DataType)CreateInstance(HandlerType);
		}

	}
}
