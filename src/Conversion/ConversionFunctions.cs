using System;

namespace TorveTia.ValraDex.Conversion
{
    /// <summary>
    /// Conversions of loosely typed values, such as setting texts and cell values. The overloads
    /// with a fallback never throw.
    /// </summary>
    public static class ConversionFunctions
    {
        public static String toString(object o)
        {
            return toString(o, null);
        }

        /// <summary>
        /// defaultValue is only used for null; any other object gives its ToString.
        /// </summary>
        public static String toString(object o, String defaultValue)
        {
            if (o == null)
                return defaultValue;

            return o.ToString();
        }

        /// <summary>
        /// Throws on null or on text that is no integer.
        /// </summary>
        public static int toInt32(this object o)
        {
            return Int32.Parse(o.ToString().Trim());
        }

        public static int toInt32(object o, int fallback)
        {
            int result;
            if (o != null && Int32.TryParse(o.ToString().Trim(), out result))
                return result;

            return fallback;
        }

        public static double toDouble(object o, double fallback)
        {
            double result;
            if (o != null && Double.TryParse(o.ToString().Trim(), out result))
                return result;

            return fallback;
        }

        /// <summary>
        /// Mode 0 reads "1" and "0" (the form SettingsHandler writes) as well as "true" and "false";
        /// anything else gives fallback.
        /// </summary>
        public static bool toBoolean(object o, int mode, bool fallback)
        {
            String s = toString(o, "").Trim();

            if (s == "1")
                return true;
            if (s == "0")
                return false;

            bool result;
            if (Boolean.TryParse(s, out result))
                return result;

            return fallback;
        }
    }
}
