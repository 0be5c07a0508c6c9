using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Xsl;
using TorveTia.ValraDex.Mathematics;
using TorveTia.ValraDex.Conversion;

namespace TorveTia.ValraDex.Text
{
    /// <summary>
    /// String helpers that mostly clamp out-of-range indexes instead of throwing, and pass null
    /// through where the method checks for it.
    /// </summary>
    public static class TextFunctions
    {
        public static string Reverse(this string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// An empty toCheck is found at index 0, so it always counts as contained.
        /// </summary>
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source.IndexOf(toCheck, comp) < 0 ? false : true;
        }

        /// <summary>
        /// A null string has zero occurrences.
        /// </summary>
        public static int CountCharOccurance(string s, char charOccurance)
        {
            int iRet = 0;

            if (s != null)
            {
                foreach (char c in s)
                {
                    if (c == charOccurance) iRet++;
                }
            }

            return iRet;
        }

        /// <summary>
        /// Encodes the UTF-8 bytes of data. Any failure, including null data, is rethrown as a
        /// plain Exception with the original message appended.
        /// </summary>
        public static string Base64Encode(string data)
        {
            try
            {
                byte[] encData_byte = new byte[data.Length];
                encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
                string encodedData = Convert.ToBase64String(encData_byte);
                return encodedData;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }
        /// <summary>
        /// To Decode a Base64 encoded string
        /// </summary>
        /// <param name="data">The string which was encoded to Base64encoded string.</param>
        /// <returns>Decoded string.</returns>
        public static string Base64Decode(string data)
        {
            // Invalid Base64 also surfaces as a plain Exception, so callers cannot catch
            // FormatException on its own.
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                System.Text.Decoder utf8Decode = encoder.GetDecoder();
                byte[] todecode_byte = Convert.FromBase64String(data);
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                string result = new String(decoded_char);
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Decode" + ex.Message);
            }
        }

        /// <summary>
        /// A negative len gives null, not an empty string; a len past the end returns the whole
        /// string.
        /// </summary>
        public static string Left(string s, int len)
        {
            if (len < 0)
                return null;

            if (s == null)
                return null;

            if (len > s.Length)
                len = s.Length;

            return s.Substring(0, len);
        }

        /// <summary>
        /// Drops the first len characters. len is clamped to 0..s.Length, so LeftCut("abc", 5)
        /// gives "".
        /// </summary>
        public static string LeftCut(string s, int len)
        {
            if (s == null)
                return null;

			if (len < 0)
				len = 0;
            if (len > s.Length)
                len = s.Length;
                
			return s.Substring(len, s.Length - len);
        }

        /// <summary>
        /// Mirror of Left: a negative len gives null, and a len past the end returns the whole
        /// string.
        /// </summary>
        public static string Right(string s, int len)
        {
            if (len < 0)
                return null;

            if (s == null)
                return null;

            if (len > s.Length)
                len = s.Length;

            return s.Substring(s.Length - len, len);
        }

        /// <summary>
        /// Drops the last len characters, clamped like LeftCut: RightCut("abcdef", 2) gives "abcd".
        /// </summary>
        public static string RightCut(string s, int len)
        {
            if (s == null)
                return null;

            if (len < 0)
                len = 0;

            if (len > s.Length)
                len = s.Length;

            return s.Substring(0, s.Length - len);
        }

        /// <summary>
        /// Clamps begin and len to the string, so Substring("abc", 1, 10) gives "bc". s must not be
        /// null.
        /// </summary>
        public static string Substring(string s, int begin, int len)
        {
            if (begin < 0)
                begin = 0;

            if (begin > s.Length)
                begin = s.Length;

            if (s.Length < begin + len)
                len = s.Length - begin;

            if (len < 0)
                len = 0;

            return s.Substring(begin, len);
        }

        /// SUBSTRING WRAPPER

        public static string SubstringJava(string s, int beginIndex, int endIndex)
        {
            // endIndex is exclusive: SubstringJava("abcdef", 2, 4) gives "cd". Both indexes are
            // clamped to 0..s.Length, and an end before the begin gives an empty string.
            if (beginIndex < 0)
                beginIndex = 0;

            if (beginIndex > s.Length)
                beginIndex = s.Length;

            if (endIndex > s.Length)
                endIndex = s.Length;

            if (endIndex < 0)
                endIndex = 0;

            if (endIndex < beginIndex)
                return "";

            return s.Substring(beginIndex, endIndex - beginIndex);
        }

        public static string SubstringJava(string s, int beginIndex)
        {
            return SubstringJava(s, beginIndex, s.Length);
        }



        /// <summary>
        /// A null s returns value as is; startindex is clamped into 0..s.Length before inserting.
        /// </summary>
        public static string InsertSave(string s, int startindex, string value)
        {
            string ret = s;
            if (s != null)
            {
                if (startindex < 0)
                    startindex = 0;

                if (startindex > s.Length)
                    startindex = s.Length;

                ret = ret.Insert(startindex, value);
            }
            else
            {
                ret = value;
            }
            return ret;
        }



        /// <summary>
        /// Mode 1 draws from uppercase letters, mode 2 from lowercase letters, and any other mode
        /// from both. A new Random is seeded from the clock on each call, so calls within the same
        /// clock tick return the same string.
        /// </summary>
        public static string GetRandomString(int length, int mode)
        {
            string RandomContext = null;
            switch (mode)
            {
                case 1:
                    RandomContext = "ZUBYKPWHVTJQDLASGEMCIRXNFO";
                    break;
                case 2:
                    RandomContext = "pxdjwoavqieukrnthzcgslbymf";
                    break;
                default:
                    RandomContext = "pAoBvCeDEuFGnwqHtbhIJsxfrKLMmNdyigOPQRzSTlajUVWcXkYZ";
                    break;
            }

            StringBuilder x = new StringBuilder();

            Random rnd = new Random();
            int n = 0;
            for (int i = 1; i <= length; i++)
            {
                n = rnd.Next(RandomContext.Length);
                x.Append(RandomContext.Substring(n, 1));
            }
            return x.ToString();
        }

        /// <summary>
        /// Each byte comes from MathFunctions.GetRandomNumber(0, 255, 0), cast to byte.
        /// </summary>
        public static byte[] GetRandomByteArray(int size)
        {
            byte[] ret = new byte[size];
            for (int i = 0; i < size; i++)
            {
                ret[i] = (byte)MathFunctions.GetRandomNumber(0, 255, 0);
            }
            return ret;
        }







        /// <summary>
        /// Null or empty input gives null. Chunks are cut from the front, so the last one may be
        /// shorter: "abcdefg" with length 3 gives ceil(7/3) = 3 chunks, "abc", "def" and "g".
        /// </summary>
        public static string[] SplitStringIntoSetOfGivenLength(string s, int length)
        {
            //Last string in the Array has to been ignored of the length is not observed
            if (!String.IsNullOrEmpty(s))
            {
                string[] tempString = new string[(int)Math.Ceiling((double)s.Length / (double)length)];
                for (int i = 0; i < tempString.Length; i++)
                {
                    tempString[i] = Left(s, length);
                    s = LeftCut(s, length);
                }
                return tempString;
            }
            else
                return null;
        }

        /// <summary>
        /// Lazy split with the same chunking as above. Being an iterator, a null str only throws
        /// once enumeration starts.
        /// </summary>
        public static IEnumerable<string> SplitStringByLength(this string str, int maxLength)
        {
            for (int index = 0; index < str.Length; index += maxLength)
            {
                yield return str.Substring(index, Math.Min(maxLength, str.Length - index));
            }
        }

        public static String FillString(String fillWith, int count)
        {
            String build = "";

            for (int i = 0; i < count; i++)
            {
                build += fillWith;
            }
            return build;
        }

        /// <summary>
        /// Repeats or cuts toMultiply to exactly totalLength: ("ab", 5) gives "ababa". An empty
        /// toMultiply is returned unchanged, which keeps the while loop from never ending.
        /// </summary>
        public static string MultiplyStringToLength(string toMultiply, int totalLength)
        {
            string ret = "";

            if (toMultiply.Length > totalLength)
            {
                ret = Left(toMultiply, totalLength);
            }
            else if (toMultiply.Length < totalLength && toMultiply.Length > 0)
            {
                while (ret.Length < totalLength)
                {
                    ret += toMultiply;
                }

                ret = Left(ret, totalLength);
            }
            else
            {
                ret = toMultiply;
            }

            return ret;
        }

        /// <summary>
        /// A non-null object is judged by the string ConversionFunctions.toString gives for it.
        /// </summary>
        public static bool isEmptyString(object o)
        {
            if (o == null)
                return true;
            else
                return isEmptyString(ConversionFunctions.toString(o, ""));
        }

        public static bool isEmptyString(this string s)
        {
            return isEmptyString(s, false);
        }

        /// <summary>
        /// Checks if the given string is null or an empty string.
        /// </summary>
        /// <param name="s">passed string to be nul or empty</param>
        /// <param name="trim">if true, string is trimmed before check.</param>
        /// <returns></returns>
        public static bool isEmptyString(string s, bool trim)
        {
            if (s == null)
                return true;

            if (trim)
                s = s.Trim();

            if (s.Length == 0)
                return true;

            return false;
        }

        public static string toStringEmpty(string s)
        {
            if (s == null)
                return "";
            else
                return s;
        }

        /// <summary>
        /// Only an exact empty string becomes null; whitespace is kept.
        /// </summary>
        public static string toNullIfEmpty(string s)
        {
            string ret = s;
            if (s != null)
            {
                if (s.Length == 0)
                    ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Returns the position of the first pattern, in array order, that occurs at all, not the
        /// earliest match: "abc" with {"c", "a"} gives 2.
        /// </summary>
        public static int IndexOfAny(string s, string[] pattern, StringComparison stringComparison)
        {
            int ret = -1;
            foreach (string item in pattern)
            {
                ret = s.IndexOf(item, stringComparison);
                if (ret != -1)
                    return ret;
            }
            return ret;
        }

        /// <summary>
        /// A null array counts as containing an empty entry; an empty array does not.
        /// </summary>
        public static bool AtLeastOneIsNullOrEmpty(params string[] ss)
        {
            bool ret = false;

            if (ss == null)
            {
                ret = true;
            }
            else
            {
                foreach (string s in ss)
                {
                    if (String.IsNullOrEmpty(s))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces all occurences of the old value with the new value in the string.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public static string ReplaceAll(string s, string oldValue, string newValue)
        {
            string ret = s;

            if (s == null)
                return null;

            if (s.Length.Equals(0))
                return "";

            // Repeats until no occurrence is left, so matches formed by a replacement are replaced
            // too: ("aaaa", "aa", "a") gives "aa", then "a". newValue must not contain oldValue,
            // or the loop never ends.
            while (ret.IndexOf(oldValue) != -1)
            {
                ret = ret.Replace(oldValue, newValue);
            }
            return ret;
        }

        /// <summary>
        /// Keeps source before indexStart and from indexEnd on, with replaceWith between; the
        /// indexes are not clamped.
        /// </summary>
        public static string ReplaceWith(string source, string replaceWith, int indexStart, int indexEnd)
        {
            string sStart = source.Substring(0, indexStart);
            string sEnd = source.Substring(indexEnd);
            return sStart + replaceWith + sEnd;
        }

        /// <summary>
        /// Returns the Lines in the content near the Position (startIndex)
        /// by how many Lines you want to be returned for backward and forward
        /// mapping. The Caret Position is aligned on the new line, the include
        /// linesBackwards and linesforwards lines.
        /// </summary>
        /// <param name="content">The content from what the string
        /// is to be read. Most likely that is the source for input/text box</param>
        /// <param name="startIndex">The start index i.e. the current caret position.</param>
        /// <param name="linesBackwards">The number of lines to be covered backward
        /// from the caret position.</param>
        /// <param name="linesForwards">The number of lines to be covered forward
        /// from the caret position.</param>
        /// <returns></returns>
        public static string GetLines(string content, int startIndex,
            int linesBackwards, int linesForwards)
        {
            string ret = "";
            // The text before the caret is reversed, so each carriage return plus line feed in it
            // appears as line feed then carriage return, which is what the backward search looks
            // for.
            string tmp = TextFunctions.Reverse(content.Substring(0, startIndex));
            int iPos = -1;
            for (int i = 0; i <= linesBackwards; i++)
            {
                iPos = tmp.IndexOf("\n\r", iPos + 1);
                if (iPos == -1)
                    break;
            }
            if (iPos == -1)
                iPos = 0;
            else
                iPos = startIndex - iPos;

            int iPos2 = startIndex - 1;

            for (int i = 0; i <= linesForwards; i++)
            {
                iPos2 = content.IndexOf("\r\n", iPos2 + 1);
                if (iPos2 == -1)
                    break;
            }
            if (iPos2 == -1)
                iPos2 = content.Length;

            ret = content.Substring(iPos, iPos2 - iPos);

            return ret;
        }

        public static string ModifyString(string content, string newContentPart, string[] findPatterns, int mode)
        {
            string ret = content;
            int iIndex = 0;
            foreach (string item in findPatterns)
            {
                iIndex = ret.IndexOf(item, StringComparison.InvariantCultureIgnoreCase);
                if (iIndex >= 0)
                {
                    switch (mode)
                    {
                        case -1: //Insert Before the String
                            {
                                ret = ret.Insert(iIndex, newContentPart);
                                return ret;
                            }
                        case 0: //Replace String
                            {
                                ret = ReplaceWith(ret, newContentPart, iIndex, iIndex + item.Length);
                                return ret;
                            }
                        case 1: //Insert after the String
                            {
                                ret = ret.Insert(iIndex + item.Length, newContentPart);
                                return ret;
                            }
                        default:
                            {
                                return ret;
                            }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the last index of the string order.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="comparisonType">Type of the comparison.</param>
        /// <param name="returnIndexBeforeString">if set to <c>true</c> [return index before string].</param>
        /// <param name="strings">The strings to be conatined in order.</param>
        /// <returns>Gets the last index of the an array of specified strings contained in the order specified.</returns>
        public static int GetLastIndexOfStringOrder(string content, int startIndex, StringComparison comparisonType,
            bool returnIndexBeforeString, params string[] strings)
        {
            // Each string is searched from where the previous one starts, so matches may overlap.
            // Example: "a=b;c" with "=" then ";" from 0 finds 1 and 3, returning 3, or 4 when the
            // end of the last string is wanted.
            int istartIndex = startIndex;
            int ret = 0;
            foreach (string item in strings)
            {
                ret = content.IndexOf(item, istartIndex, comparisonType);
                // IndexOf gives -1 when a string is missing, which is below any valid start, so
                // one missing string makes the whole result -1.
                if (ret < istartIndex)
                {
                    istartIndex = -1;
                    break;
                }
                else
                {
                    istartIndex = ret;
                }
            }
            if (istartIndex != -1)
            {
                if (!returnIndexBeforeString)
                {
                    // strings must hold at least one entry here, since its last entry is indexed.
                    istartIndex = istartIndex + strings[strings.Length - 1].Length;
                }
            }
            return istartIndex;
        }

        /// <summary>
        /// Gets the first index of the string order.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="comparisonType">Type of the comparison.</param>
        /// <param name="returnIndexBeforeString">if set to <c>true</c> [return index before string].</param>
        /// <param name="strings">The strings.</param>
        /// <returns>The first index of the an array of specified strings contained in the order specified.</returns>
        public static int GetFirstIndexOfStringOrder(string content, int startIndex, StringComparison comparisonType,
            bool returnIndexBeforeString, params string[] strings)
        {
            int istartIndex = startIndex;
            int ret = 0;
            // Content and each string are reversed so the search runs backwards; startIndex
            // therefore counts from the end of content.
            content = content.Reverse();
            foreach (string item in strings)
            {
                ret = content.IndexOf(item.Reverse(), istartIndex, comparisonType);
                if (ret < istartIndex)
                {
                    istartIndex = -1;
                    break;
                }
                else
                {
                    istartIndex = ret;
                }
            }
            if (istartIndex != -1)
            {
                // In the reversed text the end of the string comes first, so its length is added
                // to reach the index before it in the original content.
                if (returnIndexBeforeString)
                {
                    istartIndex = istartIndex + strings[strings.Length - 1].Length;
                }
                // Converts the position in the reversed text back to an index in the original
                // content.
                istartIndex = content.Length - istartIndex;
            }
            return istartIndex;
        }

        /// <summary>
        /// Quotes one time a String with the given Type of Quotes (eg. ")
        /// </summary>
        /// <param name="s">The String to be qutoed</param>
        /// <param name="quote">The Quote char (eg. ")</param>
        /// <returns>The String in quotes.</returns>
        public static string QuoteString(string s, string quote)
        {
            // Brackets are paired with their opposite, and any other quote goes on both sides:
            // ("x", "[") gives "[x]". A null quote returns s unchanged.
            string sRet = s;
            if (quote != null)
            {
                if ((quote.Equals("(")) || (quote.Equals(")")))
                {
                    sRet = "(" + sRet + ")";
                }
                else if ((quote.Equals("[")) || (quote.Equals("]")))
                {
                    sRet = "[" + sRet + "]";
                }
                else if ((quote.Equals("{")) || (quote.Equals("}")))
                {
                    sRet = "{" + sRet + "}";
                }
                else
                {
                    sRet = quote + sRet + quote;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Removes a defined string at the beginning of a given string.
        /// (eg.) RemoveBeginningString("MyTestString", "My") -> "TestString"
        /// </summary>
        /// <param name="s">The String from which the string should be removed.</param>
        /// <param name="prefix">The String which should be removed.</param>
        /// <param name="ignoreCase">if <c>true</c> ignore case.</param>
        /// <returns></returns>
        public static string removeBeginningString(this string s, string prefix, bool ignoreCase)
        {
            string sRet = s;
            if (s == null)
                return null;

            // An empty prefix returns early because every string starts with it, which would loop
            // forever. The prefix is removed repeatedly: ("MyMyTest", "My") gives "Test".
            if (String.IsNullOrEmpty(prefix))
                return s;

            if (ignoreCase)
            {
                while (sRet.ToLower().StartsWith(prefix.ToLower()))
                {
                    sRet = LeftCut(sRet, prefix.Length);
                }
            }
            else
            {
                while (sRet.StartsWith(prefix))
                {
                    sRet = LeftCut(sRet, prefix.Length);
                }
            }

            return sRet;
        }

        /// <summary>
        /// Removes a defined string at the end of a given string.
        /// (eg.) RemoveEndingString("MyTestString", "String") -> "MyTest"
        /// </summary>
        /// <param name="s">The String from which the string should be removed.</param>
        /// <param name="suffix">The String which should be removed.</param>
        /// <param name="ignoreCase">if <c>true</c> ignore case.</param>
        /// <returns></returns>
        public static string removeEndingString(this string s, string suffix, bool ignoreCase)
        {
            string sRet = s;
            if (s == null)
                return null;

            // Same as above for the end: an empty suffix would match forever, and
            // ("TestStringString", "String") gives "Test".
            if (String.IsNullOrEmpty(suffix))
                return s;

            if (ignoreCase)
            {
                while (sRet.ToLower().EndsWith(suffix.ToLower()))
                {
                    sRet = RightCut(sRet, suffix.Length);
                }
            }
            else
            {
                while (sRet.EndsWith(suffix))
                {
                    sRet = RightCut(sRet, suffix.Length);
                }
            }

            return sRet;
        }

        /// <summary>
        /// Two nulls are equal and one null is not; otherwise comparisonType decides.
        /// </summary>
        public static bool Equals(string s1, string s2, StringComparison comparisonType)
        {
            if (s1 == null && s2 != null)
                return false;

            if (s1 != null && s2 == null)
                return false;

            if (s1 == null && s2 == null)
                return true;

            return s1.Equals(s2, comparisonType);
        }

    }
}
