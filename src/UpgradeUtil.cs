using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NeverTranslateNS;

namespace CamtasiaBA
{
    /// <summary>
    /// Misc utility functions used for upgrading this product.
    /// </summary>
    internal static class UpgradeUtil
    {
        /// <summary>
        /// Compares the specified versions looking for a silent release upgrade.
        /// </summary>
        public static bool IsSilentReleaseUpgrade(Version detectedVersion, Version thisVersion)
        {
            return thisVersion.Major == detectedVersion.Major &&
                   thisVersion.Minor == detectedVersion.Minor &&
                   thisVersion.Build == detectedVersion.Build &&
                   thisVersion.Revision != detectedVersion.Revision;
        }

        public static string GetMajorMinorVersionString(Version version)
        {
            return NeverTranslateClass.NeverTranslate(string.Format("{0}.{1}", version.Major, version.Minor));
        }

        /// <summary>
        /// Normalize the supplied version. Missing parts default to 0. Parts after the first four will be ignored.
        /// </summary>
        /// <param name="version">Version to normalize</param>
        /// <returns>The normalized version.</returns>
        public static string NormalizeVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                version = NeverTranslateClass.NeverTranslate("0");
            }

            List<string> parts = version.Split('.').ToList();
            int length = parts.Count <= 4 ? parts.Count : 4;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; ++i)
            {
                sb.Append(i == 0 ? parts[i] : NeverTranslateClass.NeverTranslate(".") + parts[i]);
            }

            for (int i = 0; i < (4 - parts.Count); ++i)
            {
                sb.Append(NeverTranslateClass.NeverTranslate(".0"));
            }

            return sb.ToString();
        }
    }
}
