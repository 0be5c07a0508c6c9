using System;
using System.Collections.Generic;

namespace TorveTia.ValraDex.Container
{
    public  static class ArrayHelpers
    {

        public static string Join(string[] a, string delimiter, int mode)
        {
            string sCheck = null;
            // A null array returns null instead of throwing. Null elements are joined as empty
            // strings.
            if (a != null)
            {
                sCheck = string.Join(delimiter, a);
            

            }


            return sCheck;
        }

        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            // Throws when index + length runs past the end of data: {a, b, c, d} with index 1 and
            // length 2 gives {b, c}.
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }



        /// <summary>
        /// Checkes, if Index is valid of array. If not, forceValue will be
        /// retured
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Arr"></param>
        /// <param name="Index"></param>
        /// <param name="ForceValue"></param>
        /// <returns></returns>
        public static T GetSave<T>(T[] Arr, int Index, T ForceValue)
        {
        
            // Any failure, including a null array or an index out of range, returns ForceValue.
            try
            {
                return Arr[Index];

            }
            catch
            {
                return ForceValue;
            }
         
        }

        /// <summary>
        /// The items of list at the given indices, in the order of the indices: {a, b, c} with
        /// {2, 0} gives {c, a}.
        /// </summary>
        public static List<T> Reduce<T>(this List<T> list, List<int> indices)
        {
            List<T> result = new List<T>();
            foreach (int index in indices)
                result.Add(list[index]);
            return result;
        }
    }
}
