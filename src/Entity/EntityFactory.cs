using ShipCraft.NetworkProtocol.Entity.Setting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShipCraft.NetworkProtocol.Entity
{
    /// <summary>
    /// Фабрика для создания сущностей
    /// </summary>
    public class EntityFactory
    {
        static EntityFactory instance;

        /// <summary>
        /// Получить экземпляр класса
        /// </summary>
        public static EntityFactory Instance
        {
            get
            {
                // This lazy singleton is not safe for threads; the constructor registers the
                // entity types.
                if (instance == null) instance = new EntityFactory();
                return instance;
            }
        }

        Dictionary<EntityType, EntitySetting> entitySettings = new Dictionary<EntityType, EntitySetting>();
        List<BaseEntity> entityList = new List<BaseEntity>();
        private Stack<int> freeIdsList = new Stack<int>();


        /// <summary>
        /// Конструктор фабрики сущностей
        /// </summary>
        private EntityFactory()
        {
            Settings.InitEntities(this);
        }

        /// <summary>
        /// Регистрация нового типа класса сущности
        /// </summary>
        /// <typeparam name="ClassType">Класс сущности</typeparam>
        /// <param name="Type">Тип того как нужно зарегистрировать</param>
        public void RegisterEntityType<ClassType>(EntityType Type) where ClassType : BaseEntity
        {
            this.RegisterEntityType(new EntitySetting(Type, typeof(ClassType)));
        }

        /// <summary>
        /// Зарегистрировать тип сущности
        /// </summary>
        /// <param name="Type">Тип сущности</param>
        /// <param name="ClassType">Класс</param>
        public void RegisterEntityType(EntityType Type, Type ClassType)
        {
            this.RegisterEntityType(new EntitySetting(Type, ClassType));
        }

        /// <summary>
        /// Регистрация нового типа сущности
        /// </summary>
        /// <param name="EntitySetting">Установленный тип</param>
        public void RegisterEntityType(EntitySetting EntitySetting)
        {
            if (EntitySetting == null) throw new ArgumentNullException("EntitySetting");
            this.entitySettings.Add(EntitySetting.Type, EntitySetting);
        }

        /// <summary>
        /// Получить установленный тип по типу
        /// </summary>
        /// <param name="Type">Тип сущности</param>
        public EntitySetting GetEntitySetting(EntityType Type)
        {
            return this.entitySettings[Type];
        }
        


        /// <summary>
        /// Получить свободный идентификатор сущности
        /// </summary>
        /// <returns>id</returns>
        private int getEntityId()
        {
            // Freed ids are reused in LIFO order; otherwise the next index at the end of the list
            // is used, for example 0, 1, 2 and so on.
            if (this.freeIdsList.Count > 0) return this.freeIdsList.Pop();
            else return this.entityList.Count;
        }

        /// <summary>
        /// Освободить идентификатор сущности
        /// </summary>
        /// <param name="Id">Id сущности</param>
        internal void FreeEntityId(int Id)
        {
            // Throws ArgumentOutOfRangeException for an id that is outside the list.
            this.entityList[Id] = null;
            this.freeIdsList.Push(Id);
        }

        /// <summary>
        /// Получить-"Взящть" сущность по  ID
        /// </summary>
        /// <param name="Id">Id сущности</param>
        public BaseEntity GetEntity(int Id)
        {
            // An out-of-range id gives null instead of throwing, and so does an id that has been
            // freed.
            if (Id < 0 || Id >= this.entityList.Count) return null;
            return this.entityList[Id];
        }

        /// <summary>
        /// Получить-"Взящть" сущность по  ID, в определённом типе
        /// </summary>
        /// <param name="Id">Id сущности</param>
        public BaseEntity GetEntity<ClassType>(int Id) where ClassType : BaseEntity
        {
            // Throws InvalidCastException when the stored entity is of a different class.
            return (ClassType)this.GetEntity(Id);
        }

        /// <summary>
        /// Создание(обновление) сущности
        /// </summary>
        /// <param name="Type">Тип сущности</param>
        public BaseEntity CreateEntity(EntityType Type)
        {
            int id = this.getEntityId();
            // The entity is built before it is stored, so if the constructor throws, the popped
            // free id is lost.
            BaseEntity entity = this.GetEntitySetting(Type).CreateInstance(id);
            // A reused id replaces its null slot; a new id is always equal to Count and is
            // appended.
            if (id < this.entityList.Count) this.entityList[id] = entity;
            else this.entityList.Add(entity);
            return entity;
        }

        /// <summary>
        /// Создание(обновление) сущности определённого типа
        /// </summary>
        /// <param name="Type">Тип сущности</param>
        public ClassType CreateEntity<ClassType>(EntityType Type) where ClassType : BaseEntity
        {
            return (ClassType)this.CreateEntity(Type);
        }
    }

}
