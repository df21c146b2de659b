/*
 * Carries one entity's property state over the network: writing emits the action-type byte, then
 * the entity's id and either all its properties or only those changed since its last saved state.
 * Reading reads nothing itself, so the caller must already have consumed the type byte. It then
 * reads the id and looks the entity up in the shared EntityFactory.
 */
using Lidgren.Network;
using ShipCraft.NetworkProtocol.Entity;
using System;

namespace ShipCraft.NetworkProtocol.Actions
{
	/// <summary>
	/// Сетевое действие для синхронизации сущностей(объектов)
	/// </summary>
	public class EntitySyncAction : BaseAction
	{
		bool diff = false;
		BaseEntity entity = null;

		public bool Diff
		{
			get { return this.diff; }
			set { this.diff = value; }
		}

		public BaseEntity Entity
		{
			get { return this.entity; }
			set { this.entity = value; }
		}

		/// <summary>
		/// The default is true, overriding the field's false, so a new action sends only changed
		/// properties unless false is passed.
		/// </summary>
		public EntitySyncAction(bool diff = true)
			: base(ActionType.EntitySyncAction)
		{
			this.Diff = diff;
		}

		public override void ReadFromMessage(NetIncomingMessage msg)
		{
			base.ReadFromMessage(msg);
			//Узнать идентификатор объекта
			int EntityId = msg.ReadInt32();
			BaseEntity receivedEntity = EntityFactory.Instance.GetEntity(EntityId);
			// Ids outside the list and freed slots (set to null) both end up here.
			if (receivedEntity == null) throw new NetException(string.Format("Unknown entity with ID = {0}.", EntityId));
			this.Entity = receivedEntity;

			//считать состояния всех его свойств
			this.Entity.ReadFromMessage(msg);
		}

		public override void WriteIntoMessage(NetOutgoingMessage msg)
		{
			// Checked before the base write, so a missing entity leaves the message untouched.
			if (this.Entity == null) throw new ArgumentNullException("Entity");

			base.WriteIntoMessage(msg);

			//записать состояния полей данного объекта
			this.Entity.WriteIntoMessage(msg, this.Diff);
		}
	}
}
