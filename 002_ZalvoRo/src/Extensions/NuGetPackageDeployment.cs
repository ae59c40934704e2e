/*
 * Provides a directory-backed deployment candidate and zip extraction helpers that unpack an
 * archive, given as a file path or a stream, into a target directory. DirectoryDeployment treats
 * an existing directory as the deployment. Its Deploy and Cleanup do nothing, and it counts as
 * deployed whenever the directory exists. Both extraction methods reject any entry whose resolved
 * path falls outside the target. They skip directory and empty entries, skip files already present
 * with the same size, and wrap every failure in a DeploymentException.
 */
using System;
using System.IO.Compression;
using System.Reflection;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Candidate that points at a fixed directory; Path, ActualPath and Name all return the
    /// constructor argument.
    /// </summary>
    internal class DirectoryDeployment : IDeploymentBases
    {
        private readonly string _directory;
        private readonly string _actualPath;

        /// <summary>
        /// A plain directory has no associated assembly.
        /// </summary>
        public Assembly Assembly => null;

        public string DirectoryPath => _directory;

        public string Name => Path;

        /// <summary>
        /// Recomputed from the file system on each read, so the result changes if the directory is
        /// created or removed later.
        /// </summary>
        public bool IsDeployed => System.IO.Directory.Exists(Path);

        public virtual string ActualPath => Path;

        public string Path => _actualPath;

        public DirectoryDeployment(string directory_in)
        {
            _directory = directory_in;
            // Both fields hold the same value; Path reads _actualPath and DirectoryPath reads
            // _directory.
            _actualPath = directory_in;
        }

        /// <summary>
        /// Nothing to undo: the directory is used as it already exists.
        /// </summary>
        public void Cleanup()
        {
        }

        /// <summary>
        /// Nothing to create: the directory is expected to exist already.
        /// </summary>
        public void Deploy()
        {
        }

        public string GetPlatformSpecificErrorMessage(Exception e)
        {
            // Builds the base message, passes it with Unix and Windows hints to
            // DeploymentSuggestions.GetSuggestion, and returns that result unchanged.
            string message = "Failed to deploy specified package '" + Path + "'.\r\n" + e.Message + "\r\n Reason: ";
            string suggestionLinuxOSX = "Run program from root or check that account has superuser permissions (e.g. sudo)";
            string suggestionWin = "Run program with Administrator permissions";
            var suggestion = DeploymentSuggestions.GetSuggestion(message, suggestionLinuxOSX, suggestionWin, null);

            return suggestion;
        }

        public override string ToString()
        {
            // With a null path, falls back to Object.ToString, which gives the type name.
            if (Path == null)
            {
                return base.ToString();
            }

            return $"{Path}";
        }
    }

    internal class ObmerenNuGetDeployment
    {
        /// <summary>
        /// Both paths are made absolute and trailing separators are trimmed from the root. The file
        /// must then equal the root or start with root plus a separator. Example: root "/data/out/"
        /// becomes "/data/out"; "/data/out/a.dll" passes, while "/data/outer/a.dll" and
        /// "/data/x.dll" fail. The comparison is ordinal, so case differences count.
        /// </summary>
        private static bool IsWithinDirectory(string directoryPath, string filePath)
        {
            var root = System.IO.Path.GetFullPath(directoryPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            var full = System.IO.Path.GetFullPath(filePath);
            return string.Equals(full, root, StringComparison.Ordinal) || full.StartsWith(root + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }

        public static void ExtractZipToDirectory(string zipPath, string extractPath)
        {
            // The lock is taken on the extractPath string object, so only callers passing the same
            // string instance are serialized.
            lock (extractPath)
            {
                try
                {
                    using (System.IO.FileStream stream = new System.IO.FileStream(zipPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        // leaveOpen is false, so disposing the archive also disposes the file
                        // stream.
                        using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Read, false))
                        {
                            foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
                            {
                                // GetFullPath resolves any "..". For example, "../evil.dll" under
                                // "/data/out" becomes "/data/evil.dll", which the check below
                                // rejects.
                                string completeFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(extractPath, entry.FullName));
                                if (!IsWithinDirectory(extractPath, completeFileName))
                                {
                                    throw new DeploymentException("Zip entry '" + entry.FullName + "' resolves outside of the extraction directory '" + extractPath + "'");
                                }
                                // The parent directory is created before the skip checks, so
                                // entries that are only directories still produce their folders.
                                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(completeFileName));
                                // An empty Name marks a directory entry. Zero-length files are
                                // skipped too, so no empty file is written.
                                if (entry.Length == 0 || string.IsNullOrEmpty(entry.Name))
                                {
                                    continue;
                                }
                                else
                                {
                                    // Only size is compared: an existing file with the same length
                                    // is kept even if its content differs.
                                    if (System.IO.File.Exists(completeFileName))
                                    {
                                        long currentsize = new System.IO.FileInfo(completeFileName).Length;
                                        if (currentsize == entry.Length)
                                        {
                                            continue;
                                        }
                                    }

                                    // Overwrite is true, so an existing file whose size differs is
                                    // replaced.
                                    entry.ExtractToFile(completeFileName, true);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Every failure, including the outside-directory rejection above, is rethrown
                    // as this generic DeploymentException with the original as inner exception.
                    throw new DeploymentException("Error occurred while unpacking embedded bin in assembly context", e);
                }
            }
        }

        public static void ExtractZipToDirectory(System.IO.Stream compressedStream, string extractPath)
        {
            lock (extractPath)
            {
                try
                {
                    // leaveOpen is false, so disposing the archive also disposes the caller's
                    // stream.
                    using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(compressedStream, System.IO.Compression.ZipArchiveMode.Read, false))
                    {
                        foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
                        {
                            string completeFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(extractPath, entry.FullName));
                            // On non-Windows, backslashes are turned into forward slashes before
                            // the containment check, so names written with Windows separators
                            // unpack into subdirectories.
                            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows) == false)
                            {
                                completeFileName = completeFileName.Replace(@"\", "/");
                            }
                            if (!IsWithinDirectory(extractPath, completeFileName))
                            {
                                throw new DeploymentException("Zip entry '" + entry.FullName + "' resolves outside of the extraction directory '" + extractPath + "'");
                            }
                            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(completeFileName));
                            if (entry.Length == 0 || string.IsNullOrEmpty(entry.Name))
                            {
                                continue;
                            }
                            else
                            {
                                if (System.IO.File.Exists(completeFileName))
                                {
                                    long currentsize = new System.IO.FileInfo(completeFileName).Length;
                                    if (currentsize == entry.Length)
                                    {
                                        continue;
                                    }
                                }

                                entry.ExtractToFile(completeFileName, true);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new DeploymentException("Error occurred while unpacking embedded bin in assembly context", e);
                }
            }
        }
    }
}
