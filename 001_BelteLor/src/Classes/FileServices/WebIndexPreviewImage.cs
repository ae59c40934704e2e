/*
 * Subtype of the SFTP download pairing that only forwards its constructor arguments.
 */
using Renci.SshNet.Sftp;

namespace BelteLor.Classes.FileServices;

internal class WebIndexPreviewImage : SftpDownloadParent
{
    public WebIndexPreviewImage(SftpFile file, string local) : base(file, local)
    {
    }
}
