using System;
using System.Linq;

using ZalvoRo.Extensions;

namespace ObmerenSoftware.Deployment
{
    /// <summary>
    /// Allows retrieval of current Obmeren library SemVer SSM versions.
    /// </summary>
    internal abstract class BaseVersionFactory : ygfxml
    {
        /// <summary>
        /// Gets the currently running version in exact format.
        /// </summary>
        /// <returns>Version string</returns>
        public abstract string GetExactVersion();

        /// <summary>
        /// Gets ONLY '3.2' as version number.
        /// </summary>
        public abstract string GetShortVersion();

        /// <summary>
        /// Converts GetShortVersion for external processing.
        /// </summary>
        public Version GetVersion()
        {
            var version = this.GetShortVersion();

            // Anything after the first '-' is dropped: "3.2.1-beta" gives "3.2.1".
            var versionOnly = version.Split('-').FirstOrDefault();

            if (string.IsNullOrWhiteSpace(versionOnly))
            {
                throw new ygfxms("Version not available - deployment specific problem.");
            }

            var parts = versionOnly.Split('.');

            // int.Parse throws FormatException on a non-numeric part. A fourth part is ignored.
            if(parts.Length < 3)
            {
                throw new ygfxms("At least Major/Minor/Build are required in the version component.");
            }

            var major = int.Parse(parts[0]);
            var minor = int.Parse(parts[1]);
            var revision = 0;
            var build = int.Parse(parts[2]);

            // Version's constructor order is major, minor, build, revision, so "3.2.1" becomes
            // 3.2.1.0.
            return new Version(major, minor, build, revision);
        }
    }
}
