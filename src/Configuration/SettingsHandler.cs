/*
 * Reads and writes key/value entries under the appSettings element of an XML configuration file,
 * and attributes of elements chosen by an XPath. Only the file path is kept: each read or write
 * loads the whole file again through LoadConfigDocument, and each write saves it at once, so no
 * document is cached between calls. A missing appSettings section makes the appSettings methods
 * throw, which is why the create paths write an empty skeleton containing it. The CustomProperties
 * overloads map a property's key onto these string settings, and booleans are stored as "1" and
 * "0".
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using TorveTia.ValraDex.Conversion;

namespace TorveTia.ValraDex.Configuration
{
    /// <summary>
    /// <remarks>
    /// Work with a configuration file. 
    /// Should beused to work with private configuration files.
    /// 
    /// Do not use with settings of an application. Those keys are allready handled with an ini or
    /// app.config / web.config.
    /// </remarks>
    /// </summary>
    public class SettingsHandler
    {

        /// <summary>
        /// Path of the configuration file; the constructors never load it, so a bad path only shows
        /// up on the first read or write.
        /// </summary>
        private String _configFile;

        /// <summary>
        /// Standard constructor.
        /// Uses the location of the executing assembly with .config appended.
        /// </summary>
        public SettingsHandler()
        {
            // Location is the file of the executing assembly, this library itself, so "lib.dll"
            // becomes "lib.dll.config".
            _configFile = Assembly.GetExecutingAssembly().Location + ".config";

        }

        /// <summary>
        /// Constructor with config-file
        /// </summary>
        /// <param name="ConfigFile"></param>
        public SettingsHandler(String ConfigFile)
        {
            _configFile = ConfigFile;
        }

        public SettingsHandler(String ConfigFile, bool create)
        {
            _configFile = ConfigFile;
            // With create set, a missing file is replaced by the empty skeleton, so later reads
            // find appSettings; without it, construction fails.
            if (!this.Exists())
            {
                if (create)
                {
                    this.CreateEmtpySettingFile();
                }
                else
                {
                    throw new FileNotFoundException("'" + ConfigFile + "' does not exists!");
                }
            }

        }


        /// <summary>
        /// Returns the current config file.
        /// </summary>
        /// <returns></returns>
        public string GetConfigFile()
        {
            return _configFile;
        }

        /// <summary>
        /// Get the current config folder.
        /// </summary>
        /// <returns></returns>
        public string GetConfigFolder()
        {
            string sCheck = null;

            // Returns null both for a null path and for a path whose file does not exist.
            if (this._configFile != null)
            {
                if (File.Exists(this._configFile))
                {
                    sCheck = Path.GetDirectoryName(this._configFile);
                }
            }
            else
            {
                sCheck = null;
            }

            return sCheck;

        }

        /// <summary>
        /// Loads the current configfile into a XmlDocument.
        /// </summary>
        /// <returns></returns>
        public XmlDocument LoadConfigDocument()
        {
            XmlDocument doc = null;

            try
            {
                doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                doc.XmlResolver = null;
                doc.Load(_configFile);
                return doc;
            }
            catch (Exception ex)
            {
                // Any load failure, such as a missing file, denied access or malformed XML,
                // becomes this plain Exception with the original kept as InnerException.
                throw new Exception("No configuration file found.", ex);
            }
        }

        /// <summary>
        /// Checks, if a key exists.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Boolean KeyExists(String key)
        {
            string sCheck = null;

            try
            {
                // A missing key, a missing file and a missing section all end as null here, so all
                // three report false; a key whose value is "" counts as existing.
                sCheck = ReadSetting(key);
            }
            catch (Exception)
            {
            }

            return !(sCheck == null);
        }


        /// <summary>
        /// Read a setting of an xml-configuration file.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public String ReadSetting(String key, String defaultValue)
        {
            XmlDocument doc = this.LoadConfigDocument();
            String sReturn = null;

            // The "//" query takes the first appSettings element anywhere in the document.
            XmlNode node = doc.SelectSingleNode("//appSettings");

            if (node == null)
            {
                // A missing section throws, while a missing key only yields defaultValue.
                throw new InvalidOperationException("appSettings section not found in config file.");
            }

            try
            {
                // Only the add elements of appSettings are searched; the first with this key wins.
                XmlElement elem = (XmlElement)node.SelectSingleNode(string.Format("add[@key='{0}']", key));
                if (elem != null)
                {
                    // GetAttribute returns "" when the value attribute is absent, so such an entry
                    // reads as "" and not as defaultValue.
                    sReturn = elem.GetAttribute("value");
                }
                else
                {
                    sReturn = defaultValue;
                }
            }
            catch
            {
            }

            // If the query inside the try throws, the empty catch leaves null here, not
            // defaultValue.
            return sReturn;
        }

        public String ReadSetting(String key)
        {
            return ReadSetting(key, null);
        }


        public String ReadAttribute(String path, String key, String attribute)
        {

            XmlDocument doc = this.LoadConfigDocument();
            String sReturn = null;

            // path is an XPath evaluated from the document root, for example "//mySection".
            XmlNode node = doc.SelectSingleNode(path);

            if (node == null)
            {
                throw new InvalidOperationException("'" + path + "' section not found in config file.");
            }

            try
            {
                // ".//" + key finds the first element with that name below path. A missing
                // attribute yields an empty string.
                XmlElement elem = (XmlElement)node.SelectSingleNode(".//" + key);
                if (elem != null)
                {
                    sReturn = elem.GetAttribute(attribute);
                }

            }
            catch
            {
            }

            return sReturn;
        }

        public void WriteAttribute(String path, String key, String attribute, String value)
        {
            XmlDocument doc = this.LoadConfigDocument();

            XmlNode node = doc.SelectSingleNode(path);

            if (node == null)
            {
                throw new InvalidOperationException("'" + path + "' section not found in config file.");
            }

            try
            {
                XmlElement elem = (XmlElement)node.SelectSingleNode(".//" + key);

                if (elem != null)
                {
                    elem.SetAttribute(attribute, value);
                }
                else
                {
                    // A new element is appended directly under the path node, although the search
                    // above looked at every depth; path "//a" with key "b" yields <a><b
                    // attribute="value"/></a>.
                    elem = doc.CreateElement(key);
                    elem.SetAttribute(attribute, value);
                    node.AppendChild(elem);
                }

                // Save rewrites the whole file from the loaded document.
                doc.Save(this._configFile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void WriteSetting(String key, String value)
        {
            XmlDocument doc = this.LoadConfigDocument();

            XmlNode node = doc.SelectSingleNode("//appSettings");

            if (node == null)
            {
                throw new InvalidOperationException("appSettings section not found in config file.");
            }

            try
            {
                // Updates the first matching add element of appSettings. Otherwise a new one is
                // appended under appSettings.
                XmlElement elem = (XmlElement)node.SelectSingleNode(string.Format("add[@key='{0}']", key));

                if (elem != null)
                {
                    elem.SetAttribute("value", value);
                }
                else
                {
                    elem = doc.CreateElement("add");
                    elem.SetAttribute("key", key);
                    elem.SetAttribute("value", value);
                    node.AppendChild(elem);
                }

                doc.Save(this._configFile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void WriteSetting(String key, String value, Boolean forceWrite)
        {

            // Without forceWrite an existing value is kept. KeyExists is also false when the file
            // or section is missing, and WriteSetting then throws from its own load.
            if (forceWrite)
            {
                this.WriteSetting(key, value);
            }
            else
            {
                if (!KeyExists(key))
                {
                    this.WriteSetting(key, value);
                }
            }

        }

        public void RemoveSetting(String key)
        {
            {
                XmlDocument doc = this.LoadConfigDocument();
                XmlNode node = doc.SelectSingleNode("//appSettings");

                try
                {

                    if (node == null)
                    {
                        throw new InvalidOperationException("appSettings section not found in config file.");
                    }

                    // Only NullReferenceException is wrapped into the "does not exist" Exception,
                    // with the original kept as InnerException; the missing-section
                    // InvalidOperationException is thrown inside the try and passes through
                    // unchanged.
                    node.RemoveChild(node.SelectSingleNode(string.Format("add[@key='{0}']", key)));
                    doc.Save(this._configFile);
                }
                catch (NullReferenceException e)
                {
                    throw new Exception(string.Format("The key {0} does not exist.", key), e);
                }

            }
        }


        /// <summary>
        /// Writes a declaration and a configuration root holding empty configSections and
        /// appSettings elements; Save replaces any file already at that path.
        /// </summary>
        public static void CreateEmtpySettingFile(string configFile)
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(xmldecl);

            XmlElement configuration = doc.CreateElement("configuration");
            doc.AppendChild(configuration);

            XmlElement configSections = doc.CreateElement("configSections");
            configuration.AppendChild(configSections);

            XmlElement appSettings = doc.CreateElement("appSettings");
            configuration.AppendChild(appSettings);

            doc.Save(configFile);

        }

        public void CreateEmtpySettingFile()
        {
            CreateEmtpySettingFile(_configFile);

        }

        /// <summary>
        /// forceCreate set replaces an existing file and so drops all stored settings; otherwise
        /// the file is created only when it is missing.
        /// </summary>
        public void CreateEmtpySettingFile(bool forceCreate)
        {

            if (forceCreate)
            {
                CreateEmtpySettingFile(_configFile);
            }
            else
            {
                if (!this.Exists())
                {
                    CreateEmtpySettingFile(_configFile);
                }

            }
        }

        public Boolean Exists()
        {
            return File.Exists(_configFile);
        }

        public String[] ReadSetting(String key, String defaultValue, String delimiter)
        {
            String sSetting = this.ReadSetting(key, defaultValue);

            String[] sReturn = null;
            if (sSetting != null)
            {
                // Empty pieces are dropped: "a;;b;" with ";" gives {"a", "b"}. A null setting
                // returns null, while "" returns an empty array.
                sReturn = sSetting.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
            }

            return sReturn;
        }

        public String GetValueString(CustomProperties property)
        {
            return this.ReadSetting(property.Key);
        }

        public String GetValueString(CustomProperties property, String DefaultValue)
        {
            return this.ReadSetting(property.Key, DefaultValue);

        }

        /// <summary>
        /// No default is passed to ReadSetting, so a missing key reaches toInt32 as null with
        /// fallback 0; property.DefaultValue is not consulted.
        /// </summary>
        public int GetValueInt(CustomProperties property)
        {
            return ConversionFunctions.toInt32(GetValueString(property), 0);
        }

        public int GetValueInt(CustomProperties property, int DefaultValue)
        {
            return ConversionFunctions.toInt32(GetValueString(property), DefaultValue);
        }

        public Boolean GetValueBoolean(CustomProperties property)
        {
            return ConversionFunctions.toBoolean(GetValueString(property), 0, false);
        }


        public void SetValueString(CustomProperties property, String value)
        {
            this.WriteSetting(property.Key, value);
        }

        public void SetValueString(CustomProperties property, decimal value)
        {
            // decimal.ToString uses the current culture, so 1.5 may be written as "1,5".
            this.WriteSetting(property.Key, value.ToString());
        }

        public void SetValueBoolean(CustomProperties property, Boolean value)
        {
            if (value)
            {
                this.WriteSetting(property.Key, "1");
            }
            else
            {
                this.WriteSetting(property.Key, "0");
            }
        }

    }
}
