using System;

namespace ShipCraft.NetworkProtocol.Entity.Properties
{
	/// <summary>
	/// Класс,воспроизводящий свойства для сетевых построений
	/// </summary>
	public static class PropertyGroup
	{
		/// <summary>
		/// Example: Name "Position" with index 1 gives "array.Position.[1]".
		/// </summary>
		const string _propertyArrayNameFormat = "array.{0}.[{1}]";

        /// <summary>
        /// Добавление массива свойства
        /// </summary>
        /// <param name="Type">Тип сущности</param>
        /// <param name="Name">Имя сущности</param>
        /// <param name="size">Размер сущности</param>
        /// <param name="entity">Сама сущность</param>
		public static void AddPropertyArray(PropertyType Type, string Name, int size, BaseEntity entity)
		{
			for (int i = 0; i < size; i++)
			{
				// Each element becomes its own property with the next sequential id.
				entity.AddProperty(string.Format(_propertyArrayNameFormat, Name, i), EntityPropertyFactory.Instance.GetProperty(Type));
			}
		}

        /// <summary>
        /// Получение массива свойств сущности
        /// </summary>
        /// <param name="Name">Имя массива</param>
        /// <param name="size">Размер массива</param>
        /// <param name="entity">Сама сущность</param>
		public static EntityProperty[] GetPropertyArray(string Name, int size, BaseEntity entity)
		{
			EntityProperty[] result = new EntityProperty[size];
			for (int i = 0; i < size; i++)
			{
				// Elements that are missing come back as null entries in the array.
				result[i] = entity.GetProperty(string.Format(_propertyArrayNameFormat, Name, i));
			}
			return result;
		}

	}
}
