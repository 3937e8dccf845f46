using System.IO;
using System.Web;

namespace FenviTec.Common.Web
{
    /// <summary>
    /// Maps site paths to physical paths without needing a current request.
    /// </summary>
    public static class HttpServerUtilityHelper
    {
        /// <summary>
        /// Returns the physical path of a site path under the application's physical root.
        /// </summary>
        /// <param name="appPath">
        /// The physical path of the served root (the App_Path setting); when empty the
        /// application's own root (<see cref="HttpRuntime.AppDomainAppPath"/>) is used.
        /// </param>
        /// <param name="relativePath">
        /// The path under the root, with / or \ separators, optionally starting with ~/ or /,
        /// e.g. "~/Common/Style" or "Common\Sound".
        /// </param>
        /// <returns>
        /// The physical path, starting with <paramref name="appPath"/> as given; or null when
        /// <paramref name="appPath"/> is empty and the application root is unknown (no ASP.NET host).
        /// </returns>
        public static string MapPath(string appPath, string relativePath)
        {
            var root = string.IsNullOrEmpty(appPath) ? HttpRuntime.AppDomainAppPath : appPath;
            if (string.IsNullOrEmpty(root))
            {
                return null;
            }

            var relative = relativePath ?? string.Empty;
            if (relative.StartsWith("~"))
            {
                relative = relative.Substring(1);
            }
            relative = relative.Replace('/', Path.DirectorySeparatorChar)
                               .Replace('\\', Path.DirectorySeparatorChar)
                               .TrimStart(Path.DirectorySeparatorChar);

            return relative.Length == 0 ? root : Path.Combine(root, relative);
        }
    }
}
