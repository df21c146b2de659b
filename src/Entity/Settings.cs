using ShipCraft.NetworkProtocol.Entity.Properties;
using ShipCraft.NetworkProtocol.Entity.Entities;
using System;

namespace ShipCraft.NetworkProtocol.Entity
{
    /// <summary>
    /// Класс для установки различных сетевых возможностей
    /// </summary>
    static class Settings
    {
        /// <summary>
        /// Инициализация и регистрация видов свойств для объекта
        /// </summary>
        /// <param name="factory">Сама фабрика</param>
        public static void InitProperties(EntityPropertyFactory factory)
        {
            // Every property type used by an entity has to be registered here before that entity
            // is built.
            factory.RegisterProperty<FloatProperty>(PropertyType.Float);
            factory.RegisterProperty<IntProperty>(PropertyType.Int);
            factory.RegisterProperty<StringProperty>(PropertyType.String);
        }

        /// <summary>
        /// Инициализация и регистрация видов сущностей(объектов)
        /// </summary>
        /// <param name="factory">Сама фабрика</param>
        public static void InitEntities(EntityFactory factory)
        {
            // Each EntityType can be registered only once; a duplicate throws in the factory
            // constructor.
            factory.RegisterEntityType<RigidBodyEntity>(EntityType.RigidBody);
        }
    }
}
