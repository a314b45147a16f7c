using System;
using System.IO;

namespace VelleNor
{
    /// <summary>
    /// Where the configuration tool keeps its settings file, and the key for the passwords in it.
    /// </summary>
    public static class ConfToolGlobals
    {
        /// <summary>
        /// The folder of the settings file; a caller may point it at another folder.
        /// </summary>
        public static string ConfigurationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "VelleNor", "Analytics");

        /// <summary>
        /// The name of the settings file; its root element is AnalyticsSettings.
        /// </summary>
        public const string ConfigurationFile = "AnalyticsSettings.xml";

        /// <summary>
        /// The key handed to Crypto.Encrypt for the passwords written into the settings file.
        /// </summary>
        public const string EncryptionKey = "VelleNor.Analytics.Configuration";
    }
}
