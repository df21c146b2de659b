using Lidgren.Network;
using ShipCraft.NetworkProtocol.Entity.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ShipCraft.NetworkProtocol.Entity
{
	/// <summary>
	/// Класс, описывающий сетевого игрового объекта(динамического, статического)
	/// </summary>
	public class BaseEntity : IDisposable
	{
		EntityType type;
		int id; //первый вид идентефикации(сетевой)
		string name; //второй вид идентофикации(игровой)

		/// <summary>
		/// This stays null until the first SaveState; Diff treats null as meaning that every
		/// property has changed.
		/// </summary>
		List<EntityProperty> prevPropertyState; //предыдущий статус всех полей объекта
		List<EntityProperty> currentPropertyState = new List<EntityProperty>();

		/// <summary>
		/// Получить идентефикатор объекта
		/// </summary>
		public EntityType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Получить Id
		/// </summary>
		public int Id
		{
			get { return id; }
		}

		/// <summary>
		/// Получить название объекта
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		string namePrefix;

		public string NamePrefix
		{
			get { return this.namePrefix; }
			set { this.namePrefix = value; }
		}

		/// <summary>
		/// конструктор базового объекта
		/// </summary>
		/// <param name="Type">Тип объекта</param>
		/// <param name="Id">Сетевой идентификатор высшего порядка</param>
		/// <param name="Name">Низший порядок идентификации</param>
		public BaseEntity(EntityType Type, int Id, string Name)
		{
			this.id = Id;
			this.type = Type;
			this.name = Name;
		}

		/// <summary>
		/// Добавить свойства объекта
		/// </summary>
		/// <param name="PropertyName">Имя свойства</param>
		/// <param name="propertySetting">Тип свойства</param>
		public void AddProperty(string PropertyName, Setting.EntityPropertySetting propertySetting)
		{
			// The property id is its index in the list, for example 0 to 2 for Position and 3 to 6
			// for Rotation, which is what the indexed lookups in Diff and ReadFromMessage rely on.
			this.currentPropertyState.Add(propertySetting.CreateInstance(this.currentPropertyState.Count, PropertyName));
		}

		/// <summary>
		/// Получить свойство объекта
		/// </summary>
		/// <param name="Name">Имя свойства</param>
		public EntityProperty GetProperty(string Name)
		{
			// Returns null when no property has this name; if names repeat, the first match wins.
			return this.currentPropertyState.Find(x => x.Name == Name);
		}

		/// <summary>
		/// Получить свойства объекта
		/// </summary>
		/// <typeparam name="ClassType">Класс свойства</typeparam>
		/// <param name="Name">Имя свойства</param>
		public ClassType GetProperty<ClassType>(string Name) where ClassType : EntityProperty
		{
			// Returns null when the name is missing, and throws InvalidCastException on a type
			// mismatch.
			return (ClassType)this.currentPropertyState.Find(x => x.Name == Name);
		}

		/// <summary>
		/// Сохранить текущее состояние всех шаблонов свойств объекта
		/// </summary>
		public void SaveState()
		{
			//инициализация полей под текущие состояния
			if (this.prevPropertyState == null) this.prevPropertyState = new List<EntityProperty>(this.currentPropertyState.Count);
			else this.prevPropertyState.Clear();

			//фиксация текущих состояний полей
			foreach (EntityProperty property in this.currentPropertyState)
			{
				// Copies are stored so that later changes to the current properties do not change
				// the saved state.
				this.prevPropertyState.Add(EntityPropertyFactory.Instance.CopyProperty(property));
			}
		}

		/// <summary>
		/// Восстановить прежние состояния всех свойств объекта
		/// </summary>
		public void RestoreState()
		{
			// Throws NullReferenceException if SaveState has never been called, because
			// prevPropertyState is still null.
			this.currentPropertyState.Clear();
			foreach (EntityProperty property in this.prevPropertyState)
			{
				this.currentPropertyState.Add(EntityPropertyFactory.Instance.CopyProperty(property));
			}
		}

		/// <summary>
		/// Выдает список полей, которые поменяли своё состояние
		/// после последней загрузки
		/// </summary>
		public List<EntityProperty> Diff()
		{
			//если еще не было фиксации состояний
			if (this.prevPropertyState == null)
			{
				// Before the first save, all properties are returned as a shallow list of the live
				// objects, not copies.
				return new List<EntityProperty>(this.currentPropertyState);
			}
			//если было фиксация и уже были чтения из сети
			else
			{
				//Хранит изменившиеся состояния
				List<EntityProperty> diffProperties = null;

				//Проход по старым и новым состояним
				foreach (EntityProperty current in this.currentPropertyState)
				{
					// Indexes by Id, which is only valid while the saved list has the same layout
					// as the current one.
					EntityProperty prev = this.prevPropertyState[current.Id];

					//Если состояние изменилось
					if (!prev.ValueEquals(current))
					{
						if (diffProperties == null)
						{
							diffProperties = new List<EntityProperty>();
						}

						//Присоединение нового состояния
						diffProperties.Add(EntityPropertyFactory.Instance.CopyProperty(current));
					}
				}
				// Returns null, not an empty list, when nothing has changed; callers have to check
				// for both.
				return diffProperties;
			}
		}

		/// <summary>
		/// Обновление состояний методом подстановки нового settlement-a
		/// </summary>
		/// <param name="newPropertyState">Новые состояния свойств</param>
		public void Merge(List<EntityProperty> newPropertyState)
		{
			//Если есть новые состояния
			if (newPropertyState != null)
			{
				EntityProperty currentProperty;

				//Обновление всех состояний
				foreach (EntityProperty property in newPropertyState)
				{
					currentProperty = this.currentPropertyState.Find(x => x.Id == property.Id);
					// Ids with no matching property are skipped without an error.
					if (currentProperty != null) currentProperty.Value = property.Value;
				}
			}
		}

		/// <summary>
		/// Записать сетевую информацию в сообщение
		/// </summary>
		/// <param name="msg">Сообщение</param>
		/// <param name="writeDiff">ВЫкл/Вкл</param>
		public void WriteIntoMessage(NetOutgoingMessage msg, bool writeDiff = true)
		{
			//Если записываем diff, то заменяем список всех исходных свойств объекта
			//На список states of changed properties
			List<EntityProperty> PropertyState = this.currentPropertyState;
			// The diff is taken against the last SaveState, and writing does not call SaveState,
			// so the same changes are sent again on every write until the next save.
			if (writeDiff) PropertyState = this.Diff();

			//записать id Сетевого объекта, даже если изменений нет: получатель всегда читает его
			msg.Write(this.Id);

			//если есть данные
			if (PropertyState != null && PropertyState.Count > 0)
			{
				// Each property writes its own id before its value, and ReadFromMessage reads in
				// the same id-then-value order.
				foreach (EntityProperty property in PropertyState)
				{
					property.WriteIntoMessage(msg);
				}
			}
		}

		/// <summary>
		/// Прочитать данные из сообщения(из сетевого)
		/// </summary>
		/// <param name="msg">Сообщение</param>
		public bool ReadFromMessage(NetIncomingMessage msg)
		{
			//зафиксировать текущие значения свойств в prev зоне
			this.SaveState();
			List<EntityProperty> newPropertiesState = new List<EntityProperty>();

			// Reading goes on until the message has no Int32 left, so the entity data has to be
			// the last thing in the message.
			int propertyId = 0;

			//проверка, присутствуют-ли данные
			while (msg.ReadInt32(out propertyId))
			{
				try
				{
					// A negative id or an id past the end makes the catch below restore the state
					// and rethrow.
					if (propertyId < 0 || propertyId >= this.currentPropertyState.Count) throw new ArgumentOutOfRangeException("propertyId");
					EntityProperty property = this.currentPropertyState[propertyId];
					// A fresh instance is read into so that the live property stays unchanged
					// until every value has parsed.
					EntityProperty newPropertyState = EntityPropertyFactory.Instance.GetProperty(property.Type).CreateInstance(property.Id, property.Name);
					newPropertyState.ReadFromMessage(msg);
					newPropertiesState.Add(newPropertyState);
				}
				//если возникает ошибка, то происходит рестор свойств
				catch (Exception e)
				{
					// The state is restored so that a partial read does not change the entity, and
					// the exception is then rethrown wrapped.
					this.RestoreState();
					throw new NetException(string.Format("Can not read property with ID = {0}.", propertyId), e);
				}
			}
			//обновить все свойства
			this.Merge(newPropertiesState);
			return true;
		}

		/// <summary>
		/// Вывести информацию о классе(основоне) и все свойства в строку
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Example output: "[3] pre_Ship (RigidBody)".
			sb.AppendFormat("[{0}] {1}_{2} ({3})\n", this.Id, namePrefix, this.Name, this.Type);
			//все свойства в строки
			foreach (EntityProperty property in this.currentPropertyState) sb.AppendFormat("\t{0}\n", property);
			return sb.ToString();
		}

		public void Dispose()
		{
			this.currentPropertyState.Clear();
			if (this.prevPropertyState != null) this.prevPropertyState.Clear();
			// Gives the id back for reuse and sets the factory slot to null, so GetEntity returns
			// null for this id afterwards.
			EntityFactory.Instance.FreeEntityId(this.Id);
		}
	}
}
