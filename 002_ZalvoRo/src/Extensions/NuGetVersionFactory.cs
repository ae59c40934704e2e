/*
 * Produces NuGet download candidates for a package in the given directory. The first uses the base
 * version and the second appends the current runtime identifier to it. Both are created lazily as
 * the caller enumerates.
 */
namespace ZalvoRo.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    internal class NuGetVersionFactory : IDeploymentOption
    {
        private readonly string _baseVersion;
        private readonly string _packageName;

        public NuGetVersionFactory(string baseVersion_in, string packageName_in)
        {
            _baseVersion = baseVersion_in;
            _packageName = packageName_in;
        }

        /// <summary>
        /// Because this is an iterator, the directory check and the logging run on first
        /// enumeration, not at the call; Deploy forces that with ToList.
        /// </summary>
        public IEnumerable<IDeploymentBases> GetDeploymentCandidates(string directory_in, Assembly assembly_in)
        {
            if (string.IsNullOrWhiteSpace(directory_in))
            {
                throw new ArgumentException("Invalid deployment directory while creating NuGet deployment candidates", nameof(directory_in));
            }

            var runtimeIdentifier = DeploymentServices.GetRuntimeIdentifier();

            ObmerenSoftware.Logger.Log("Adding NuGet deployment candidate " + _baseVersion, ConsoleColor.DarkYellow);
            yield return new ObmerenSoftware.Deployment.NuGetDeployment(directory_in, _baseVersion, _packageName);

            ObmerenSoftware.Logger.Log("Adding NuGet deployment candidate " + _baseVersion + "-" + runtimeIdentifier, ConsoleColor.DarkYellow);
            // Example: base "1.2.0" with runtime identifier "linux-x64" gives version
            // "1.2.0-linux-x64".
            yield return new ObmerenSoftware.Deployment.NuGetDeployment(directory_in, _baseVersion + "-" + runtimeIdentifier, _packageName);
        }
    }
}
