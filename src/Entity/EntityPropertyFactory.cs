using ShipCraft.NetworkProtocol.Entity.Setting;
using System;
using System.Collections.Generic;

namespace ShipCraft.NetworkProtocol.Entity
{
	/// <summary>
	/// Фабрика для создания свойств для объекта
	/// </summary>
	public class EntityPropertyFactory
	{
		static EntityPropertyFactory instance;

		/// <summary>
		/// Получение экземпляра класса
		/// </summary>
		public static EntityPropertyFactory Instance
		{
			get
			{
				// This lazy singleton has no lock; InitProperties registers the built-in property
				// types.
				if (instance == null) instance = new EntityPropertyFactory();
				return instance;
			}
		}

		Dictionary<PropertyType, EntityPropertySetting> propertySettings = new Dictionary<PropertyType, EntityPropertySetting>();

		/// <summary>
		/// Конструктор фабрики создания свойств
		/// </summary>
		private EntityPropertyFactory()
		{
			Settings.InitProperties(this);
		}

		/// <summary>
		/// Регистрация нового класса определённого типа
		/// </summary>
		/// <typeparam name="ClassType">Класс сущности</typeparam>
		/// <param name="Type">Дополнительный тип</param>
		public void RegisterProperty<ClassType>(PropertyType Type) where ClassType : EntityProperty
		{
			this.RegisterProperty(new EntityPropertySetting(Type, typeof(ClassType)));
		}

		/// <summary>
		/// Регистрация нового типа
		/// </summary>
		/// <param name="Type">Тип</param>
		/// <param name="ClassType">Класс</param>
		public void RegisterProperty(PropertyType Type, Type ClassType)
		{
			this.RegisterProperty(new EntityPropertySetting(Type, ClassType));
		}

		/// <summary>
		/// Регистрация нового типа на основе тех данных,которые устанавливаются
		/// </summary>
		/// <param name="PropertySetting">Установленные данные,которые понадобятся при регистрации нового типа</param>
		public void RegisterProperty(EntityPropertySetting PropertySetting)
		{
			if (PropertySetting == null) throw new ArgumentNullException("PropertySetting");

			// Each PropertyType can be registered only once, because Add throws on a duplicate.
			this.propertySettings.Add(PropertySetting.Type, PropertySetting);
		}

		/// <summary>
		/// Получить настройку свойства по типу
		/// </summary>
		/// <param name="Type">Тип</param>
		public EntityPropertySetting GetProperty(PropertyType Type)
		{
			// Throws KeyNotFoundException for a type that has not been registered.
			return this.propertySettings[Type];
		}

		/// <summary>
		/// Способ создания нового свойства
		/// </summary>
		/// <param name="property">Сама сущность,которая копируется</param>
		public EntityProperty CopyProperty(EntityProperty property)
		{
			// The value reference is shared between the copies; this is safe for the boxed int and
			// float, and for strings, since they cannot be changed.
			return this.GetProperty(property.Type).CreateInstance(property.Id, property.Name, property.Value);
		}
	}

}
