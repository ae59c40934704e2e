// Stand-in for the NuGet deployment of the maker's shared library ObmerenSoftware.Deployment, which
// no registry serves. Written from the product's calls (NuGetVersionFactory.cs,
// SmartDeploymentBase.cs), not from any published code; only the members called. It opens no
// connection: it unpacks the package from the local NuGet package folder, and a package not found
// there is reported missing.
using System;
using System.IO;
using ZalvoRo.Extensions;

namespace ObmerenSoftware.Deployment
{
    /// <summary>
    /// A version of a NuGet package unpacked into "directory/package.version".
    /// </summary>
    internal class NuGetDeployment : IDeploymentBases
    {
        private readonly string _version;
        private readonly string _package;

        public NuGetDeployment(string directory, string version, string package)
        {
            _version = version;
            _package = package;
            Path = System.IO.Path.Combine(directory, package + "." + version);
        }

        public string Path { get; }

        public string Name => _package;

        public void Cleanup()
        {
            if (Directory.Exists(Path))
                Directory.Delete(Path, true);
        }

        public void Deploy()
        {
            string packages = Environment.GetEnvironmentVariable("NUGET_PACKAGES");
            if (string.IsNullOrEmpty(packages))
                packages = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages");
            string id = _package.ToLowerInvariant();
            string version = _version.ToLowerInvariant();
            string nupkg = System.IO.Path.Combine(packages, id, version, id + "." + version + ".nupkg");
            if (!File.Exists(nupkg))
                throw new MissingDeploymentException("NuGet package '" + _package + "' " + _version + " not found at '" + nupkg + "'");
            ObmerenNuGetDeployment.ExtractZipToDirectory(nupkg, Path);
        }

        public override string ToString() => Path;
    }
}
