using System.IO;

using Newtonsoft.Json;

namespace ZalvoRo.Extensions
{
    internal class NugetVersionConfigs
	{
		/// <summary>
		/// Deserializes local config file into a helper class for further use.
		/// </summary>
		/// <param name="filePath">Path to config file</param>
		public static NugetVersionConfigs Load(string filePath)
		{
			// A missing file raises a plain Exception here.
			if (!File.Exists(filePath))
			{
				throw new System.Exception("Config file '" + filePath + "' missing.");
			}

			var jsonString = File.ReadAllText(filePath);

			// Keys absent from the JSON keep their defaults, so a file without "configurations"
			// yields an empty array.
			var outputObj = JsonConvert.DeserializeObject<NugetVersionConfigs>(jsonString);

			return outputObj;
		}

		/// <summary>
		/// List of configurations for different versions of dlls
		/// </summary>
		[JsonProperty("configurations")]
		public NugetVersionConfigRecord[] Configurations { get; set; } = new NugetVersionConfigRecord[] { };
	}
}
