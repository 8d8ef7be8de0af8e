using System;
using System.Reflection;
using System.Globalization;

namespace TELRETIA.Common
{
    /// <summary>
    /// TELRETIAVersioSupport enables simple operations with version variable
    /// </summary>
    internal static class TELRETIAVersionSupport
    {
        /// <summary>
        /// Get version of executing assembly in string
        /// </summary>
        /// <returns>Assembly version</returns>
        public static string GetExecutingAssemblyVersion() { return GetExecutingAssemblyVersion(false); }

        /// <summary>
        /// Get version of executing assembly in string
        /// </summary>
        /// <param name="Build">Include revision version</param>
        /// <returns>Assembly version</returns>
        public static string GetExecutingAssemblyVersion(bool Build)
        {
            return GetVersionString(Assembly.GetExecutingAssembly().GetName().Version, Build);
        }

        /// <summary>
        /// Convert System.Version to string in format "Major.Minor" or "Major.Minor.Build"
        /// </summary>
        /// <param name="Ver">Version</param>
        /// <returns>String format</returns>
        public static string GetVersionString(Version Ver) { return GetVersionString(Ver, false); }

        /// <summary>
        /// Convert System.Version to string in format "Major.Minor" or "Major.Minor.Build" or "Major.Minor.Build.Revision"
        /// </summary>
        /// <param name="Ver">Version</param>
        /// <returns>String format</returns>
        public static string GetVersionString(Version Ver, bool Build)
        {
            string VersionString;
            VersionString = Ver.Major.ToString() + "." + Ver.Minor.ToString();
            // A revision to add keeps the build in its place, even when the build is 0.
            if (Ver.Build != 0 || (Build && Ver.Revision != 0))
            {
                VersionString = VersionString + "." + Ver.Build;
            }
            if (Build)
            {
                if (Ver.Revision != 0)
                {
                    VersionString = VersionString + "." + Ver.Revision;
                }
            }
            return VersionString;
        }

        /// <summary>
        /// Convert System.Version to double format
        /// </summary>
        /// <param name="Ver">Version</param>
        /// <returns>Double format</returns>
        public static double GetVersionDouble(Version Ver)
        { return GetVersionDouble((Ver.Major.ToString() + "." + Ver.Minor.ToString())); }

        /// <summary>
        /// Convert string to double. [If version is primitive in double format ??.??]
        /// </summary>
        /// <param name="Ver">String version "??.??"</param>
        /// <returns>Double format</returns>
        public static double GetVersionDouble(string Ver)
        {
            // A fixed en-US format makes "." the decimal separator whatever the machine culture
            // is; text that is not a number throws.
            return Convert.ToDouble(Ver, new CultureInfo("en-US", false).NumberFormat);
        }
    }
}
