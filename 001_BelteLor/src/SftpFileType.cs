/*
 * Lists the kinds of SFTP files: index images, customer images, article groups.
 */
namespace BelteLor;

internal enum SftpFileType
{
    ImageIndex,
    ImageCustomer,
    ArticleGroups
}
