/*
 * Pairs a property type with a delegate that builds property instances of it.
 * EntityPropertyFactory uses this both to create properties and, through the value overload, to
 * copy them.
 */
using System;

namespace ShipCraft.NetworkProtocol.Entity.Setting
{
	public class EntityPropertySetting
	{
		public delegate EntityProperty EntityPropertyConstructor(PropertyType Type, int Id, string Name);

		EntityPropertyConstructor propetyConstructor;
		PropertyType type;

		public PropertyType Type
		{
			get { return this.type; }
		}

		public EntityPropertySetting(PropertyType Type, Type ClassType)
		{
			this.type = Type;
			// The constructor is looked up on every call. A class without a public (PropertyType,
			// int, string) constructor is accepted here and fails only when an instance is first
			// created.
			this.propetyConstructor = (T, Id, Name) => (EntityProperty)ClassType.GetConstructor(_constructorTypes).Invoke(new object[] { T, Id, Name });
		}

		static readonly Type[] _constructorTypes = new System.Type[] { typeof(PropertyType), typeof(int), typeof(string) };

		public EntityPropertySetting(PropertyType type, EntityPropertyConstructor PropertyConstructor)
		{
			if (PropertyConstructor == null) throw new ArgumentNullException("PropertyConstructor");

			this.type = type;
			this.propetyConstructor = PropertyConstructor;

		}

		public EntityProperty CreateInstance(int Id, string Name)
		{
			return this.propetyConstructor(this.Type, Id, Name);
		}

		public EntityProperty CreateInstance(int Id, string Name, object Value)
		{
			EntityProperty entityProperty = this.CreateInstance(Id, Name);
			// Assigned after construction, so it replaces any default the subclass constructor
			// set, such as FloatProperty's 0.
			entityProperty.Value = Value;
			return entityProperty;
		}
	}
}
