// Stand-in for the maker's deployment internals that the product's deployment code calls
// (SmartDeploymentBase.cs, BaseVersionFactory.cs, NuGetPackageDeployment.cs, NuGetVersionFactory.cs,
// NugetVersionConfigParser.cs, EmbeddedLibraryLoader.cs), some compiled in under obfuscated names
// (ygfxml, ygfxmi, ygfxms, ygfxmv, ygfxmw, ygfxmh). Written from those callers, not from any
// published code; only the members called. Nothing here opens a connection.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// A place a native library can be deployed to and loaded from. An empty Path means the
    /// system's library locations.
    /// </summary>
    internal interface IDeploymentBases
    {
        string Path { get; }

        string Name { get; }

        void Cleanup();

        void Deploy();
    }

    /// <summary>
    /// A source of deployment candidates.
    /// </summary>
    internal interface IDeploymentOption
    {
        IEnumerable<IDeploymentBases> GetDeploymentCandidates(string directory, Assembly assembly);
    }

    /// <summary>
    /// The instructions of a deployment configuration file.
    /// </summary>
    internal interface IDeploymentConfiguration
    {
        string Name { get; }

        string Version { get; }

        bool Supported { get; }

        string[] VerificationCommands { get; }

        string[] InstallCommands { get; }

        string[] RuntimeCommands { get; }
    }

    /// <summary>
    /// A deployment configuration file ("*.deployment.json") as read.
    /// </summary>
    internal class DeploymentConfiguration : IDeploymentConfiguration
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// The setting defaults to true, so a file without "supported" counts as supported.
        /// </summary>
        [JsonProperty("supported")]
        public bool Supported { get; set; } = true;

        /// <summary>
        /// Lists missing from the file stay empty. An explicit null in the file sets null, which
        /// Execute treats as empty.
        /// </summary>
        [JsonProperty("verify")]
        public string[] VerificationCommands { get; set; } = new string[] { };

        [JsonProperty("install")]
        public string[] InstallCommands { get; set; } = new string[] { };

        [JsonProperty("runtime")]
        public string[] RuntimeCommands { get; set; } = new string[] { };
    }

    /// <summary>
    /// Reads files for the deployment code.
    /// </summary>
    internal class DeploymentFileSystem
    {
        public string ReadAllText(string path) => File.ReadAllText(path);
    }

    internal class DeploymentConfigFileReader
    {
        public IDeploymentConfiguration Read(string path, DeploymentFileSystem fileSystem)
        {
            // Throws for a file that cannot be read and for invalid JSON. Unknown properties are
            // ignored.
            return JsonConvert.DeserializeObject<DeploymentConfiguration>(fileSystem.ReadAllText(path));
        }
    }

    internal static class DeploymentServices
    {
        /// <summary>
        /// The runtime identifier of this process, e.g. "linux-x64".
        /// </summary>
        public static string GetRuntimeIdentifier() => RuntimeInformation.RuntimeIdentifier;

        /// <summary>
        /// A new reader is made on each call; it holds no state.
        /// </summary>
        public static DeploymentFileSystem GetFileSystemProvider() => new DeploymentFileSystem();
    }

    internal static class DeploymentSuggestions
    {
        /// <summary>
        /// The message followed by the suggestion for the current operating system: Linux and macOS
        /// share one, Windows has its own, and any other system takes the last.
        /// </summary>
        public static string GetSuggestion(string message, string suggestionLinuxOSX, string suggestionWindows, string suggestionOther)
        {
            string suggestion;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                suggestion = suggestionWindows;
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) || RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                suggestion = suggestionLinuxOSX;
            else
                suggestion = suggestionOther;
            // No separator is added, so the message must end with its own space or line break.
            return message + suggestion;
        }
    }

    /// <summary>
    /// Runs shell commands for deployments.
    /// </summary>
    internal static class DeploymentEngine
    {
        /// <summary>
        /// Runs the command through the system shell and returns its exit code; output holds what
        /// it printed. Unless hideOutput is set, the output is logged.
        /// </summary>
        public static int ExecuteCommand(string command, out string output, bool hideOutput = false, string workDir = null)
        {
            bool windows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
            // A null workDir runs the command in the current directory of the process.
            var startInfo = new ProcessStartInfo(windows ? "cmd.exe" : "/bin/sh")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = workDir ?? Environment.CurrentDirectory
            };
            // The whole command is one argument after /c or -c, so the shell splits it, following
            // that shell's quoting rules.
            startInfo.ArgumentList.Add(windows ? "/c" : "-c");
            startInfo.ArgumentList.Add(command);
            using (var process = Process.Start(startInfo))
            {
                // Standard error is read in the background while standard output is read to the
                // end. Reading them one after the other could block once the unread pipe fills.
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Error text comes after all the output, not interleaved in time order.
                output += error.Result;
                // The output is logged whatever the exit code.
                if (!hideOutput)
                    ObmerenSoftware.Logger.Log("'" + command + "' exited with " + process.ExitCode + Environment.NewLine + output, ConsoleColor.DarkYellow);
                return process.ExitCode;
            }
        }

        public static void ExecuteVerificationCommands(IDeploymentConfiguration configuration, string path) => Execute(configuration.VerificationCommands, path);

        public static void ExecuteInstallCommands(IDeploymentConfiguration configuration, string path) => Execute(configuration.InstallCommands, path);

        public static void ExecuteRuntimeCommands(IDeploymentConfiguration configuration, string path) => Execute(configuration.RuntimeCommands, path);

        /// <summary>
        /// Runs each command in the deployment's folder and stops at the first that fails.
        /// </summary>
        private static void Execute(string[] commands, string path)
        {
            // Commands run in order. The first failure stops the rest, and the commands before it
            // are not undone.
            foreach (string command in commands ?? new string[] { })
            {
                // Any non-zero exit code counts as failure, and the message carries the combined
                // output.
                if (ExecuteCommand(command, out string output, workDir: path) != 0)
                    throw new DeploymentCommandException("Deployment command '" + command + "' failed: " + output);
            }
        }
    }

    /// <summary>
    /// The library unpacked from a zip embedded in the assembly (a resource whose name ends with
    /// the library name plus ".zip") into a folder of that name.
    /// </summary>
    internal class EmbeddedDeployment : IDeploymentBases
    {
        private readonly string _name;
        private readonly Assembly _assembly;

        public EmbeddedDeployment(string directory, string name, Assembly assembly)
        {
            _name = name;
            _assembly = assembly;
            // Example: directory "/opt/app" and name "libfoo" give "/opt/app/libfoo".
            Path = System.IO.Path.Combine(directory, name);
        }

        public string Path { get; }

        public string Name => _name;

        public void Cleanup()
        {
            // The recursive delete removes everything under Path, not only what Deploy wrote.
            if (Directory.Exists(Path))
                Directory.Delete(Path, true);
        }

        public void Deploy()
        {
            // The first matching resource in manifest order wins, ignoring case. The name "libfoo"
            // also matches "otherlibfoo.zip".
            string resource = _assembly?.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith(_name + ".zip", StringComparison.OrdinalIgnoreCase));
            // A null assembly ends here too, since resource stays null.
            if (resource == null)
                throw new MissingEmbeddedDeploymentException("No embedded deployment of '" + _name + "' in " + _assembly?.FullName);
            try
            {
                // Any failure while unpacking, stream errors included, is wrapped with the
                // resource and the target folder in the message.
                ObmerenNuGetDeployment.ExtractZipToDirectory(_assembly.GetManifestResourceStream(resource), Path);
            }
            catch (Exception e)
            {
                throw new EmbeddedDeploymentUnpackingException("Failed to unpack embedded deployment '" + resource + "' to '" + Path + "'", e);
            }
        }

        public override string ToString() => Path;
    }

    internal class EmbeddedVersionFactory : IDeploymentOption
    {
        private readonly string _name;

        public EmbeddedVersionFactory(string name)
        {
            _name = name;
        }

        public IEnumerable<IDeploymentBases> GetDeploymentCandidates(string directory, Assembly assembly)
        {
            // There is always exactly one candidate.
            yield return new EmbeddedDeployment(directory, _name, assembly);
        }
    }

    /// <summary>
    /// The library as installed on the system: one candidate with an empty path.
    /// </summary>
    internal class SystemVersionFactory : IDeploymentOption
    {
        /// <summary>
        /// Both arguments are ignored.
        /// </summary>
        public SystemVersionFactory(string name, string assemblyName)
        {
        }

        public IEnumerable<IDeploymentBases> GetDeploymentCandidates(string directory, Assembly assembly)
        {
            // The empty path stands for the system's library locations.
            yield return new DirectoryDeployment(string.Empty);
        }
    }

    /// <summary>
    /// The versions a deployment is made of.
    /// </summary>
    internal abstract class ygfxml
    {
        public abstract string GetBaseVersion();

        public abstract string GetPackageName();

        public abstract string GetCandidateVersion();
    }

    /// <summary>
    /// A requested library version: its name and number.
    /// </summary>
    internal class ygfxmi
    {
        public string siijmu { get; set; }

        public Version siijmw { get; set; }
    }

    /// <summary>
    /// A version or its configuration is not available.
    /// </summary>
    internal class ygfxms : Exception
    {
        public ygfxms(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An embedded file could not be written out.
    /// </summary>
    internal class ygfxmv : Exception
    {
        public ygfxmv(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// An embedded file was not found.
    /// </summary>
    internal class ygfxmw : Exception
    {
        public ygfxmw(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// File helpers.
    /// </summary>
    internal static class ygfxmh
    {
        /// <summary>
        /// Writes the rest of the stream to the file, replacing it.
        /// </summary>
        public static void scvppu(Stream source, string destinationPath)
        {
            // File.Create truncates an existing file. The source is read from its current position
            // and is not disposed; the caller keeps it.
            using (var destination = File.Create(destinationPath))
            {
                source.CopyTo(destination);
            }
        }
    }

    /// <summary>
    /// All deployment failures below derive from this type, so one catch of DeploymentException
    /// covers them.
    /// </summary>
    internal class DeploymentException : Exception
    {
        public DeploymentException(string message) : base(message)
        {
        }

        public DeploymentException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    internal class MissingDeploymentException : DeploymentException
    {
        public MissingDeploymentException(string message) : base(message)
        {
        }
    }

    internal class MissingDeploymentConfigurationException : DeploymentException
    {
        /// <summary>
        /// Example: "x.deployment.json" and "/opt" give "Missing deployment configuration file
        /// 'x.deployment.json' at '/opt'".
        /// </summary>
        public MissingDeploymentConfigurationException(string fileName, string path)
            : base("Missing deployment configuration file '" + fileName + "' at '" + path + "'")
        {
        }
    }

    internal class UnsupportedDeploymentException : DeploymentException
    {
        public UnsupportedDeploymentException(string name)
            : base("Deployment '" + name + "' is not supported on this system")
        {
        }
    }

    internal class DeploymentLoadingException : DeploymentException
    {
        public DeploymentLoadingException(string message) : base(message)
        {
        }
    }

    internal class EmbeddedDeploymentUnpackingException : DeploymentException
    {
        public EmbeddedDeploymentUnpackingException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    internal class DistributionVersionDeploymentException : DeploymentException
    {
        public DistributionVersionDeploymentException(string message) : base(message)
        {
        }
    }

    internal class MissingEmbeddedDeploymentException : DeploymentException
    {
        public MissingEmbeddedDeploymentException(string message) : base(message)
        {
        }
    }

    internal class DeploymentCommandException : DeploymentException
    {
        public DeploymentCommandException(string message) : base(message)
        {
        }
    }
}
