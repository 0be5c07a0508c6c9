/*
 * Thin static wrappers over HttpUtility.HtmlEncode: one returns the encoded string, the other
 * writes it to a TextWriter.
 */
using System.IO;
using System.Web;

namespace TorveTia.ValraDex.Network.Html
{
    public static class HtmlFunctions
    {
        public static string HtmlEncode(string s)
        {
            return HttpUtility.HtmlEncode(s);
        }

        public static void HtmlEncode(string s, TextWriter output)
        {
            HttpUtility.HtmlEncode(s, output);
        }
    }
}
