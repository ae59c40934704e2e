using Xunit;
using BelteLor.Classes.FileServices;
using Renci.SshNet.Common;

namespace BelteLor.Tests;

/// <summary>The host key test changes a process-wide setting, so no other test runs beside it.</summary>
[CollectionDefinition(nameof(SftpHandlerTests), DisableParallelization = true)]
[Collection(nameof(SftpHandlerTests))]
public class SftpHandlerTests : IDisposable
{
    private readonly TestData _data = new();
    private readonly List<string> _localFiles = new();
    private readonly List<string> _localDirs = new();
    /// <summary>
    /// The paths are read once per class. Names are appended directly, so each path ends with "/".
    /// </summary>
    private static readonly string IndexDir = SftpHandler.Get_FilePath(SftpFileType.ImageIndex);
    private static readonly string CustomerDir = SftpHandler.Get_FilePath(SftpFileType.ImageCustomer);
    private static readonly string ArticlesDir = SftpHandler.Get_FilePath(SftpFileType.ArticleGroups);

    public void Dispose()
    {
        // Files go first: Directory.Delete without recursion throws on a folder that still holds a
        // cached file.
        foreach (var file in _localFiles)
            File.Delete(file);
        foreach (var dir in _localDirs)
            Directory.Delete(dir);
        _data.Dispose();
    }

    /// <summary>
    /// Registers the local copy for deletion and returns its contents.
    /// </summary>
    private string Cached(SftpDownloadParent image)
    {
        _localFiles.Add(image.LocalCopy);
        return File.ReadAllText(image.LocalCopy);
    }

    [Fact]
    public void GetFiles_Web_Index_Images_lists_the_index_folder_and_caches_each_file()
    {
        string name = "index" + TestData.NewId() + ".png";
        _data.RemoteFile(IndexDir + name, "index image");

        List<WebIndexPreviewImage> images = new SftpHandler().GetFiles_Web_Index_Images();

        // SFTP listings include the . and .. entries, and these must be left out.
        Assert.DoesNotContain(images, i => i.FileName == "." || i.FileName == "..");
        WebIndexPreviewImage image = Assert.Single(images, i => i.FileName == name);
        Assert.Equal(IndexDir + name, image.SftpFile.FullName);
        Assert.Equal("index image", Cached(image));
    }

    [Fact]
    public void A_cached_image_is_not_downloaded_again()
    {
        string name = "index" + TestData.NewId() + ".png";
        _data.RemoteFile(IndexDir + name, "first");
        Cached(new SftpHandler().GetFiles_Web_Index_Images().Single(i => i.FileName == name));
        // The remote file changes after the first listing, yet the cached "first" copy is still
        // returned.
        _data.RemoteFile(IndexDir + name, "second");

        WebIndexPreviewImage image = new SftpHandler().GetFiles_Web_Index_Images().Single(i => i.FileName == name);

        Assert.Equal("first", Cached(image));
    }

    [Fact]
    public void GetFiles_Web_customer_Images_lists_the_folder_of_that_entry()
    {
        int id = TestData.NewId();
        _data.RemoteDir(CustomerDir + id);
        _data.RemoteFile(CustomerDir + id + "/work.jpg", "customer image");
        // The listing creates this local cache folder. Dispose removes it after the file inside
        // it.
        _localDirs.Add("Cache\\customer\\" + id + "\\");

        List<WebCusomterImage> images = new SftpHandler().GetFiles_Web_customer_Images(id);

        WebCusomterImage image = Assert.Single(images);
        Assert.Equal("work.jpg", image.FileName);
        Assert.Equal("customer image", Cached(image));
    }

    [Fact]
    public void A_new_customer_work_gets_an_image_folder_that_takes_uploads()
    {
        long id = new Classes.MySql().Insert_CustomerWork("Neu", "https://example.org/neu", "Text", "Text en");
        _data.Forget("customerworks", "idcustomerworks", id);
        _data.ForgetRemoteDir(CustomerDir + id);
        _data.ForgetRemote(CustomerDir + id + "/new.jpg");
        // GetTempFileName creates an empty file, so a zero-byte file is uploaded.
        string local = Path.GetTempFileName();
        _localFiles.Add(local);
        var sftp = new SftpHandler();

        sftp.CreateCustomerImageFolder(id);

        Assert.Empty(sftp.GetFiles_Web_customer_Images((int)id));
        sftp.UploadFile(local, CustomerDir + id + "/new.jpg");
        Assert.True(_data.Sftp.Exists(CustomerDir + id + "/new.jpg"));
    }

    [Fact]
    public void Article_group_folders_and_their_images_are_listed()
    {
        string folder = "group" + TestData.NewId();
        _data.RemoteDir(ArticlesDir + folder);
        _data.RemoteFile(ArticlesDir + folder + "/a.png", "a");
        _data.RemoteFile(ArticlesDir + folder + "/b.png", "b");
        var sftp = new SftpHandler();

        Assert.Contains(folder, sftp.GetFiles_Artilces_Waregroups());
        // Sorted before comparing, so the listing order does not matter.
        Assert.Equal(new[] { "a.png", "b.png" }, sftp.GetFiles_Artilces_Waregroups_Images(folder).OrderBy(n => n));
    }

    [Fact]
    public void UploadFile_writes_the_local_file_to_the_remote_path()
    {
        string local = Path.GetTempFileName();
        _localFiles.Add(local);
        File.WriteAllText(local, "uploaded");
        string remote = IndexDir + "upload" + TestData.NewId() + ".png";
        _data.ForgetRemote(remote);

        new SftpHandler().UploadFile(local, remote);

        Assert.Equal("uploaded", _data.Sftp.ReadAllText(remote));
    }

    [Fact]
    public void A_server_whose_host_key_is_not_in_known_hosts_is_refused()
    {
        string knownHosts = Path.GetTempFileName();
        _localFiles.Add(knownHosts);
        // A known_hosts line pairs the test host with an ed25519 key other than the server's.
        File.WriteAllText(knownHosts, Environment.GetEnvironmentVariable("BELTELOR_SFTP_HOST") +
            " ssh-ed25519 AAAAC3NzaC1lZDI1NTE5AAAAIOMqqnkVzrm0SdG6UOoqKLsabgH5C9okWi0dh2l9GKJl\n");
        string setting = Environment.GetEnvironmentVariable("BELTELOR_SFTP_KNOWN_HOSTS");
        // Environment variables are process-wide. The old value is restored in finally, and a null
        // old value removes the variable again.
        Environment.SetEnvironmentVariable("BELTELOR_SFTP_KNOWN_HOSTS", knownHosts);
        try
        {
            // The constructor connects, so the host key check fails during construction.
            Assert.Throws<SshConnectionException>(() => new SftpHandler());
        }
        finally
        {
            Environment.SetEnvironmentVariable("BELTELOR_SFTP_KNOWN_HOSTS", setting);
        }
    }

    [Fact]
    public void DeleteFile_removes_the_remote_file()
    {
        string remote = IndexDir + "delete" + TestData.NewId() + ".png";
        _data.RemoteFile(remote, "x");

        new SftpHandler().DeleteFile(remote);

        Assert.False(_data.Sftp.Exists(remote));
    }
}
