using System;

namespace TorveTia.ValraDex.Development
{
    public static class ReleaseFunctions
    {
        /// <summary>
        /// "major.minor.build", e.g. 1.2.3.4 gives "1.2.3".
        /// </summary>
        public static String GetVersion(Version version)
        {
            return version.ToString(3);
        }

        /// <summary>
        /// The revision number, with "Build " before it when withLabel is true.
        /// </summary>
        public static String GetVersionBuild(Version version, bool withLabel)
        {
            return (withLabel ? "Build " : "") + version.Revision;
        }

        /// <summary>
        /// Version and build together, e.g. 1.2.3.4 gives "1.2.3 Build 4".
        /// </summary>
        public static String GetVersionLong(Version version)
        {
            return GetVersion(version) + " " + GetVersionBuild(version, true);
        }

        /// <summary>
        /// The whole days from productBuildStart to today.
        /// </summary>
        public static String calcBuildNumber(DateTime productBuildStart)
        {
            return ((int)(DateTime.Today - productBuildStart.Date).TotalDays).ToString();
        }
    }
}
