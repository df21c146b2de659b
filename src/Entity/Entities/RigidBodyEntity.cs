/*
 * A network entity that registers seven float properties on construction. Position takes property
 * ids 0–2 and rotation takes 3–6, in that order, under names like "array.Position.[0]".
 */
using ShipCraft.NetworkProtocol.Entity.Properties;
using System;

namespace ShipCraft.NetworkProtocol.Entity.Entities
{
	/// <summary>
	/// Сетевая сущность(объект) с линиями позиции и вращения
	/// </summary>
	public class RigidBodyEntity : BaseEntity
	{
		public const string PositionPropertyName = "Position";
		public const string RotationPropertyName = "Rotation";

		public RigidBodyEntity(EntityType Type, int Id, string Name) : base(Type, Id, Name)
		{
			PropertyGroup.AddPropertyArray(PropertyType.Float, PositionPropertyName, 3, this); //Позиция
			PropertyGroup.AddPropertyArray(PropertyType.Float, RotationPropertyName, 4, this); //Вращение
		}

	}
}
