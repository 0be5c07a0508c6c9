/*
 * Pairs a setting key with a default value held as text, and reads that default as a string or an
 * integer.
 */
using TorveTia.ValraDex.Conversion;
using System;

namespace TorveTia.ValraDex.Configuration
{
    public class CustomProperties
    {
        public String Key { get; set; }
        public String DefaultValue { get; set; }

        public CustomProperties(String Key, String DefaultValue)
        {
            this.Key = Key;
            this.DefaultValue = DefaultValue;
        }

        public String GetDefaultValueAsString()
        {
            return DefaultValue;
        }

        public int GetDefaultValueAsInt(int forceIntValue)
        {


            // forceIntValue is passed as the fallback argument of toInt32; the parameterless
            // overload passes 0.
            return ConversionFunctions.toInt32(DefaultValue, forceIntValue);

        }

        public int GetDefaultValueAsInt()
        {
            return GetDefaultValueAsInt(0);
        }
    }
}
