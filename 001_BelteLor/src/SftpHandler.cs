/*
 * Lists, downloads, uploads and deletes image files on the web server over SFTP, below the remote
 * base directory from SshParent. The constructor connects at once with the inherited connection
 * info and checks the server's host key during the handshake. The finalizer disconnects. The
 * image-listing methods copy each remote file into a local Cache folder, skipping files already
 * there, and return objects that point at the local copy. The article-group methods return only
 * entry names.
 */
using BelteLor.Classes.FileServices;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace BelteLor
{
    internal class SftpHandler : SshParent
    {
        private readonly SftpClient _sftpClient;

        /// <summary>
        /// An unknown type maps to an empty string, so an absolute path for it is Basedir itself.
        /// For example, ImageCustomer gives Basedir + "images/customerWorks/".
        /// </summary>
        public static string Get_FilePath(SftpFileType type, bool absolute = true)
        {
            string filepath = type switch
            {
                SftpFileType.ArticleGroups => "images/articles/",
                SftpFileType.ImageIndex => "images/index/",
                SftpFileType.ImageCustomer => "images/customerWorks/",
                _ => "",
            };
            if (absolute)
                filepath = Basedir + filepath;
            return filepath;
        }

        // Constructor
        public SftpHandler()
        {
            _sftpClient = new SftpClient(
                connectionInfo
            );
            // The handler is attached before Connect so the key check runs during the handshake;
            // when CanTrust stays false, SSH.NET aborts the connection and Connect throws.
            _sftpClient.HostKeyReceived += CheckHostKey;
            _sftpClient.Connect();
        }

        // Destructor
        ~SftpHandler()
        {
            // The connection is closed only when the garbage collector finalizes this object, at a
            // time it chooses.
            _sftpClient.Disconnect();
        }



        public List<WebIndexPreviewImage> GetFiles_Web_Index_Images()
        {
            List<WebIndexPreviewImage> imageList = new List<WebIndexPreviewImage>();

            IEnumerable<SftpFile> files = _sftpClient.ListDirectory(Get_FilePath(SftpFileType.ImageIndex, absolute: true));
            foreach (SftpFile file in files)
            {
                // Directory listings include the "." and ".." entries, which are skipped.
                if (file.Name != "." && file.Name != "..")
                {
                    // Define the local output path
                    string outputBase = "Cache\\indexImages\\";
                    // The relative cache path resolves against the process's current directory.
                    string output = outputBase + file.Name;

                    CreateDirIfNotExists(outputBase);


                    // Create the Webimage instance
                    WebIndexPreviewImage wi = new WebIndexPreviewImage(file, output);
                    // Add the Webimage to the list
                    imageList.Add(wi);
                    // Download the file to the output path
                    this.DownloadFile(file, output);
                }
            }
            return imageList;
        }

        public List<string> GetFiles_Artilces_Waregroups()
        {
            List<string> output = new List<string>();

            IEnumerable<SftpFile> files = _sftpClient.ListDirectory(Get_FilePath(SftpFileType.ArticleGroups, absolute: true));
            foreach (SftpFile file in files)
            {
                if (file.Name != "." && file.Name != "..")
                {
                    output.Add(
                        file.Name
                    );
                }
            }
            return output;
        }

        public List<string> GetFiles_Artilces_Waregroups_Images(string folder)
        {
            List<string> output = new List<string>();

            IEnumerable<SftpFile> files = _sftpClient.ListDirectory(Get_FilePath(SftpFileType.ArticleGroups, absolute: true) + '/' + folder + '/');
            foreach (SftpFile file in files)
            {
                if (file.Name != "." && file.Name != "..")
                {
                    output.Add(
                        file.Name
                    );
                }
            }
            return output;
        }

        /// <summary>
        /// Remote files sit in a folder named by the id, and local copies go under a cache folder
        /// with the same id.
        /// </summary>
        public List<WebCusomterImage> GetFiles_Web_customer_Images(int customerWorksId)
        {
            List<WebCusomterImage> imageList = new List<WebCusomterImage>();

            IEnumerable<SftpFile> files = _sftpClient.ListDirectory(Get_FilePath(SftpFileType.ImageCustomer, absolute: true) + customerWorksId.ToString());
            foreach (SftpFile file in files)
            {
                if (file.Name != "." && file.Name != "..")
                {
                    // Define the local output path
                    string outputBase = "Cache\\customer\\" + customerWorksId.ToString() + "\\";
                    string output = outputBase + file.Name;

                    CreateDirIfNotExists(outputBase);


                    // Create the Webimage instance
                    WebCusomterImage wi = new WebCusomterImage(file, output);
                    // Add the Webimage to the list
                    imageList.Add(wi);
                    // Download the file to the output path
                    this.DownloadFile(file, output);
                }
            }
            return imageList;
        }

        private void DownloadFile(SftpFile file, string output)
        {
            // Subdirectories are skipped without recursion.
            if (!file.IsDirectory)
            {
                // An existing local file counts as complete and is not compared with the remote
                // one, so a changed remote file with the same name is not fetched again.
                if (File.Exists(output))
                    return;
                // Download the file to path {output}
                FileStream outputStream = new FileStream(output, FileMode.CreateNew);
                try
                {
                    _sftpClient.DownloadFile(file.FullName, outputStream);
                }
                catch (Exception)
                {
                    // A partial file would be taken as cached and never downloaded again.
                    outputStream.Close();
                    File.Delete(output);
                    // Rethrown so the listing method and its caller see the failure.
                    throw;
                }
                outputStream.Close();
            }
        }

        private void CreateDirIfNotExists(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);
        }

        public void UploadFile(string source, string destination)
        {
            using (FileStream sourceStream = new FileStream(source, FileMode.Open))
            {
                _sftpClient.UploadFile(sourceStream, destination);
            }
        }

        /// <summary>
        /// Creates a new showcase entry's image folder, named by its id.
        /// </summary>
        public void CreateCustomerImageFolder(long customerWorksId)
        {
            // This is the same folder GetFiles_Web_customer_Images lists for that id.
            _sftpClient.CreateDirectory(Get_FilePath(SftpFileType.ImageCustomer, absolute: true) + customerWorksId.ToString());
        }

        public void DeleteFile(string file)
        {
            // The path is used as given, so callers pass a full remote path, for example one built
            // with Get_FilePath.
            _sftpClient.DeleteFile(file);
        }
    }
}
