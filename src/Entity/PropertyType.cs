/*
 * Three value kinds, with implicit ordinals Int 0, String 1, Float 2.
 */
using System;

namespace ShipCraft.NetworkProtocol.Entity
{
    public enum PropertyType
    {
        Int,
        String,
        Float
    }
}
