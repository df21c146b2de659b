// Stands in for the Lidgren.Network library, which no registry here serves.
using System;

namespace Lidgren.Network
{
    public class NetException : Exception
    {
        public NetException(string message) : base(message)
        {
        }

        public NetException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
