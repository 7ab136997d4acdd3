namespace Magellan.Helpers
{
    using System;
    using System.IO;

    public static class PathRetriever
    {
        /// <summary>
        ///   The folder that holds the cached classifications
        /// </summary>
        public static string GetCacheFolderPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Magellan");
        }
    }
}
