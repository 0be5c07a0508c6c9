/*
 * Static helpers that test whether strings parse as numbers, integers or dates, check an inclusive
 * integer range, and copy a value only when it is not empty.
 */
using System;

namespace TorveTia.ValraDex.Compare
{
    public class CompareFunctions
    {
        public static Boolean IsNumeric(String s)
        {
            double Result;
            // double.TryParse reads with the current culture, which decides the decimal and group
            // separators; null or empty input gives false.
            return double.TryParse(s, out Result);
        }

        public static Boolean IsDouble(String s)
        {
            double Result;
            return double.TryParse(s, out Result);
        }

        public static Boolean IsInteger(String s)
        {
            int Result;
            return int.TryParse(s, out Result);
        }

        public static Boolean isInt32(String s)
        {

            Boolean check = true;
            // Parse throws on null, on a bad format or on overflow; every exception is caught and
            // turned into false.
            try { int test = Int32.Parse(s); }
            catch (Exception)
            {
                check = false;
            }

            return check;
        }

        public static Boolean isBetween(int compare, int lowerBound, int upperBound)
        {

            // Both bounds are inclusive: isBetween(5, 1, 5) is true, while isBetween(0, 1, 5) is
            // false.
            if (compare < lowerBound) return false;
            if (compare > upperBound) return false;

            return true;
        }

        public static Boolean isDateTime(String s)
        {
            Boolean check = true;
            try { DateTime test = DateTime.Parse(s); }
            catch
            {
                check = false;
            }

            return check;
        }

        public static Boolean isEqual(String s, double d)
        {
            double c = Conversion.ConversionFunctions.toDouble(s, new Random().NextDouble());
            
            return( c == d );

        }

        public static void assignIfNotEmpty(ref String var, String value)
        {

            // value is copied only when it is not empty; otherwise var keeps what it held.
            if (!Text.TextFunctions.isEmptyString(value))
            {
                var = value;
            }
        }
    }
}
