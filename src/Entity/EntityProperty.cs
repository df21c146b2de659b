using Lidgren.Network;
using System;

namespace ShipCraft.NetworkProtocol.Entity
{
	/// <summary>
	/// Базовый класс свойства сущности(объекта)
	/// </summary>
	public abstract class EntityProperty : INetworkSerializable
	{
		PropertyType type;
		int id;
		string name;

		/// <summary>
		/// Получить идентификатор свойства
		/// </summary>
		public int Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// Получить имя свойства
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Получить тип свойства
		/// </summary>
		public PropertyType Type
		{
			get { return this.type; }
		}

		object value;

		/// <summary>
		/// Получить/установить свойство этого объекта
		/// </summary>
		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Коснтруктор класса с реализацией типа,идентификатора и имени
		/// а так же инициализация свойств
		/// </summary>
		/// <param name="Type">Тип свойства</param>
		/// <param name="Id">Идентификатор свойства</param>
		/// <param name="Name">Имя свойства</param>
		public EntityProperty(PropertyType Type, int Id, string Name)
		{
			this.type = Type;
			this.id = Id;
			this.name = Name;
			// Init runs from the base constructor, before the constructor body of the subclass has
			// run.
			this.Init();
		}

		/// <summary>
		/// Инициализация свойств
		/// </summary>
		virtual protected void Init()
		{
		}

		/// <summary>
		/// Копирование свойств
		/// </summary>
		public EntityProperty Copy()
		{
			// Goes through the factory, so the property type must be registered there.
			return EntityPropertyFactory.Instance.CopyProperty(this);
		}

		/// <summary>
		/// Записать заданное значение сетевого свойства в пакет(сообщение)
		/// </summary>
		/// <param name="msg">Сообщение</param>
		virtual public void WriteIntoMessage(NetOutgoingMessage msg)
		{
			// Subclasses write their value after this id, so the reader can see which property
			// comes next.
			msg.Write(this.Id);
		}

		/// <summary>
		/// Чтение сетевого свойства из сообщения
		/// </summary>
		/// <param name="msg">Сообщение</param>
		virtual public void ReadFromMessage(NetIncomingMessage msg)
		{
		}

		/// <summary>
		/// Сравнение значения одного свойства с другим
		/// </summary>
		/// <param name="other">Другое свойство</param>
		public virtual bool ValueEquals(EntityProperty other)
		{
			// Object.Equals compares the boxed values by value, for example 5 and 5 are equal, and
			// two nulls are equal.
			return this.Type == other.Type && object.Equals(this.Value, other.Value);
		}

		/// <summary>
		/// Строка в которой указывается имя свойства,его тип и текущее значение
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0} ({1}) == {2}", this.Name, this.Type, this.Value);
		}
	}

}
