/*
 * Gives small numeric helpers: random integers, random long numbers of a set digit length,
 * conversions between degrees and radians, truncation toward zero, and a digit-cycling step. One
 * shared Random instance serves both random methods.
 */
using System;
using System.Dynamic;
using TorveTia.ValraDex.Text;

namespace TorveTia.ValraDex.Mathematics
{
    public class MathFunctions
    {
        /// <summary>
        /// A single static generator is shared by all calls; System.Random instances are not
        /// thread-safe.
        /// </summary>
        private static Random r = new Random();

        /* 1 = character code of an upper or lower case letter, otherwise between MinValue and MaxValue */
        public static int GetRandomNumber(int minValue, int maxValue, int mode)
        {
            // Mode 1 returns a letter's character code; any other mode returns r.Next(minValue,
            // maxValue), whose upper bound is exclusive.
            int res = 0;
            switch (mode)
            {
                default:
                    res = r.Next(minValue, maxValue);
                    break;
                // Random.Next(65, 123) yields 65 to 122, and the loop redraws the six codes 91 to
                // 96 that fall between 'Z' and 'a'.
                case 1:
                    do
                    {
                        res = r.Next(65, 123);
                    }
                    while (!((res >= 65 && res <= 90) || (res >= 97 && res <= 122)));
                    break;
            }
            return res;
        }


        public static long GetRandomNumber(int Length)
        {
            String res = "";
            double dbl = 0;
            /* length from 1 to 18 */
            if (Length < 1) Length = 1;
            // Lengths below 1 become 1 and lengths of 19 or more become 18, because 19 digits can
            // exceed long.MaxValue.
            if (Length >= 19) Length = 18;

            while (res.Length < Length)
            {
                // The shared generator is used, as new ones made in quick passes may share a seed.
                // Substring(2) drops the leading "0." of the double's text.
                dbl = r.NextDouble();
                res += dbl.ToString().Substring(2);
            }
            // Digits from several draws are concatenated until there are enough, then cut to
            // Length; leading zeros are lost in the conversion, so the value can have fewer digits
            // than Length.
            return Convert.ToInt64(res.Substring(0, Length));

        }

        public static double ToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        public static double ToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// Mode 0 subtracts the cycle and any other mode adds it. For example, digitToCycle 3,
        /// cycle 5 and returnDigitCount 1 in mode 0 gives -2, which becomes 8 after adding 10^1.
        /// </summary>
        public static int CycleDigit(int digitToCycle, int cycle, int returnDigitCount, int mode)
        {
            int num = 0;
            switch (mode)
            {
                case 0:
                    num = digitToCycle - cycle;
                    // Adds 10^returnDigitCount once, so the result is non-negative only when the
                    // difference is no more than that power below zero.
                    if (num < 0) num = num + Convert.ToInt32(Math.Pow(10, returnDigitCount));
                    break;
                default:
                    num = digitToCycle + cycle;
                    break;
            }
            // The number's text and returnDigitCount go to TextFunctions.Right, and its result is
            // parsed back to an int.
            num = Convert.ToInt32(TextFunctions.Right(num + "", returnDigitCount));
            return num;
        }

        /// <summary>
        /// Truncates toward zero: -2.7 gives -2 and 2.7 gives 2.
        /// </summary>
        public static long RoundToLong(Double dbl)
        {
            if (dbl < 0)
                return (long)Math.Ceiling(dbl);
            else
                return (long)Math.Floor(dbl);
        }

        public static int CycleDigit(String digitToCycle, String cycle, int returnDigitCount, int mode)
        {
            return CycleDigit(Convert.ToInt32(digitToCycle), Convert.ToInt32(cycle), returnDigitCount, mode);
        }
    }
}
