using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace TorveTia.ValraDex.Compare
{
    public static class StringExtractors
    {
      

        public static string ReplaceAttributeValue (string s, string attributeName, string newAttributeValue)
        {      

            // The attribute must be preceded by a space, and the lazy match stops at the first
            // closing quote. Every occurrence in s is replaced. "$" is doubled, so the new value
            // is written as given and not read as a substitution.
            string pattern = " " + attributeName + "=\"(.*?)\"";
            Regex rgx = new Regex(pattern);
            return rgx.Replace(s, " " + attributeName + "=\"" + newAttributeValue.Replace("$", "$$") + "\"");

        }


        public static List<string> GetQuotedString(string s, string quote)
        {           
            List<string> l = new List<string>();
            // Takes the text between each "(" and the nearest following ")", without nesting:
            // "a(b)c(d)" gives ["b", "d"].
            string pattern = @"\((.*?)\)";
            MatchCollection matches = Regex.Matches(s, pattern);

            foreach (Match match in matches)
            {
                l.Add(match.Groups[1].Value);
            }



            return l;
        }

        public static string ReplaceQuotedStrings(string s, string quote, string replaceWith, bool replaceQuote)
        {

            if (s != null)
            {
                List<string> l = GetQuotedString(s, quote);

                string toReplace = "";
                foreach (String l_ in l)
                {

                    if (replaceQuote)
                    {
                        // With replaceQuote the parentheses are replaced as well. Without it only
                        // the inner text is replaced, and String.Replace also hits the same text
                        // outside parentheses.
                        toReplace = "(" + l_ + ")";
                    }
                    else
                    {
                        toReplace = l_;
                    }


                    // Empty parentheses leave nothing to replace without replaceQuote.
                    if (toReplace.Length > 0)
                        s = s.Replace(toReplace, replaceWith);
                }
            }
            else
            {
                // Null input returns null.
                s = null;
            }

            return s;
        }

    }
}
