/*
 * Enumerates entity kinds; RigidBody is the only member, ordinal 0.
 */
namespace ShipCraft.NetworkProtocol.Entity
{
    public enum EntityType
    {
        RigidBody,
    }
}
