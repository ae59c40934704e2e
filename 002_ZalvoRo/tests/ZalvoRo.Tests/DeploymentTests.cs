using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using ObmerenSoftware.Deployment;
using Xunit;
using ZalvoRo.Extensions;

namespace ZalvoRo.Tests;

public class DeploymentTests
{
    private class Versions : BaseVersionFactory
    {
        public override string GetExactVersion() => "3.2.1-beta";
        public override string GetShortVersion() => "3.2.1-beta";
        public override string GetBaseVersion() => "3.2";
        public override string GetPackageName() => "probe";
        public override string GetCandidateVersion() => "3.2.1";
    }

    private class SystemShell : SmartDeploymentBase
    {
        public SystemShell(string directory) : base(directory) { }
        public override string AssemblyName => "sh";
        public override string Name => "probe";
        public override BaseVersionFactory VersionFactory => null;
        public override string GetPlatformSpecificErrorMessage(Exception e) => e.Message;
        public override void LoadAssemblies(string path) { }
    }

    [Fact]
    public void A_three_part_version_keeps_its_build_number()
    {
        Assert.Equal(new Version(3, 2, 1, 0), new Versions().GetVersion());
    }

    [Fact]
    public void A_system_library_found_by_whereis_gets_the_directory_of_its_first_path()
    {
        var deployment = new SystemShell(Path.GetTempPath());

        deployment.Deploy();

        Assert.True(File.Exists(Path.Combine(deployment.ActualPath, "sh")), deployment.ActualPath);
    }

    [Fact]
    public void A_zip_that_cannot_be_written_to_is_still_extracted()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        var zip = Path.Combine(folder, "package.zip");
        using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        using (var writer = new StreamWriter(archive.CreateEntry("lib/a.txt").Open()))
            writer.Write("a");
        File.SetAttributes(zip, FileAttributes.ReadOnly);
        // The read-only mode does not stop root, an immutable file does.
        Process.Start("chattr", new[] { "+i", zip }).WaitForExit();
        try
        {
            ObmerenNuGetDeployment.ExtractZipToDirectory(zip, Path.Combine(folder, "out"));
        }
        finally
        {
            Process.Start("chattr", new[] { "-i", zip }).WaitForExit();
            File.SetAttributes(zip, FileAttributes.Normal);
        }

        Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "out", "lib", "a.txt")));
        Directory.Delete(folder, true);
    }
}
