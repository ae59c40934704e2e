using ObmerenSoftware;

using System;
using System.IO;
using System.Linq;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Helper read and process Version Nuget configuration file
    /// </summary>
    internal class NugetVersionConfigParser
	{
		/// <summary>
		/// Interprets nuget versions files into a usable object
		/// </summary>
		/// <param name="versionConfigPath">Path to the tool config</param>
		/// <param name="requestedVersion">Version number required</param>
		public NugetVersionConfigRecord GetConfiguration(string versionConfigPath, ygfxmi requestedVersion)
		{
			// Read version overrides
            if (!File.Exists(versionConfigPath))
            {
                throw new ygfxms($"Config file '{versionConfigPath}' missing.");
            }

            var configs = NugetVersionConfigs.Load(versionConfigPath);
			NugetVersionConfigRecord currentConfig = null;

			var requestedName = requestedVersion.siijmu;
			// Lowercased and trimmed so the prefix test below ignores case and surrounding spaces.
			var requestedVersionNumber = requestedVersion.siijmw.ToString().ToLower().Trim();

			Logger.Log($"Searching for configuration '{requestedName}'/'{requestedVersionNumber}", ConsoleColor.DarkYellow);

			if(!string.IsNullOrWhiteSpace(requestedName))
			{
				var filteredConfigs = configs.Configurations.Where(t => t.Name?.ToLower().Trim() == requestedName.ToLower().Trim())
					.ToList();

				// A record's Version is a prefix: "3.2" matches requested "3.2.1" and also "3.20".
				// Without a prefix match, the first record with that name is used. Supported is
				// not checked here.
				currentConfig = filteredConfigs.FirstOrDefault(t => !string.IsNullOrWhiteSpace(t.Version) && requestedVersionNumber.StartsWith(t.Version.ToLower().Trim()))
					?? filteredConfigs.FirstOrDefault();
			}

			// Look for default configuration
			if(currentConfig == null)
			{
				// When the requested name is blank, only "default" is tried. The result is null if
				// no "default" record exists.
				currentConfig = configs.Configurations.FirstOrDefault(t => t.Name?.ToLower().Trim() == "default");
			}

			return currentConfig;
		}
	}
}
