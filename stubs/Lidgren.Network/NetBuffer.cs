// Stands in for the Lidgren.Network library, which no registry here serves: the byte buffer
// that messages write values into and read them back from, little-endian and byte-aligned.
using System;
using System.Buffers.Binary;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Lidgren.Network
{
    public class NetBuffer
    {
        byte[] data = new byte[0];
        int lengthBits;
        int readPosition;

        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public int LengthBits
        {
            get { return this.lengthBits; }
            set { this.lengthBits = value; }
        }

        int BytesLeft
        {
            get { return this.lengthBits / 8 - this.readPosition; }
        }

        Span<byte> Append(int count)
        {
            int length = this.lengthBits / 8;
            if (this.data.Length < length + count) Array.Resize(ref this.data, Math.Max(this.data.Length * 2, length + count));
            this.lengthBits = (length + count) * 8;
            return this.data.AsSpan(length, count);
        }

        ReadOnlySpan<byte> Take(int count)
        {
            if (this.BytesLeft < count) throw new NetException(string.Format("Cannot read {0} bytes, {1} left.", count, this.BytesLeft));
            ReadOnlySpan<byte> bytes = this.data.AsSpan(this.readPosition, count);
            this.readPosition += count;
            return bytes;
        }

        public void Write(byte value)
        {
            this.Append(1)[0] = value;
        }

        public void Write(int value)
        {
            BinaryPrimitives.WriteInt32LittleEndian(this.Append(4), value);
        }

        public void Write(float value)
        {
            BinaryPrimitives.WriteSingleLittleEndian(this.Append(4), value);
        }

        /// <summary>
        /// Lidgren prefixes a string with its byte count in a variable-length 7-bit encoding; this
        /// stub always writes a fixed 4-byte int. A null value goes out as an empty string in both.
        /// </summary>
        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            this.Write(bytes.Length);
            bytes.CopyTo(this.Append(bytes.Length));
        }

        public byte ReadByte()
        {
            return this.Take(1)[0];
        }

        public int ReadInt32()
        {
            return BinaryPrimitives.ReadInt32LittleEndian(this.Take(4));
        }

        public bool ReadInt32(out int value)
        {
            value = 0;
            if (this.BytesLeft < 4) return false;
            value = this.ReadInt32();
            return true;
        }

        public float ReadFloat()
        {
            return BinaryPrimitives.ReadSingleLittleEndian(this.Take(4));
        }

        public string ReadString()
        {
            return Encoding.UTF8.GetString(this.Take(this.ReadInt32()));
        }

        /// <summary>
        /// Lidgren's WriteAllProperties and ReadAllProperties handle all its primitive write types.
        /// This stub transfers only these four and skips any other property without error.
        /// </summary>
        static readonly Type[] _transferableTypes = { typeof(byte), typeof(int), typeof(float), typeof(string) };

        // Both ends take the properties in the same order, by name.
        static PropertyInfo[] TransferableProperties(object target, BindingFlags flags)
        {
            return target.GetType().GetProperties(flags)
                .Where(p => p.CanRead && p.CanWrite && _transferableTypes.Contains(p.PropertyType))
                .OrderBy(p => p.Name, StringComparer.Ordinal)
                .ToArray();
        }

        public void WriteAllProperties(object target, BindingFlags flags)
        {
            foreach (PropertyInfo property in TransferableProperties(target, flags))
            {
                object value = property.GetValue(target);
                if (property.PropertyType == typeof(byte)) this.Write((byte)value);
                else if (property.PropertyType == typeof(int)) this.Write((int)value);
                else if (property.PropertyType == typeof(float)) this.Write((float)value);
                else this.Write((string)value);
            }
        }

        public void ReadAllProperties(object target, BindingFlags flags)
        {
            foreach (PropertyInfo property in TransferableProperties(target, flags))
            {
                object value;
                if (property.PropertyType == typeof(byte)) value = this.ReadByte();
                else if (property.PropertyType == typeof(int)) value = this.ReadInt32();
                else if (property.PropertyType == typeof(float)) value = this.ReadFloat();
                else value = this.ReadString();
                property.SetValue(target, value);
            }
        }
    }
}
