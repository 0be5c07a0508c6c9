using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace TorveTia.ValraDex.Compare
{

    public class ValidationFunctions
    {
        
        public static Boolean isValidUrl(string url)
        {
            Uri uriResult = null;
            bool result = true;

            // Only absolute URIs pass, and their host must not be blank.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uriResult) || (null == uriResult)) 
            {
                result = false;
            }
            else
            {
                if (uriResult.Host.Trim().Equals("")) result = false;
            }



            return result;
        }


        /// <summary>
        /// Checks if an URL is valid.
        /// If a port is needed, the port must be given explicitly in the URL.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="needsScheme"></param>
        /// <param name="needsPort"></param>
        /// <returns></returns>
        public static Boolean isValidUrl(string url, bool needsScheme, bool needsPort)
        {

            Boolean result = isValidUrl(url);


            if (result)
            {
                // Cannot throw here, because TryCreate already accepted the same string.
                Uri uriScheme = new Uri(url);

                if (needsPort)
                {
                    int myPort = uriScheme.Port;
                    if (url.IndexOf(":" + myPort) == -1)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Checks if a given number is a valid port.
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static Boolean isValidPort(int port)
        {
            return CompareFunctions.isBetween(port, 1, Network.NetworkFunctions.MAX_PORT_NUMBER);
        }

        /// <summary>
        /// Checks if a given port is valid
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static Boolean isValidPort(string port)
        {
            // The fallback 0 lies outside 1..65535, so it always gives false.
            return CompareFunctions.isBetween(Conversion.ConversionFunctions.toInt32(port, 0), 1, Network.NetworkFunctions.MAX_PORT_NUMBER);
        }



        /// <summary>
        /// Checks if a given string a valid mobile number.
        /// </summary>
        /// <param name="mobileNumber"></param>
        /// <returns>true if valid, otherwise false</returns>
        public static Boolean IsValidMobileNumber(String mobileNumber)
        {
            if (Text.TextFunctions.isEmptyString(mobileNumber)) return false;


            // Requires a leading "+" and then at least 11 digits, with no spaces or separators:
            // "+12345678901" passes.
            const string pattern = @"^(\+){1}\d{11,}$";
            return System.Text.RegularExpressions.Regex.IsMatch(mobileNumber, pattern);
        }


        /// <summary>
        /// Checks if a given string a valid mobile number for a specific minimal length.
        /// </summary>
        /// <param name="mobileNumber"></param>
        /// <param name="minimalLength"></param>
        /// <returns>true if valid, otherwise false</returns>
        public static Boolean IsValidMobileNumber(String mobileNumber, int minimalLength)
        {
            if (Text.TextFunctions.isEmptyString(mobileNumber)) return false;


            // With minimalLength 0, a lone "+" passes.
            string pattern = @"^(\+){1}\d{" + minimalLength + @",}$";
            return System.Text.RegularExpressions.Regex.IsMatch(mobileNumber, pattern);
        }



        /// <summary>
        /// Checks if a given string a valid E-Mail
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns>true if valid, otherwise false</returns>
        public static Boolean IsValidEmail(String strIn)
        {
            try
            {
                if (String.IsNullOrEmpty(strIn))
                    return false;

                // Use IdnMapping class to convert Unicode domain names. 
                strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper);


                // Return true if strIn is in valid e-mail format. 
                return Regex.IsMatch(strIn,
                      @"^(?(" + "\")(" + "\"" + @"[^""" + "\"" + @"]+?" + "\"" + @"@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +

                      @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
                      RegexOptions.IgnoreCase);
            }
            catch (Exception) { }
            return false;
        }


        private static String DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            // Group 1 is the first "@"; group 2 is everything after it.
            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                // Rethrown so that IsValidEmail's catch reports false.
                throw;
            }

            return match.Groups[1].Value + domainName;
        }


        /// <summary>
        /// Returns a boxed bool. Null input throws from the regex match.
        /// </summary>
        public object isValidIpAddress(string ipAddress)
        {
            const string pattern = @"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$";

            Regex rg = new Regex(pattern);

            if (rg.IsMatch(ipAddress))
            {
                // The regex guarantees exactly four tokens, so the indexes below are in range.
                string[] tokens = ipAddress.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                if (Convert.ToInt32(tokens[0]) == 0) return false;
                if (Convert.ToInt32(tokens[3]) == 0) return false;

                for (int i = 1; i <= 4; ++i)
                {

                    if (Convert.ToInt32(tokens[i - 1]) > 255) return false;
                }
                return true;
            }
            return false;
        }

        public static Boolean IsValidOID(String OID)
        {

            if (OID != null)
            {
                // The first arc must start with 1 to 9, and at least three arcs are needed:
                // "1.2.3" passes, "1.2" and "12.3" fail.
                const string pattern = @"^[1-9]\d*\.(\d+\.)+[0-9]+$";
                return System.Text.RegularExpressions.Regex.IsMatch(OID, pattern);
            }
            else
            {
                return false;
            }

        }

    }
}
