/*
 * Base attribute for enum member metadata, allowed once per field.
 */
using System;

namespace TorveTia.ValraDex.Types
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class EnumAttr : Attribute
    {
        public EnumAttr() { }
    }
}
