using Newtonsoft.Json;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Helper class for storing configuration for potentially multiple versions of dlls,
    /// that need separate configurations for running
    /// </summary>
    internal class NugetVersionConfigRecord
	{
		/// <summary>
		/// Compared trimmed and case-insensitively with the requested name. A record named
		/// "default" is the fallback. Properties absent from the JSON keep these defaults: empty
		/// arrays and Supported true.
		/// </summary>
		[JsonProperty("name")]
        public string Name { get; set; }

		/// <summary>
		/// Version number of native dll
		/// </summary>
		[JsonProperty("version")]
        public string Version { get; set; }

		/// <summary>
		/// Dlls that need to be extracted from nuget file before
		/// further processing
		/// </summary>
		[JsonProperty("install")]
		public string[] Install { get; set; } = new string[] {  };

		/// <summary>
		/// Whether this configuration is supported
		/// </summary>
		[JsonProperty("supported")]
		public bool Supported { get; set; } = true;

		/// <summary>
		/// Dlls that need to be exposed to published artifacts
		/// </summary>
		[JsonProperty("runtime")]
        public string[] Runtime { get; set; } = new string[] {  };

		/// <summary>
		/// Additional items needed to verify processing of current configuration
		/// </summary>
		[JsonProperty("verify")]
        public string[] Verify { get; set; } = new string[] { };
	}
}
