using System;
using System.IO;

namespace ValuePRO_Office_Plugin_Library.Common
{
    /// <summary>
    /// Where the add-in keeps its files and where it synchronises to.
    /// </summary>
    public static class Settings
    {
        /// <summary>The add-in's folder, ending in a directory separator.</summary>
        public static string RootDirectory { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValuePRO") + Path.DirectorySeparatorChar;

        /// <summary>The service that synchronising uploads to.</summary>
        public static string ServiceUrl { get; set; } = "http://localhost:8085/";
    }
}
