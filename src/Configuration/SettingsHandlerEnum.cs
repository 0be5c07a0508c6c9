using System;
using TorveTia.ValraDex.Types;


namespace TorveTia.ValraDex.Configuration
{
    /// <summary>
    /// <remarks>
    /// Works with a configuration file. 
    /// Should beused to work with private configuration files.
    /// 
    /// See also createEmptySettingsFile
    /// </remarks>
    /// </summary>
    public class SettingsHandlerEnum : SettingsHandler
    {

        /// <summary>
        /// Only stores the path; the file is neither checked nor created here.
        /// </summary>
        public SettingsHandlerEnum (String configFile) : base(configFile) { }

        

        /// <summary>
        /// Checks, if a key exists.
        /// </summary>
        /// <param name="EnumKey"></param>
        /// <returns></returns>
        public Boolean KeyExists(Enum EnumKey)
        {
            string sCheck = null;

            try
            {
                // The cast throws when the field carries another EnumAttr type; that case, and a
                // missing file, both count as "not existing".
                String key = ((SettingKeysAttr) EnumKey.GetAttr()).Key;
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
        /// <param name="EnumKey"></param>
        /// <returns></returns>
        public String ReadSetting(Enum EnumKey)
        {
            // Resolves to the base ReadSetting(String), so a missing key returns null.
            String key = ((SettingKeysAttr) EnumKey.GetAttr()).Key;
            String sReturn = ReadSetting(key);

            return sReturn;
        }

        /// <summary>
        /// Returns an array of settings, using a delimiter
        /// </summary>
        /// <param name="EnumKey"></param>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        public string[] ReadSetting(Enum EnumKey, string delimiter)
        {
            String key = ((SettingKeysAttr) EnumKey.GetAttr()).Key;
            string[] sReturn = ReadSetting(key, null, delimiter);

            return sReturn;
        }

        public void WriteSetting(Enum EnumKey, String value)
        {
            String key = ((SettingKeysAttr) EnumKey.GetAttr()).Key;
            this.WriteSetting(key, value);
        }

        /// <summary>
        /// Writes a setting into a configuration file.
        /// 
        /// </summary>
        /// <param name="EnumKey"></param>
        /// <param name="value"></param>
        /// <param name="forceWrite"></param>
        public void WriteSetting(Enum EnumKey, String value, Boolean forceWrite)
        {
            String key = ((SettingKeysAttr) EnumKey.GetAttr()).Key;
            this.WriteSetting(key, value, forceWrite);
        }

        /// <summary>
        /// Removes a key from a xml configuration file
        /// </summary>
        /// <param name="EnumKey"></param>
        public void RemoveSetting(Enum EnumKey)
        {
            try
            {
                String key = ((SettingKeysAttr) EnumKey.GetAttr()).Key;
                this.RemoveSetting(key);
            }
            catch (Exception e) when (e.InnerException is NullReferenceException)
            {
                // do not stop, if the key does not exist; other errors reach the caller
            }

        }

        public void RemoveAllSettings <T>()
        {
            // T must be an enum type, or Enum.GetValues throws. Each member is removed in turn,
            // and missing ones are skipped.
            foreach (Enum entry in Enum.GetValues(typeof(T)))
            {
                this.RemoveSetting(entry);
            }

        }
    }
}
