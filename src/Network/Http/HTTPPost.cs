/*
 * Turns the current ASP.NET response into a page that submits itself. The constructor sets the
 * form's target url, method and name. Add collects name and value pairs. Post clears the response
 * and writes a form with one hidden input per collected name, plus an onLoad script that submits
 * it, then ends the response. All Add calls must come before Post.
 */
using System.Collections.Specialized;
using System.Web;

namespace TorveTia.ValraDex.Network.Http
{
    public class HTTPPost
    {

        /// <summary>
        /// Adding a name twice keeps one key, and Inputs[key] then returns the values joined by
        /// commas.
        /// </summary>
        private NameValueCollection Inputs = new NameValueCollection();

        public string Url;
        public string Method;
        public string FormName;

        /// <summary>
        /// Hidden so that every instance gets its url, method and form name from the three-argument
        /// constructor.
        /// </summary>
        private HTTPPost() { }

        public HTTPPost(string url, string method, string form)
        {
            this.Url = url;
            this.Method = method;
            this.FormName = form;
        }

        public void Add(string name, string value)
        {
            Inputs.Add(name, value);
        }

        public void Post()
        {
            // Drops any buffered output so the page holds only the posting form.
            HttpContext.Current.Response.Clear();

            HttpContext.Current.Response.Write("<html>");

            HttpContext.Current.Response.Write(string.Format("<head><title>Posting data to [{0}]</title></head>", HttpUtility.HtmlEncode(this.FormName)));
            // The form name is JavaScript-escaped for the string literal, then attribute-encoded
            // because that literal sits inside a double-quoted HTML attribute.
            HttpContext.Current.Response.Write(string.Format("<body onLoad=\"document.forms['{0}'].submit()\">", HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(this.FormName))));
            HttpContext.Current.Response.Write(string.Format("<form name=\"{0}\" method=\"{1}\" action=\"{2}\" >", HttpUtility.HtmlAttributeEncode(this.FormName), HttpUtility.HtmlAttributeEncode(this.Method), HttpUtility.HtmlAttributeEncode(this.Url)));

            for (int i = 0; i < Inputs.Keys.Count; i++)
            {
                HttpContext.Current.Response.Write(string.Format("<input name=\"{0}\" type=\"hidden\" value=\"{1}\">", HttpUtility.HtmlAttributeEncode(Inputs.Keys[i]), HttpUtility.HtmlAttributeEncode(Inputs[Inputs.Keys[i]])));
            }

            HttpContext.Current.Response.Write("</form>");
            HttpContext.Current.Response.Write("</body>");
            HttpContext.Current.Response.Write("</html>");
            // Stops the request here, so nothing later can append to the page.
            HttpContext.Current.Response.End();
        }
    }
}
