/*
 * Resolves a native component by trying deployment candidates in order and keeping the first whose
 * assemblies can be found and loaded. Deploy collects embedded candidates, then system ones, then
 * optionally NuGet download ones. For each it checks the files, deploys on demand, runs the
 * configuration's commands and calls the subclass's LoadAssemblies. The winner is stored and
 * exposed through Path, IsDeployed and ActualPath, while failures are gathered into one chosen
 * exception. Deploy and Cleanup share a static lock, so calls across all instances and subclasses
 * are serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObmerenSoftware.Deployment
{
    using ZalvoRo.Extensions;

    internal abstract class SmartDeploymentBase : IDeploymentBases, IObmerenDeploy
    {
        /// <summary>
        /// Set only on success in Deploy; null means not yet deployed, and Path and IsDeployed both
        /// derive from it.
        /// </summary>
        private ZalvoRo.Extensions.IDeploymentBases _resultDeployment;
        /// <summary>
        /// Interned type name used as the lock object, shared process-wide by every instance of
        /// this class and its subclasses.
        /// </summary>
        private static readonly string _padlock = string.Intern(typeof(SmartDeploymentBase).FullName);
        protected readonly string directory;
        /// <summary>
        /// Set only when the winning candidate has no path and the library directory is found
        /// through whereis.
        /// </summary>
        private string _actualPath;

        protected SmartDeploymentBase(string directory_in)
        {
            if (string.IsNullOrWhiteSpace(directory_in))
            {
                throw new ArgumentException("Invalid deployment path '" + directory_in + "'", nameof(directory_in));
            }

            directory = directory_in;
        }

        /// <summary>
        /// File-name prefix that CheckAssemblies searches for in a candidate directory, and the
        /// name passed to whereis.
        /// </summary>
        public abstract string AssemblyName { get; }

        public abstract string Name { get; }

        public abstract BaseVersionFactory VersionFactory { get; }

        public virtual string DeploymentConfigFileName
        {
            get
            {
                // Used as a search pattern: with Name "Foo" it matches a file such as
                // "Foo.linux-x64.deployment.json".
                var fileName = Name + "*.deployment.json";

                return fileName;
            }
        }

        /// <summary>
        /// All candidates from the last Deploy, in trial order; cleared at the start of each
        /// attempt.
        /// </summary>
        public List<IDeploymentBases> Deployments { get; private set; } = new List<IDeploymentBases>();

        /// <summary>
        /// Defaults to the assembly that contains this class; passed to each version factory in
        /// Deploy.
        /// </summary>
        public virtual System.Reflection.Assembly Assembly { get; set; } = typeof(SmartDeploymentBase).Assembly;

        public string ActualPath
        {
            get
            {
                // Falls back to Path unless SetFullPathToSystemLibraryDir stored a directory.
                return _actualPath == null ? Path : _actualPath;
            }
        }

        public bool IsDeployed
        {
            get
            {
                return _resultDeployment != null;
            }
        }

        public string Path
        {
            get
            {
                return _resultDeployment?.Path;
            }
        }

        public abstract string GetPlatformSpecificErrorMessage(Exception e);

        public abstract void LoadAssemblies(string path);

        public virtual void CheckAssemblies(string path)
        {
            // An empty path passes without error; Deploy later resolves such a candidate's
            // directory through SetFullPathToSystemLibraryDir.
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(AssemblyName))
            {
                throw new MissingDeploymentException("Invalid assembly name (empty/null) while checking assemblies during deployment");
            }

            bool directoryExists = System.IO.Directory.Exists(path);
            if (directoryExists == false)
            {
                throw new MissingDeploymentException("The specified deployment directory '" + path + "' does not exist");
            }

            // Only the top directory is searched. The first file whose name starts with
            // AssemblyName counts as found, e.g. "libfoo.so" for "libfoo".
            var assembly = System.IO.Directory.EnumerateFiles(path, AssemblyName + "*.*", System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();

            if (string.IsNullOrWhiteSpace(assembly))
            {
                throw new MissingDeploymentException("Failed to locate '" + AssemblyName + "' at '" + path + "'");
            }

            Logger.Log("Successfully located '" + AssemblyName + "' at '" + path + "'", color: ConsoleColor.DarkYellow);
        }

        /// <summary>
        /// Cleans up every candidate from the last Deploy, not only the winning one.
        /// </summary>
        public void Cleanup()
        {
            lock (_padlock)
            {
                foreach (var d in Deployments)
                {
                    d.Cleanup();
                }
            }
        }

        public virtual void Deploy()
        {
            // Without download, only embedded and system candidates are tried.
            Deploy(false);
        }

        public virtual void Deploy(bool download)
        {
            lock (_padlock)
            {
                Logger.Log($"Creating deployment candidates using root path '{directory}' (download: {download})", color: ConsoleColor.DarkYellow);

                // Once a candidate has won, later calls return right after logging.
                if (_resultDeployment != null)
                {
                    return;
                }

                Deployments.Clear();

                var x = (IEnumerable<IDeploymentBases>)null;
                var deploys = null as List<IDeploymentBases>;

                // The order of the factories sets priority: embedded, then system, then NuGet
                // download.
                var embeddedOpt = new EmbeddedVersionFactory(Name);

                x = embeddedOpt.GetDeploymentCandidates(directory, Assembly);
                deploys = x.ToList();

                if (deploys != null && deploys.Count > 0)
                {
                    Deployments.AddRange(deploys);
                }

                var systemOpt = new SystemVersionFactory(Name, AssemblyName);

                x = systemOpt.GetDeploymentCandidates(directory, Assembly);
                deploys = x.ToList();

                if (deploys != null && deploys.Count > 0)
                {
                    Deployments.AddRange(deploys);
                }

                if (download)
                {
                    // VersionFactory is required only when downloading, where it supplies the base
                    // version and package name.
                    if (this.VersionFactory == null)
                    {
                        throw new DeploymentException("Invalid deployment version factory");
                    }
                    var downloadOpt = new NuGetVersionFactory(VersionFactory.GetBaseVersion(), VersionFactory.GetPackageName());

                    x = downloadOpt.GetDeploymentCandidates(directory, Assembly);
                    deploys = x.ToList();

                    if (deploys != null && deploys.Count > 0)
                    {
                        Deployments.AddRange(deploys);
                    }
                }

                var exceptions = new List<Exception>();
                foreach (var deployment in Deployments)
                {
                    try
                    {
                        // Marks that files were missing and the candidate was just deployed, so a
                        // later load failure is not retried.
                        var firstCheckFailed = false;
                        try
                        {
                            CheckAssemblies(deployment.Path);
                        }
                        catch
                        {
                            Logger.Log(string.Format("Attempting deployment for '{0}' {1} using '{2}'", Name, VersionFactory?.GetCandidateVersion(), deployment), color: ConsoleColor.DarkYellow);
                            // Deploy runs only when files are missing; if the second check also
                            // fails, the exception goes to the outer handlers.
                            deployment.Deploy();
                            firstCheckFailed = true;

                            CheckAssemblies(deployment.Path);
                        }

                        try
                        {
                            // A missing configuration file only logs a warning; other errors,
                            // including an unsupported environment, propagate.
                            ExecuteDeploymentCommands(deployment);
                        }
                        catch (MissingDeploymentConfigurationException ex)
                        {
                            Logger.Log(string.Format("Warning! Missing deployment configuration file for deployment '{0}'", deployment), ex, color: ConsoleColor.DarkRed);
                        }

                        try
                        {
                            LoadAssemblies(deployment.Path);
                        }
                        catch (Exception ex)
                        {
                            // If the candidate was just deployed, a load failure is final.
                            // Otherwise it deploys once over the existing files and retries the
                            // load, and a second failure propagates.
                            if (firstCheckFailed)
                            {
                                throw ex;
                            }

                            deployment.Deploy();
                            LoadAssemblies(deployment.Path);
                        }

                        // With no path, the library directory is located through whereis and
                        // exposed via ActualPath.
                        if (string.IsNullOrWhiteSpace(deployment.Path))
                        {
                            SetFullPathToSystemLibraryDir();
                        }
                        
                        _resultDeployment = deployment;
                        
                        Logger.Log(string.Format("Successfully deployed '{0}' using '{1}'", Name, _resultDeployment), color: ConsoleColor.DarkYellow);

                        return;
                    }
                    catch (UnsupportedDeploymentException ex)
                    {
                        Logger.Log("Current operating system / environment not supported by deployment '" + deployment.Name + "' at path '" + deployment.Path + "'", ex, color: ConsoleColor.DarkRed);
                        exceptions.Add(ex);

                        // An unsupported environment stops the search; every other failure is
                        // recorded and the next candidate is tried.
                        break;
                    }
                    catch (MissingDeploymentException ex)
                    {
                        Logger.Log("Failed to locate assembly(s) for deployment '" + deployment.Name + "' at path '" + deployment.Path + "'", ex, color: ConsoleColor.DarkRed);

                        exceptions.Add(ex);
                    }
                    catch (DeploymentLoadingException ex)
                    {
                        Logger.Log("Failed to load assembly(s) for deployment '" + deployment.Name + "' at path '" + deployment.Path + "'", ex, color: ConsoleColor.DarkRed);

                        exceptions.Add(ex);
                    }
                    catch (EmbeddedDeploymentUnpackingException ex)
                    {
                        Logger.Log("Failed to unpack embedded for deployment '" + deployment.Name + "' at path '" + deployment.Path + "'", ex, color: ConsoleColor.DarkRed);

                        exceptions.Add(ex);
                    }
                    catch (DistributionVersionDeploymentException ex)
                    {
                        Logger.Log("Incorrect assembly version(s) for deployment '" + deployment.Name + "' at path '" + deployment.Path + "'. Uninstall old versions from " +
                                          "Program Files and make sure you have the correct 'ObmerenPdf.Native.Chrome' NuGet package installed.", ex, color: ConsoleColor.DarkRed);

                        exceptions.Add(ex);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Invalid deployment '" + deployment.Name + "' at path '" + deployment.Path + "'", exception: ex, color: ConsoleColor.DarkRed);

                        exceptions.Add(ex);
                    }
                }

                // Reached only when no candidate succeeded or the search was stopped.
                ThrowRelevantException(exceptions);
            }
        }

        private void SetFullPathToSystemLibraryDir()
        {
            // Android is detected by a case-insensitive search of the OS description and takes the
            // Linux branch.
            var osVersion = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
            var isLinux = System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux);
            var isOSX = System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX);

            /** LINUX **
             *  Grabs the actual path of the needed system library via 'whereis'
             */
            if (isLinux || osVersion.ToLower().Contains("android"))
            {
                string output;
                DeploymentEngine.ExecuteCommand("whereis " + AssemblyName, out output, hideOutput: true, workDir: Environment.CurrentDirectory);

                if (string.IsNullOrWhiteSpace(output))
                {
                    throw new DeploymentLoadingException("Failed to execute 'whereis' command for " + AssemblyName);
                }

                // For output like "libx: /usr/lib/libx.so /usr/lib64/libx.so", the first path
                // after the first colon is taken and its directory part becomes the actual path.
                var splittedResponse = output.Split(':');
                if (splittedResponse.Length < 2)
                {
                    throw new DeploymentLoadingException("Failed to locate " + AssemblyName + " via 'whereis' command");
                }

                // A null separator array splits on whitespace. If nothing follows the colon,
                // pathRaw is null, GetDirectoryName returns null and the check below throws.
                var pathRaw = splittedResponse[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                var path = System.IO.Path.GetDirectoryName(pathRaw);
                if (string.IsNullOrWhiteSpace(path))
                {
                    throw new DeploymentLoadingException("Invalid directory '" + path + "' when parsing path for " + AssemblyName);
                }

                _actualPath = path;

                Logger.Log("Located system library directory at '" + path + "'", color: ConsoleColor.DarkYellow);
            }
            else

            /** OSX **
            *  Grabs the actual path of the needed system library via 'whereis'
            */
            if (isOSX)
            {
                string output;
                DeploymentEngine.ExecuteCommand("whereis " + AssemblyName, out output, hideOutput: true, workDir: Environment.CurrentDirectory);

                if (string.IsNullOrWhiteSpace(output))
                {
                    throw new DeploymentLoadingException("Failed to execute 'whereis' command for " + AssemblyName);
                }

                var splittedResponse = output.Split(':');
                if (splittedResponse.Length < 2)
                {
                    throw new DeploymentLoadingException("Failed to locate " + AssemblyName + " via 'whereis' command");
                }

                var pathRaw = splittedResponse[1];
                var path = System.IO.Path.GetDirectoryName(pathRaw);
                if (string.IsNullOrWhiteSpace(path))
                {
                    throw new DeploymentLoadingException("Invalid directory '" + path + "' when parsing path for " + AssemblyName);
                }

                _actualPath = path;

                Logger.Log("Located system library directory at '" + path + "'", color: ConsoleColor.DarkYellow);
            }
            else
            {
                // Only Linux, Android and OSX have a system-library lookup, so a candidate with no
                // path fails here elsewhere.
                throw new DeploymentException("Error while parsing system library directory: current platform is not supported.");
            }
        }

        /// <summary>
        /// Picks one exception by priority. Unsupported environment comes first, then load failures
        /// other than a missing shared object, then a version mismatch. Next is a not-found message
        /// when every failure is a missing kind, and otherwise an AggregateException of all of
        /// them.
        /// </summary>
        private void ThrowRelevantException(List<Exception> exceptions)
        {
            Exception ex;
            string suggestion = null;

            if (exceptions.Any(e => e is UnsupportedDeploymentException))
            {
                ex = exceptions.First(e => e is UnsupportedDeploymentException);
            }
            else if (exceptions.Any(e => e is DeploymentLoadingException && !e.Message.Contains(@"cannot open shared object file: No such file or directory")))
            {
                ex = exceptions.First(e => e is DeploymentLoadingException && !e.Message.Contains(@"cannot open shared object file: No such file or directory"));

                // For a bad-image error the hint depends on process bitness; in a 64-bit process
                // it points at the win-x64 native folder.
                if (ex.Message.Contains("not a valid Win32 application"))
                {
                    var processIs64Bit = Environment.Is64BitProcess;
                    if (processIs64Bit)
                    {
                        suggestion = "Attempted to load a 32-bit dll in a 64-bit process or the dll is corrupt. Please check that 'runtimes/win-x64/native/' is being deployed correctly.";
                    }
                    else
                    {
                        suggestion = "Attempted to load a 64-bit dll in a 32-bit process or the dll is corrupt. Please check that 'runtimes/win-x86/native/' is being deployed correctly.";
                    }
                }
            }
            else if (exceptions.Any(e => e is DistributionVersionDeploymentException))
            {
                ex = exceptions.First(e => e is DistributionVersionDeploymentException);
            }
            else if (exceptions.All(e => e is MissingDeploymentException || e is MissingEmbeddedDeploymentException || e is DeploymentCommandException))
            {
                // Joins every candidate's ToString with commas, e.g. "/opt/a, /usr/lib".
                var locations = Deployments.Select(d => d.ToString()).Aggregate((a, b) => a + ", " + b);
                var message = "Unable to locate '" + AssemblyName + "' in " + locations + " nor in an embedded resource.";

                if (Deployments.Any(d => d is NuGetDeployment))
                {
                    message += " Additionally failed to download package at runtime.";
                }

                ex = new DeploymentException(message);
            }
            else
            {
                ex = new AggregateException("Multiple issues occurred while trying to deploy " + Name, exceptions);
            }

            // A suggestion becomes the message of a new DeploymentException, with the chosen
            // exception as inner exception.
            if (!string.IsNullOrWhiteSpace(suggestion))
            {
                throw new DeploymentException(suggestion, ex);
            }
            else
            {
                throw ex;
            }
        }

        protected virtual ZalvoRo.Extensions.IDeploymentConfiguration GetDeploymentConfiguration(IDeploymentBases deployment)
        {
            // Takes the first top-level file matching DeploymentConfigFileName in the candidate
            // directory.
            var deploymentConfigFilePath = System.IO.Directory.EnumerateFiles(deployment.Path, DeploymentConfigFileName, System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();

            if (string.IsNullOrWhiteSpace(deploymentConfigFilePath))
            {
                throw new MissingDeploymentConfigurationException(DeploymentConfigFileName, deployment.Path);
            }

            var fileProvider = DeploymentServices.GetFileSystemProvider();

            var deploymentConfigFileReader = new DeploymentConfigFileReader();
            var deploymentConfiguration = deploymentConfigFileReader.Read(deploymentConfigFilePath, fileProvider);

            return deploymentConfiguration;
        }

        public virtual void ExecuteDeploymentCommands(IDeploymentBases deployment)
        {
            if (deployment == null)
            {
                throw new ArgumentNullException("deployment", "Invalid (null) deployment while executing deployment commands");
            }

            if (string.IsNullOrWhiteSpace(DeploymentConfigFileName))
            {
                Logger.Log("Warning! No deployment configuration file specified for deployment '" + Name + "'", color: ConsoleColor.DarkYellow);
                return;
            }

            // A candidate with no path has no directory to read a configuration from, so no
            // commands run.
            if (string.IsNullOrWhiteSpace(deployment.Path))
            {
                return;
            }

            var deploymentConfiguration = GetDeploymentConfiguration(deployment);

            if (deploymentConfiguration == null)
            {
                throw new DeploymentException("Error while locating deployment configuration for '" + Name + "'");
            }

            Logger.Log("Using deployment instructions for '" + deploymentConfiguration.Name + "' v" + deploymentConfiguration.Version, color: ConsoleColor.DarkYellow);

            // An unsupported configuration throws, and in Deploy this ends the search over
            // candidates.
            if (!deploymentConfiguration.Supported)
            {
                throw new UnsupportedDeploymentException(deploymentConfiguration.Name);
            }

            // Verification, install and runtime commands run in that order, each in its own try. A
            // failing step is only logged and the next one still runs.
            try
            {
                DeploymentEngine.ExecuteVerificationCommands(deploymentConfiguration, deployment.Path);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, color: ConsoleColor.DarkRed);
            }
            try
            {
                DeploymentEngine.ExecuteInstallCommands(deploymentConfiguration, deployment.Path);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, color: ConsoleColor.DarkRed);
            }
            try
            {
                DeploymentEngine.ExecuteRuntimeCommands(deploymentConfiguration, deployment.Path);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, color: ConsoleColor.DarkRed);
            }
        }

        public override string ToString()
        {
            // Renders Name, then one line per candidate: "=>* x" for the winner and "=>  x" for
            // the others.
            return Deployments.Aggregate(new StringBuilder(Name), (sb, x) => sb.AppendLine().Append(string.Format("=>{0} {1}", _resultDeployment == x ? "*" : string.Empty, x))).ToString();
        }
    }
}
