/*
 * Decides whether a newer build of an application is published. It fetches a text file named after
 * the application from the configured update address and compares the file's first line with the
 * running version. A failed request, an empty answer or an unreadable version each yield no
 * update, so callers act only on a clearly newer number.
 */
using System;
using System.IO;
using System.Net;
using Ac.Mui;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.AppVerCheckUtils
{
    /// <summary>
    /// Asks the update address, a setting that points at this machine unless configured, for the
    /// newest build of an application. The answer is a text whose first line is the version
    /// (major.minor.build) and whose second line, when present, is the download address.
    /// </summary>
    public static class VersionCheck
    {
        public const string UpdateAddressKey = "UpdateCheckAddress";

        public const string DefaultUpdateAddress = "http://localhost/updates/";

        /// <summary>
        /// Applies to every request made after it is set; a slow server makes the check give up
        /// after this many milliseconds and report no update.
        /// </summary>
        public static int TimeoutMilliseconds = 3000;

        public static string UpdateAddress => ConfigAppDomain.GetValue(UpdateAddressKey, DefaultUpdateAddress);

        /// <summary>
        /// versionMinor comes before versionMajor in the parameter list. updateUrl changes only
        /// when a newer build is found and the answer has a second line.
        /// </summary>
        public static bool IsUpdateRequiredForCurrentBuild(string appShortName, ref string updateUrl, string packageId, int versionMinor, int versionMajor, int versionBuild)
        {
            string answer = AskUpdateAddress(string.IsNullOrWhiteSpace(appShortName) ? packageId : appShortName);
            if (string.IsNullOrWhiteSpace(answer))
                return false;
            string[] lines = answer.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (!Version.TryParse(lines[0].Trim(), out Version newest))
                return false;
            // Negative parts are raised to zero because the Version constructor rejects them. A
            // two-part answer such as 2.4 has build -1, so it counts as older than 2.4.0 and does
            // not ask for an update.
            var current = new Version(Math.Max(versionMajor, 0), Math.Max(versionMinor, 0), Math.Max(versionBuild, 0));
            if (newest <= current)
                return false;
            if (lines.Length > 1)
                updateUrl = lines[1].Trim();
            return true;
        }

        public static string GetUpdateFunctionName(int componentsCount, string packageDisplayName)
        {
            if (componentsCount > 1 && !string.IsNullOrWhiteSpace(packageDisplayName))
                return string.Format(Localization.GetString("commandUpdatePackage", "Update {0}"), packageDisplayName);
            return Localization.GetString("commandUpdateAvailable", "Update available");
        }

        private static string AskUpdateAddress(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;
            try
            {
                string address = UpdateAddress;
                // Without the trailing slash the relative name would replace the last path
                // segment, so a base ending in /updates plus App.txt would resolve to /App.txt
                // instead of /updates/App.txt.
                if (!address.EndsWith("/"))
                    address += "/";
                var request = WebRequest.Create(new Uri(new Uri(address), Uri.EscapeDataString(name) + ".txt"));
                request.Timeout = TimeoutMilliseconds;
                using (WebResponse response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return reader.ReadToEnd();
            }
            catch
            {
                return null;
            }
        }
    }
}
