/*
 * Reflection helpers for enum types. They cover case-insensitive parsing to an int with a fallback
 * value, typed lists of values and names, and reading DescriptionAttribute text, either for a
 * single value or for every member of a type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace TorveTia.ValraDex.Types
{
    public static class EnumFunctions
    {
        /// <summary>
        /// Any exception becomes DefaultValue. This includes an unknown or null name and the int
        /// cast failing for an enum whose underlying type is not int. A match ignores case, so
        /// "RED" and "red" give the same value.
        /// </summary>
        public static int ParseEnum(string EnumName, Type type, int DefaultValue)
        {
            int ret = DefaultValue;
            try
            {
                ret = (int)Enum.Parse(type, EnumName, true);
            }
            catch (Exception)
            { }
            return ret;
        }

        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static IEnumerable<string> GetNames<T>()
        {
            return Enum.GetNames(typeof(T));
        }

        /// <summary>
        /// Returns null when the value matches no named member, such as a combination of flags, or
        /// when the member carries no DescriptionAttribute.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr =
                             Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Members without a DescriptionAttribute add nothing, so the list can be shorter than the
        /// member count. Its positions then need not line up with the enum's members.
        /// </summary>
        public static IEnumerable<string> GetEnumDescriptions(System.Type type)
        {
            List<string> ret = new List<string>();
            var names = Enum.GetNames(type);
            foreach (var name in names)
            {
                FieldInfo field = type.GetField(name);
                object[] enumDesc = field.GetCustomAttributes(typeof(DescriptionAttribute), true);
                foreach (DescriptionAttribute de in enumDesc)
                {
                    ret.Add(de.Description);
                }
            }
            return ret;
        }


    }
}
