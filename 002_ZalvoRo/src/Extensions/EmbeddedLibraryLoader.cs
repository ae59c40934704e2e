using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Microsoft.Extensions.Configuration;

namespace ZalvoRo.Extensions
{
	/// <summary>
	/// Helper for loading libraries stored embedded in the DLL,
	/// or other groups of files otherwise not discovered automatically
	/// </summary>
	internal class EmbeddedLibraryLoader
	{
		/// <summary>
		/// Extract embedded file to current folder
		/// </summary>
		/// <param name="requiredFile">File name to be loaded</param>
		/// <param name="destinationPath">File destination path</param>
		public static bool ExtractFile(string requiredFile, string destinationPath)
		{
			// This call is outside the try, so a missing file propagates FileNotFoundException
			// instead of returning false.
			string destinationFile = EmbeddedLibraryLoader.LocateFile(requiredFile, true);

			try
			{
                // Any failure while opening or copying returns false, and the exception is
                // dropped.
                using var source = new FileStream(destinationFile, FileMode.Open, FileAccess.Read);
                ygfxmh.scvppu(source, destinationPath);
                return true;
            }
			catch (Exception)
			{
                return false;
			}
		}

		/// <summary>
		/// Tries to find file in multiple sources
		/// </summary>
		/// <param name="requiredFile">File name to be searched for</param>
		internal static string LocateFile(string requiredFile, bool copyToCurrent = true)
		{
            // Later searches use only the file name. The folder in requiredFile is used only for
            // the first two lookups.
            string fileName = Path.GetFileName(requiredFile); // Ignoring any filepath.

            // If file exists as given, use it
            if (File.Exists(requiredFile))
			{
                return requiredFile;
			}

			// Try to find required file in the given file's directory
			try
            {
                string directory = Path.GetDirectoryName(requiredFile);
                // A bare file name has an empty directory part, so "." searches the current
                // directory.
                directory = string.IsNullOrWhiteSpace(directory) ? "." : directory;
                if (directory != null && Directory.Exists(Path.GetFullPath(directory)))
                {
                    // Subfolders are searched too, but descent stops in a folder once it holds a
                    // match. First() takes the earliest hit in enumeration order.
                    var files = FindInDir(Path.GetFullPath(directory), fileName, true);
					if (files.Count() > 0)
					{
                        return files.Select(Path.GetFullPath).First();
                    }
				}
            }
			catch
            {
                // Ignore any filesystem exceptions and continue in our search
            }

            // Try to find required file in current directory
            try
            {
                string directory = Directory.GetCurrentDirectory();
                if (directory != null && Directory.Exists(Path.GetFullPath(directory)))
                {
                    var files = FindInDir(Path.GetFullPath(directory), fileName, true);
                    if (files.Count() > 0)
                    {
                        return files.Select(Path.GetFullPath).First();
                    }
                }
            }
            catch
            {
                // Ignore any filesystem exceptions and continue in our search
            }

            // Try to find required file in application base directory
            try
            {
                string directory = AppDomain.CurrentDomain.BaseDirectory;
                if (directory != null && Directory.Exists(Path.GetFullPath(directory)))
                {
                    var files = FindInDir(Path.GetFullPath(directory), fileName, true);
                    if (files.Count() > 0)
                    {
                        return files.Select(Path.GetFullPath).First();
                    }
                }
            }
            catch
            {
                // Ignore any filesystem exceptions and continue in our search
            }

            // Try to find required file in executing assembly's directory
            try
            {
                // CodeBase is a URI string, so this path may not exist or may throw. The
                // Location-based step that follows covers that case.
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                if (directory != null && Directory.Exists(Path.GetFullPath(directory)))
                {
                    var files = FindInDir(Path.GetFullPath(directory), fileName, true);
                    if (files.Count() > 0)
                    {
                        return files.Select(Path.GetFullPath).First();
                    }
                }
            }
            catch
            {
                // Ignore any filesystem exceptions and continue in our search
            }

            // Try to find required file in executing assembly's directory
            try
            {
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (directory != null && Directory.Exists(Path.GetFullPath(directory)))
                {
                    var files = FindInDir(Path.GetFullPath(directory), fileName, true);
                    if (files.Count() > 0)
                    {
                        return files.Select(Path.GetFullPath).First();
                    }
                }
            }
            catch
            {
                // Ignore any filesystem exceptions and continue in our search
            }

            // Try to find required file by walking up the folder tree, up to 5 directory levels from current folder
            var currentFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Only folders holding an appsettings*.json file are searched. The loop covers the
            // base directory and at most four of its parents.
            try
            {
                if (currentFolder is not null)
                {
                    for (int i = 0; i < 5 && currentFolder != null; i++)
                    {
                        var allOptionalFiles = currentFolder.EnumerateFiles("appsettings*.json");

                        if (allOptionalFiles.Count() > 0)
                        {
                            // If none of the optional files exist, than probably this directory doesn't hold DLL related file structure, so we can skip
                            var files = FindInDir(currentFolder.FullName, fileName, true);

                            if (files.Count() > 0)
                            {
                                if (copyToCurrent)
                                {
                                    try
                                    {
                                        // File.Copy does not overwrite and throws if the target
                                        // already exists. The recursive call passes false, so it
                                        // cannot copy again and recurse further.
                                        File.Copy(files.First(), Path.Combine(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory), fileName));
                                        return EmbeddedLibraryLoader.LocateFile(requiredFile, false);
                                    }
                                    catch
                                    {
                                        // Ignore any filesystem exceptions and continue in our search
                                    }
                                }

                                // Reached when the file was found but copying failed or was not
                                // requested.
                                throw new FileNotFoundException($"Couldn't find required file '{fileName}' but failed to extract it.", fileName);
                            }
                        }

                        currentFolder = currentFolder.Parent;
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                // Only the not-found error for this file name is rethrown. Others fall through to
                // the generic error below.
                if (ex.FileName == fileName)
                {
                    throw ex;
                }
            }

            throw new FileNotFoundException($"Couldn't find required file '{fileName}'.", fileName);
        }

        private static IEnumerable<string> FindInDir(string startPath, string fileName, bool onlyFirstInFolder)
        {
            var output = new List<string>();
            try
            {
                // fileName is used as a search pattern, so "*" and "?" act as wildcards.
                output.AddRange(Directory.GetFiles(startPath, fileName, SearchOption.TopDirectoryOnly));

                if (onlyFirstInFolder && output.Count > 0)
                {
                    return output;
                }

                foreach (var directory in Directory.GetDirectories(startPath))
                {
                    output.AddRange(FindInDir(directory, fileName, onlyFirstInFolder));
                }
            }
            catch (UnauthorizedAccessException) { } // Ignore folders which we don't have access to

            // Folders without access are skipped. Matches gathered before the failure are kept.
            return output;
        }



		/// <summary>
		/// Saves embedded file to destination path
		/// </summary>
		/// <param name="searchFile">Filename search string, can be a partial filename. Leave it empty to take the first embedded file.</param>
		/// <param name="searchAssembly">Assembly that has the file embedded in</param>
		/// <param name="destinationFile">Destination path for saving embedded file</param>
		public static bool SaveEmbeddedFile(string searchFile, Assembly searchAssembly, string destinationFile)
		{
			// GetEmbeddedStream throws when no resource name matches, so this null check only
			// covers a null stream returned for a matched name.
			using (var embeddedStream = GetEmbeddedStream(searchFile, searchAssembly))
			{
				// Only extract the content if we find it
				if (embeddedStream != null)
				{
					try
					{
                        ygfxmh.scvppu(embeddedStream, destinationFile);
                    }
                    catch (Exception ex)
					{
						throw new ygfxmv("Failed to write resource '" + searchFile + "' to file: " + destinationFile, ex);
					}
				}
			}
			// Returns true even when the stream was null and nothing was written.
			return true;
		}

		/// <summary>
		/// Locate a document embedded inside of this DLL and return a stream pointing to it.
		/// </summary>
		public static Stream GetEmbeddedStream(string searchFile, Assembly searchAssembly)
		{
			// Suffix match: the first resource whose name ends with searchFile wins, and an empty
			// searchFile matches the first resource.
			var embeddedFilePath = searchAssembly
				.GetManifestResourceNames()
				.FirstOrDefault(fileName => fileName.EndsWith(searchFile));

			if (string.IsNullOrWhiteSpace(embeddedFilePath))
			{
                throw new ygfxmw("Search file '" + searchFile + "' not found within resources.");
			}

			ObmerenSoftware.Logger.Log($"Extract '{searchFile}' start {searchAssembly.FullName}", ConsoleColor.DarkYellow);

            return searchAssembly.GetManifestResourceStream(embeddedFilePath);
		}
	}
}
