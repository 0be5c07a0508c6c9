/*
 * Holds a product name, a build start date and a version, and formats them for display. Name and
 * version come either from given values or from an AssemblyInfo, which the parameterless form
 * builds from the entry assembly. The build start is always given as text and parsed at
 * construction. GetProductVersion and CalcBuildNumber hand the stored version and date to
 * ReleaseFunctions.
 */
using System;
using TorveTia.ValraDex.Development;


namespace TorveTia.ValraDex.Configuration
{
    public class ProductInfo
    {
        public enum PRODUCT_INFO_MODE
        {
            NAME_ONLY = 0,
            NAME_VERSION = 1,
            NAME_VERSION_BUILD = 2,
            VERSION_ONLY = 3,
            BUILD_ONLY = 4
        }

        public String ProductName { get; set; }
        public DateTime ProductBuildStart { get; set; }
        public Version Version { get; set; }

        public ProductInfo(String productName, String productBuildStart)
        {
            AssemblyInfo ai = new AssemblyInfo();
            this.ProductName = productName;
            // DateTime.Parse uses the current culture and throws FormatException on unreadable
            // text, so a bad build start fails the constructor.
            this.ProductBuildStart = DateTime.Parse(productBuildStart);
            this.Version = ai.Version;
        }

        public ProductInfo(String productBuildStart)
        {
            AssemblyInfo ai = new AssemblyInfo();
            this.ProductName = ai.ProductName;
            this.ProductBuildStart = DateTime.Parse(productBuildStart);
            this.Version = ai.Version;
        }

        public ProductInfo(AssemblyInfo ai, String productBuildStart)
        {

            this.ProductName = ai.ProductName;
            this.ProductBuildStart = DateTime.Parse(productBuildStart);
            this.Version = ai.Version;
        }

        public ProductInfo(String productName, String productBuildStart, Version version)
        {
            this.ProductName = productName;
            this.ProductBuildStart = DateTime.Parse(productBuildStart);
            this.Version = version;
        }



        public string GetProductVersion(PRODUCT_INFO_MODE mode)
        {
            string sReturn = "";

            switch (mode)
            {
                case PRODUCT_INFO_MODE.NAME_VERSION: sReturn = this.ProductName + " v" + this.Version.ToString(); break;
                case PRODUCT_INFO_MODE.NAME_ONLY: sReturn = this.ProductName; break;
                case PRODUCT_INFO_MODE.VERSION_ONLY: sReturn = ReleaseFunctions.GetVersion(this.Version); break;
                case PRODUCT_INFO_MODE.BUILD_ONLY: sReturn = ReleaseFunctions.GetVersionBuild(this.Version, true); break;
                // NAME_VERSION_BUILD has no case of its own and, like any value outside the enum,
                // takes this branch.
                default: sReturn = this.ProductName + " " + ReleaseFunctions.GetVersionLong(this.Version); break;
            }

            return sReturn;
        }

        public String CalcBuildNumber()
        {
            return ReleaseFunctions.calcBuildNumber(this.ProductBuildStart);

        }

    }
}
