/*
 * Subtype of the SFTP download pairing that only forwards its constructor arguments.
 */
using Renci.SshNet.Sftp;

namespace BelteLor.Classes.FileServices;

internal class WebCusomterImage : SftpDownloadParent
{
    public WebCusomterImage(SftpFile file, string local) : base(file, local)
    {
    }
}
