/*
 * Converts enum values to and from text for a property grid. It uses a member's
 * DescriptionAttribute text when one is present and the member name otherwise. Both directions use
 * the enum type captured in the constructor. ConvertStringToEnum is static, so other code can
 * parse display text the same way.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace EvriNor
{
    /// <summary>
    /// Class to control (Enum) entity output for a PropertyGrid.
    /// </summary>
    public class EnumDisplay : EnumConverter
    {
        public EnumDisplay(Type type)
            : base(type)
        {
            m_enumType = type;
        }

        /// <summary>
        /// Convert Enum to string
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Only string output is offered, so the grid shows text rather than the raw value.
            return (destType == typeof(string));
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // Finds the enum field through the value's member name so that its attributes can be
            // read.
            FieldInfo fieldInfo = m_enumType.GetField(Enum.GetName(m_enumType, value));
            DescriptionAttribute attrib = (DescriptionAttribute)Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute));
            if (attrib != null)
            {
                return attrib.Description;
            }

            // A member without a description falls back to its name; a value named PlayAll shows
            // as "PlayAll".
            return value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return ConvertStringToEnum(m_enumType, value);
        }

        public static object ConvertStringToEnum(Type type, object value)
        {
            // Tries each public field's description first, so text picked in the grid maps back to
            // its member. The first field whose description equals the string wins.
            foreach (FieldInfo fieldInfo in type.GetFields())
            {
                DescriptionAttribute attrib = (DescriptionAttribute)Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute));
                if (attrib != null && ((string)value) == attrib.Description)
                    return Enum.Parse(type, fieldInfo.Name);
            }

            // No description matched, so the string is parsed as a member name. Enum.Parse throws
            // ArgumentException when the string names no member.
            return Enum.Parse(type, (string)value); //proceed with normal parse
        }

        private Type m_enumType;
    }
}
