/*
 * Pairs an entity type with a name and a constructor delegate. EntityFactory stores one per type
 * and calls CreateInstance with the id it allocated.
 */
using ShipCraft.NetworkProtocol.Entity;
using System;

namespace ShipCraft.NetworkProtocol.Entity.Setting
{
    public class EntitySetting
    {
        public delegate BaseEntity EntityConstructor(EntityType Type, int Id, string Name);

        EntityType type;
        string name;

        EntityConstructor entityConstructor;

        public EntityType Type
        {
            get { return this.type; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public EntitySetting(EntityType Type, Type ClassType)
        {
            this.type = Type;
            // The short class name becomes the entity's Name, e.g. "RigidBodyEntity".
            this.name = ClassType.Name;
            // The constructor is looked up on each call. A class lacking a public (EntityType,
            // int, string) constructor fails only at creation time.
            this.entityConstructor = (T, Id, N) => (BaseEntity)ClassType.GetConstructor(_constructorTypes).Invoke(new object[] { T, Id, N });
        }

        static readonly Type[] _constructorTypes = new System.Type[] { typeof(EntityType), typeof(int), typeof(string) };

        public EntitySetting(EntityType Type, string Name, EntityConstructor EntityConstructor)
        {
            if (EntityConstructor == null) throw new ArgumentNullException("EntityConstructor");
            this.type = Type;
            this.name = Name;

            this.entityConstructor = EntityConstructor;
        }

        /// <summary>
        /// Type and name are fixed per setting, so each entity created from it gets the same Name
        /// and differs only by Id.
        /// </summary>
        public BaseEntity CreateInstance(int Id)
        {
            return this.entityConstructor(this.Type, Id, this.Name);
        }
    }
}
