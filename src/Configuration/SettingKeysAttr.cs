/*
 * Attribute for enum fields that ties each field to a setting key, a default value and a type;
 * SettingsHandlerEnum reads Key through GetAttr.
 */
using System;
using TorveTia.ValraDex.Types;

namespace TorveTia.ValraDex.Configuration
{
    /// <summary>
    /// An attribute class for enum's using SettingHandler class
    /// </summary>
    public class SettingKeysAttr :  EnumAttr
    {
        public String Key { get; set; }
        public String DefaultValue { get; set; }
        public Type Type { get; set; }

        public SettingKeysAttr(String key, String defaultValue, Type type)
        {
            this.Key = key;
            this.DefaultValue = defaultValue;
            this.Type = type;
        }
    }

}
