using Lidgren.Network;
using System;

namespace ShipCraft.NetworkProtocol.Entity.Properties
{
	/// <summary>
	/// Свойство с плавающей точкой
	/// </summary>
	public class FloatProperty : EntityProperty
	{
		/// <summary>
		/// Values within 0.05 of each other count as unchanged and are not sent in a diff.
		/// </summary>
		const float _compressionAccuracy = 0.05f;

		/// <summary>
		/// Получить/установить свойство с пловающей точкой(от float)
		/// </summary>
		public float FloatValue
		{
			get { return (float)this.Value; }
			set { this.Value = value; }
		}

		/// <summary>
		/// Класс конструктора для типа, id и имени свойства
		/// Так же устанавливается начальное значение
		/// </summary>
		/// <param name="Type">Тип свойства</param>
		/// <param name="Id">Идентификатор свойства</param>
		/// <param name="Name">Имя свойства</param>
		public FloatProperty(PropertyType Type, int Id, string Name) : base(Type, Id, Name)
		{
			// Starts at 0f so that the float cast in the getter does not fail on null.
			this.FloatValue = 0;
		}

		/// <summary>
		/// Записать заданное значение сетевого свойства в пакет(сообщение)
		/// </summary>
		/// <param name="msg">Сообщения</param>
		public override void WriteIntoMessage(NetOutgoingMessage msg)
		{
			base.WriteIntoMessage(msg);
			msg.Write(this.FloatValue);
		}

		/// <summary>
		/// Прочитать свойства из сетевого пакета(сообщения)
		/// </summary>
		/// <param name="msg">Сообщения</param>
		public override void ReadFromMessage(NetIncomingMessage msg)
		{
			base.ReadFromMessage(msg);
			// Reads the 4-byte float exactly as it was written; the tolerance only affects the
			// diff comparison.
			this.Value = msg.ReadFloat(); 
		}

		/// <summary>
		/// Сравнение одного свойства с другим с учётом точности
		/// </summary>
		/// <param name="other">Другое свойство</param>
		public override bool ValueEquals(EntityProperty other)
		{
			//если состояние свойства является пловающим
			if (other.Type == PropertyType.Float)
			{
				//сравниваем два значения
				FloatProperty floatOther = (FloatProperty)other;

				//с учётом точности сравнения
				return Math.Abs(this.FloatValue - floatOther.FloatValue) <= _compressionAccuracy;
				
			}

			//иначе идёт базовое сравнение
			else return base.ValueEquals(other);
		}
	}

}
