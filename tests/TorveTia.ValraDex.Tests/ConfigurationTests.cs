/*
 * Facts for the appSettings-file handler, its enum-keyed variant, and the product and assembly
 * info types. Each fact works in a fresh folder from Temp.NewFolder. A second handler is opened on
 * the same path to prove that values reached the disk, not just memory.
 */
using System;
using System.IO;
using System.Reflection;
using TorveTia.ValraDex.Configuration;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// Each member's SettingKeysAttr supplies the key, default and type that
        /// SettingsHandlerEnum uses in place of the member name.
        /// </summary>
        private enum Keys
        {
            [SettingKeysAttr("server.host", "localhost", typeof(String))]
            Host,
            [SettingKeysAttr("server.names", "", typeof(String))]
            Names
        }

        [Fact]
        public void SettingsFileWritesAndReadsTypedValues()
        {
            String file = Path.Combine(Temp.NewFolder(), "app.config");
            // Passing true lets the handler start on a file that does not exist yet. With false, a
            // missing file throws FileNotFoundException in the constructor.
            SettingsHandler settings = new SettingsHandler(file, true);
            CustomProperties port = new CustomProperties("port", "25");
            CustomProperties secure = new CustomProperties("secure", "0");

            settings.SetValueString(port, "2525");
            settings.SetValueBoolean(secure, true);

            SettingsHandler reread = new SettingsHandler(file);
            Assert.Equal(2525, reread.GetValueInt(port));
            Assert.True(reread.GetValueBoolean(secure));
            // Booleans are stored as "1", which is checked against the raw file text.
            Assert.Contains("<add key=\"secure\" value=\"1\" />", File.ReadAllText(file));
            // For a missing key the explicit fallback is returned. The CustomProperties default is
            // not used, so "ignored" still reads back as null.
            Assert.Equal("fallback", reread.GetValueString(new CustomProperties("missing", null), "fallback"));
            Assert.Null(reread.GetValueString(new CustomProperties("missing", "ignored")));
        }

        [Fact]
        public void SettingsRulesForBadValuesListsAndRemoval()
        {
            SettingsHandler settings = new SettingsHandler(Path.Combine(Temp.NewFolder(), "app.config"), true);
            CustomProperties number = new CustomProperties("number", "x");
            settings.WriteSetting("number", "not a number");
            settings.WriteSetting("flag", "maybe");
            settings.WriteSetting("list", "a;;b");

            // "not a number" fails to parse, so the passed 7 is returned. The property's own
            // default "x" is not numeric either, so GetDefaultValueAsInt gives 3.
            Assert.Equal(7, settings.GetValueInt(number, 7));
            Assert.Equal(3, number.GetDefaultValueAsInt(3));
            // A stored "maybe" reads as false rather than throwing.
            Assert.False(settings.GetValueBoolean(new CustomProperties("flag", null)));
            // Splitting "a;;b" on ";" drops the empty item between the two separators.
            Assert.Equal(new[] { "a", "b" }, settings.ReadSetting("list", null, ";"));

            // Passing false as the third argument leaves the existing value "a;;b" in place.
            settings.WriteSetting("list", "new", false);
            Assert.Equal("a;;b", settings.ReadSetting("list"));
            settings.RemoveSetting("list");
            Assert.False(settings.KeyExists("list"));
            // Removing a key that is already gone throws a plain Exception.
            Assert.Throws<Exception>(() => settings.RemoveSetting("list"));

            String file = Path.Combine(Temp.NewFolder(), "paths.config");
            File.WriteAllText(file, "<configuration><appSettings /><old><mail host=\"a\" /></old><new /></configuration>");
            SettingsHandler paths = new SettingsHandler(file);
            // The XPath selects the parent element, so writing under //new leaves the mail element
            // under //old unchanged.
            paths.WriteAttribute("//new", "mail", "host", "b");
            Assert.Equal("b", paths.ReadAttribute("//new", "mail", "host"));
            Assert.Equal("a", paths.ReadAttribute("//old", "mail", "host"));
        }

        [Fact]
        public void SettingsFileMustExistAndHoldAppSettings()
        {
            String folder = Temp.NewFolder();
            Assert.Throws<FileNotFoundException>(() => new SettingsHandler(Path.Combine(folder, "none.config"), false));
            // Without the create flag, a missing file only fails at the first read, with a plain
            // Exception.
            Assert.Throws<Exception>(() => new SettingsHandler(Path.Combine(folder, "none.config")).ReadSetting("a"));

            String noAppSettings = Path.Combine(folder, "other.config");
            File.WriteAllText(noAppSettings, "<configuration />");
            // In a file without appSettings, ReadSetting throws InvalidOperationException, but
            // KeyExists just returns false.
            Assert.Throws<InvalidOperationException>(() => new SettingsHandler(noAppSettings).ReadSetting("a"));
            Assert.False(new SettingsHandler(noAppSettings).KeyExists("a"));
        }

        [Fact]
        public void EnumSettingsUseTheKeysOfTheirAttributes()
        {
            String file = Path.Combine(Temp.NewFolder(), "enum.config");
            SettingsHandler.CreateEmtpySettingFile(file);
            SettingsHandlerEnum settings = new SettingsHandlerEnum(file);

            settings.WriteSetting(Keys.Host, "mail.example.org");
            settings.WriteSetting(Keys.Names, "a,b", true);
            Assert.Equal("mail.example.org", settings.ReadSetting("server.host"));
            Assert.Equal(new[] { "a", "b" }, settings.ReadSetting(Keys.Names, ","));
            Assert.True(settings.KeyExists(Keys.Host));

            // RemoveAllSettings clears every key declared in Keys, so later reads give false and
            // null.
            settings.RemoveAllSettings<Keys>();
            Assert.False(settings.KeyExists(Keys.Host));
            Assert.Null(settings.ReadSetting(Keys.Names));
        }

        [Fact]
        public void ProductInfoGivesVersionTextsAndBuildNumber()
        {
            // The release date is 12 days before today, which CalcBuildNumber turns into "12".
            ProductInfo product = new ProductInfo("Tool", DateTime.Today.AddDays(-12).ToString("yyyy-MM-dd"), new Version(2, 3, 4, 56));

            Assert.Equal("Tool", product.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.NAME_ONLY));
            Assert.Equal("Tool v2.3.4.56", product.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.NAME_VERSION));
            // VERSION_ONLY drops the fourth component. BUILD_ONLY shows only that component, 56.
            Assert.Equal("2.3.4", product.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.VERSION_ONLY));
            Assert.Equal("Build 56", product.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.BUILD_ONLY));
            Assert.Equal("Tool 2.3.4 Build 56", product.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.NAME_VERSION_BUILD));
            Assert.Equal("12", product.CalcBuildNumber());
            // A date string that cannot be parsed makes the constructor throw FormatException.
            Assert.Throws<FormatException>(() => new ProductInfo("Tool", "no date", new Version(1, 0)));
        }

        [Fact]
        public void AssemblyInfoReadsTheAssemblyAttributes()
        {
            Assembly assembly = typeof(ConfigurationTests).Assembly;
            AssemblyInfo info = new AssemblyInfo(assembly);
            ProductInfo product = new ProductInfo(info, "2026-01-01");

            Assert.Equal("TorveTia.ValraDex.Tests", info.ProductName);
            Assert.Equal(assembly.GetName().Version, product.Version);
            Assert.Equal("TorveTia.ValraDex.Tests v1.0.0.0", product.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.NAME_VERSION));
            // A null assembly surfaces as NullReferenceException, not ArgumentNullException.
            Assert.Throws<NullReferenceException>(() => new AssemblyInfo(null));
        }
    }
}
