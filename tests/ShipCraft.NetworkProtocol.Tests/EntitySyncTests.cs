/*
 * Tests entity state tracking and EntitySyncAction round trips on the shared
 * EntityFactory.Instance. Values and Move treat a rigid body as seven floats in a fixed order:
 * three position values followed by four rotation values. The property ids used in the tests match
 * that order. Sync builds a full or a diff message and then restores the entity to its saved state
 * before processing. Any value read afterwards must therefore have come from the message.
 * CargoEntity shows a game's own type being registered and synced with Int and String properties.
 */
using System.Collections.Generic;
using System.Linq;
using Lidgren.Network;
using ShipCraft.NetworkProtocol.Actions;
using ShipCraft.NetworkProtocol.Entity;
using ShipCraft.NetworkProtocol.Entity.Entities;
using ShipCraft.NetworkProtocol.Entity.Properties;
using Xunit;

namespace ShipCraft.NetworkProtocol.Tests
{
    /// <summary>
    /// A game's own entity type, with an Int and a String property.
    /// </summary>
    public class CargoEntity : BaseEntity
    {
        /// <summary>
        /// The value under which the test registers this type with the factory.
        /// </summary>
        public const EntityType CargoType = (EntityType)1;

        public CargoEntity(EntityType Type, int Id, string Name) : base(Type, Id, Name)
        {
            // The names given here are the keys that GetProperty<T>("Crates") and
            // GetProperty<T>("Owner") look up later.
            this.AddProperty("Crates", EntityPropertyFactory.Instance.GetProperty(PropertyType.Int));
            this.AddProperty("Owner", EntityPropertyFactory.Instance.GetProperty(PropertyType.String));
        }
    }

    public class EntitySyncTests
    {
        /// <summary>
        /// Every property read here is cast to FloatProperty, so this works only on entities whose
        /// position and rotation are floats.
        /// </summary>
        static float[] Values(BaseEntity entity)
        {
            return PropertyGroup.GetPropertyArray(RigidBodyEntity.PositionPropertyName, 3, entity)
                .Concat(PropertyGroup.GetPropertyArray(RigidBodyEntity.RotationPropertyName, 4, entity))
                .Select(p => ((FloatProperty)p).FloatValue).ToArray();
        }

        static void Move(BaseEntity entity, params float[] values)
        {
            EntityProperty[] position = PropertyGroup.GetPropertyArray(RigidBodyEntity.PositionPropertyName, 3, entity);
            EntityProperty[] rotation = PropertyGroup.GetPropertyArray(RigidBodyEntity.RotationPropertyName, 4, entity);
            EntityProperty[] all = position.Concat(rotation).ToArray();
            // Fewer than seven values change only the leading slots. For example, Move(entity, 0f,
            // 0f, 4f) sets only the third position value.
            for (int i = 0; i < values.Length; i++) all[i].Value = values[i];
        }

        static bool Sync(BaseEntity entity, bool diff)
        {
            NetOutgoingMessage msg = new EntitySyncAction(diff) { Entity = entity }.CreateMessage(Wire.Peer);
            // This relies on SaveState having been called earlier, which every caller here does.
            // The restore reverts the local changes, so the processed message is the only source
            // of the new values.
            entity.RestoreState();
            return MessageProcessor.Instance.ProcessIncommingMessage(Wire.Receive(msg));
        }

        [Fact]
        public void FullSyncSendsEveryProperty()
        {
            using (RigidBodyEntity entity = EntityFactory.Instance.CreateEntity<RigidBodyEntity>(EntityType.RigidBody))
            {
                entity.SaveState();
                // A full sync is expected to carry all seven values exactly, including the small
                // 0.01f.
                float[] sent = { 1f, 2f, 3f, 0.01f, 0.5f, 0.6f, 0.7f };
                Move(entity, sent);

                Assert.True(Sync(entity, false));
                Assert.Equal(sent, Values(entity));
            }
        }

        [Fact]
        public void DiffSyncSendsOnlyChangedProperties()
        {
            using (RigidBodyEntity entity = EntityFactory.Instance.CreateEntity<RigidBodyEntity>(EntityType.RigidBody))
            {
                entity.SaveState();
                // With zeros saved, the diff is expected to carry slots 0 and 6 only. The test
                // expects the 0.04f change to be left out, so after the restore that slot reads 0
                // while 1 and 2 arrive.
                Move(entity, 1f, 0.04f, 0f, 0f, 0f, 0f, 2f);

                Assert.True(Sync(entity, true));
                Assert.Equal(new[] { 1f, 0f, 0f, 0f, 0f, 0f, 2f }, Values(entity));

                // With nothing changed since this save, Diff gives null, yet a diff sync is still
                // expected to be processed with true.
                entity.SaveState();
                Assert.True(Sync(entity, true));
            }
        }

        [Fact]
        public void UnknownEntityOrBadPropertyThrows()
        {
            // Built directly instead of through the factory, so id -1 is not registered and
            // processing is expected to throw NetException.
            RigidBodyEntity ghost = new RigidBodyEntity(EntityType.RigidBody, -1, "Ghost");
            NetOutgoingMessage unknown = new EntitySyncAction(false) { Entity = ghost }.CreateMessage(Wire.Peer);
            Assert.Throws<NetException>(() => MessageProcessor.Instance.ProcessIncommingMessage(Wire.Receive(unknown)));

            using (BaseEntity entity = EntityFactory.Instance.CreateEntity(EntityType.RigidBody))
            {
                // Hand-built sync message: the action byte and entity id, then id/value pairs. Id
                // 0 (the first position value) comes with 5f. Id 99 matches none of the seven
                // properties.
                NetOutgoingMessage bad = Wire.Peer.CreateMessage();
                bad.Write((byte)ActionType.EntitySyncAction);
                bad.Write(entity.Id);
                bad.Write(0);
                bad.Write(5f);
                bad.Write(99);
                bad.Write(6f);

                Assert.Throws<NetException>(() => MessageProcessor.Instance.ProcessIncommingMessage(Wire.Receive(bad)));
                // All seven values are expected to stay zero, so the valid first pair must not be
                // applied on its own.
                Assert.Equal(new float[7], Values(entity));
            }
        }

        [Fact]
        public void StateSaveRestoreDiffAndMerge()
        {
            using (BaseEntity entity = EntityFactory.Instance.CreateEntity(EntityType.RigidBody))
            {
                // Before any SaveState, every one of the seven properties counts as changed. Right
                // after a save, Diff gives null, not an empty list.
                Assert.Equal(7, entity.Diff().Count);
                entity.SaveState();
                Assert.Null(entity.Diff());

                Move(entity, 0f, 0f, 4f);
                // Only the third position value moved, so the diff holds the single id 2.
                Assert.Equal(new[] { 2 }, entity.Diff().Select(p => p.Id));
                entity.RestoreState();
                Assert.Equal(new float[7], Values(entity));

                // The name "merged" matches no property, yet slot 1 gets 9f. This shows that Merge
                // matches properties by id.
                entity.Merge(new List<EntityProperty> { EntityPropertyFactory.Instance.GetProperty(PropertyType.Float).CreateInstance(1, "merged", 9f) });
                Assert.Equal(new[] { 0f, 9f, 0f, 0f, 0f, 0f, 0f }, Values(entity));
            }
        }

        [Fact]
        public void RegistryReusesFreedIdsAndSyncsOwnTypes()
        {
            BaseEntity first = EntityFactory.Instance.CreateEntity(EntityType.RigidBody);
            Assert.Same(first, EntityFactory.Instance.GetEntity(first.Id));
            // Disposing removes the entity from the registry, and the next entity created is
            // expected to get the freed id. This holds only because no other test creates entities
            // at the same time.
            first.Dispose();
            Assert.Null(EntityFactory.Instance.GetEntity(first.Id));
            using (BaseEntity next = EntityFactory.Instance.CreateEntity(EntityType.RigidBody))
                Assert.Equal(first.Id, next.Id);

            EntityFactory.Instance.RegisterEntityType<CargoEntity>(CargoEntity.CargoType);
            using (BaseEntity cargo = EntityFactory.Instance.CreateEntity(CargoEntity.CargoType))
            {
                cargo.SaveState();
                cargo.GetProperty<IntProperty>("Crates").IntValue = 12;
                cargo.GetProperty<StringProperty>("Owner").StringValue = "ada";

                // A diff sync of the custom type is expected to carry both the int and the string
                // change.
                Assert.True(Sync(cargo, true));
                Assert.Equal(12, cargo.GetProperty<IntProperty>("Crates").IntValue);
                Assert.Equal("ada", cargo.GetProperty<StringProperty>("Owner").StringValue);
            }
        }
    }
}
