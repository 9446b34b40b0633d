/*
 * Defines the item layer's serializable value types: number-only enums, an empty asset type, a
 * guid held as text, and a typed Property with its key pair. Property takes each supported
 * primitive by implicit conversion, tags it with the matching PropertyType, and keeps text in one
 * field and every other kind in a CoalescedValueType. Reading a Property back goes through the
 * reverse conversions, and ToString uses the tag to choose the cast. SerializableGuid converts
 * from a string and to System.Guid, but its equality and hash work on the stored string alone.
 */
using System;
using UnityEngine;

namespace Undying.Item
{
    // The sheet stores each of these as a number; the code names no member.
    public enum BaseType { }
    public enum ExtType { }
    public enum QualityType { }
    public enum ItemIds { }

    /// <summary>
    /// The item a drop table entry points at.
    /// </summary>
    public class ItemDescription : ScriptableObject
    {
    }

    /// <summary>
    /// Keeps a guid as its string, since the engine cannot serialize System.Guid; one never set
    /// reads as Guid.Empty.
    /// </summary>
    [Serializable]
    public struct SerializableGuid
    {
        /// <summary>
        /// Null until a string is assigned, which is how a default SerializableGuid reads as
        /// Guid.Empty.
        /// </summary>
        [SerializeField] private string value;

        public static implicit operator SerializableGuid(string value) { return new SerializableGuid { value = value }; }
        /// <summary>
        /// Null or empty reads as Guid.Empty; any other text goes through Guid.Parse, which throws
        /// FormatException if the text is not a guid.
        /// </summary>
        public static implicit operator Guid(SerializableGuid guid) { return string.IsNullOrEmpty(guid.value) ? Guid.Empty : Guid.Parse(guid.value); }
        /// <summary>
        /// Compares the stored strings ordinally, not the parsed Guids, so the same guid written in
        /// upper case and in lower case counts as two different values.
        /// </summary>
        public static bool operator ==(SerializableGuid x, SerializableGuid y) { return x.value == y.value; }
        public static bool operator !=(SerializableGuid x, SerializableGuid y) { return x.value != y.value; }

        public override bool Equals(object obj)
        {
            // Only a boxed SerializableGuid can match; any other object, including a System.Guid,
            // gives false.
            return obj is SerializableGuid other && this == other;
        }

        public override int GetHashCode()
        {
            // Hashes the same string that equality compares, so equal values hash alike; the null
            // of a never-set guid hashes to 0.
            return value == null ? 0 : value.GetHashCode();
        }
    }

    /// <summary>
    /// A key paired with a Property, a form the engine can serialize where it cannot serialize a
    /// dictionary.
    /// </summary>
    [Serializable]
    public struct PropertyData
    {
        public string key;
        public Property value;
    }

    /// <summary>
    /// The kinds of value a Property holds: a string, or one that CoalescedValueType stores.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// The engine stores enum fields by number, so reordering or inserting members would change
        /// what already-stored properties mean.
        /// </summary>
        String, Long, ULong, Byte, SByte, Short, UShort, Int, UInt, Float, Double, Bool, Char
    }

    /// <summary>
    /// One typed value of a held item; text is kept as a string and every other kind in a
    /// CoalescedValueType. The default, like a null string, is an empty string-typed value.
    /// </summary>
    [Serializable]
    public struct Property
    {
        public PropertyType type;
        /// <summary>
        /// Set only by the string conversion; for every other kind it stays null.
        /// </summary>
        [SerializeField] private string stringValue;
        [SerializeField] private CoalescedValueType value;

        /// <summary>
        /// Returns the text field whatever the tag says, so an Int property read as a string gives
        /// null.
        /// </summary>
        public static implicit operator string(Property property) { return property.stringValue; }
        /// <summary>
        /// Each conversion into Property sets the tag from the C# type of its argument; for
        /// example, 3 becomes an Int property and 3L becomes a Long.
        /// </summary>
        public static implicit operator Property(string value) { return new Property { type = PropertyType.String, stringValue = value }; }
        /// <summary>
        /// The numeric, bool and char reads all go through CoalescedValueType's own conversions;
        /// the tag is not checked here.
        /// </summary>
        public static implicit operator long(Property property) { return property.value; }
        public static implicit operator Property(long value) { return new Property { type = PropertyType.Long, value = value }; }
        public static implicit operator ulong(Property property) { return property.value; }
        public static implicit operator Property(ulong value) { return new Property { type = PropertyType.ULong, value = value }; }
        public static implicit operator byte(Property property) { return property.value; }
        public static implicit operator Property(byte value) { return new Property { type = PropertyType.Byte, value = value }; }
        public static implicit operator sbyte(Property property) { return property.value; }
        public static implicit operator Property(sbyte value) { return new Property { type = PropertyType.SByte, value = value }; }
        public static implicit operator short(Property property) { return property.value; }
        public static implicit operator Property(short value) { return new Property { type = PropertyType.Short, value = value }; }
        public static implicit operator ushort(Property property) { return property.value; }
        public static implicit operator Property(ushort value) { return new Property { type = PropertyType.UShort, value = value }; }
        public static implicit operator int(Property property) { return property.value; }
        public static implicit operator Property(int value) { return new Property { type = PropertyType.Int, value = value }; }
        public static implicit operator uint(Property property) { return property.value; }
        public static implicit operator Property(uint value) { return new Property { type = PropertyType.UInt, value = value }; }
        public static implicit operator float(Property property) { return property.value; }
        public static implicit operator Property(float value) { return new Property { type = PropertyType.Float, value = value }; }
        public static implicit operator double(Property property) { return property.value; }
        public static implicit operator Property(double value) { return new Property { type = PropertyType.Double, value = value }; }
        public static implicit operator bool(Property property) { return property.value; }
        public static implicit operator Property(bool value) { return new Property { type = PropertyType.Bool, value = value }; }
        public static implicit operator char(Property property) { return property.value; }
        public static implicit operator Property(char value) { return new Property { type = PropertyType.Char, value = value }; }

        public override string ToString()
        {
            // The tag picks the cast, so a value stored as a byte prints through byte.ToString
            // rather than as whatever wider form CoalescedValueType holds.
            switch (type)
            {
                case PropertyType.Long: return ((long)value).ToString();
                case PropertyType.ULong: return ((ulong)value).ToString();
                case PropertyType.Byte: return ((byte)value).ToString();
                case PropertyType.SByte: return ((sbyte)value).ToString();
                case PropertyType.Short: return ((short)value).ToString();
                case PropertyType.UShort: return ((ushort)value).ToString();
                case PropertyType.Int: return ((int)value).ToString();
                case PropertyType.UInt: return ((uint)value).ToString();
                case PropertyType.Float: return ((float)value).ToString();
                case PropertyType.Double: return ((double)value).ToString();
                case PropertyType.Bool: return ((bool)value).ToString();
                case PropertyType.Char: return ((char)value).ToString();
                // Covers String and any tag number outside the listed members; a null text prints
                // as an empty string.
                default: return stringValue ?? string.Empty;
            }
        }
    }
}
