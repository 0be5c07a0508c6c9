/*
 * Returns the first EnumAttr attribute declared on an enum value's field, found through
 * reflection, or null when that field has none.
 */
using System;
using System.Reflection;

namespace TorveTia.ValraDex.Types
{
    public static class EnumExtension
    {
        public static EnumAttr GetAttr(this Enum value)
        {
            Type type = value.GetType();
            FieldInfo fieldInfo = type.GetField(value.ToString());
            EnumAttr[] attrs = fieldInfo.GetCustomAttributes(typeof(EnumAttr), false) as EnumAttr[];
            return attrs.Length > 0 ? attrs[0] : null;
        }
    }
}
