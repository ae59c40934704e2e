/*
 * Pairs a remote SFTP file entry with the relative path of its local copy, and builds an absolute
 * path for that copy in the running program's directory.
 */
using System.IO;
using System.Reflection;
using Renci.SshNet.Sftp;

namespace BelteLor.Classes.FileServices;

internal class SftpDownloadParent
{
    private readonly SftpFile _sftpFile;
    private readonly string _localCopy;
    public SftpFile SftpFile => _sftpFile;
    public string LocalCopy => _localCopy;
    public string FileName => SftpFile.Name;
    /// <summary>
    /// The entry assembly's directory is joined to the local copy with a backslash, so "img\a.png"
    /// becomes "&lt;exe dir&gt;\img\a.png".
    /// </summary>
    public string FullPath => Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) + "\\" + _localCopy;

    protected SftpDownloadParent(SftpFile file, string local)
    {
        _sftpFile = file;
        _localCopy = local;
    }
}
