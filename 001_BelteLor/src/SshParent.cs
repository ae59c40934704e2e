using Renci.SshNet;

namespace BelteLor
{
    /// <summary>
    /// Holds the connection settings shared by SSH-based handlers.
    /// </summary>
    internal class SshParent
    {
        private readonly string _host;
        private readonly string _user;
        private readonly string _passwd;
        protected readonly ConnectionInfo connectionInfo;

        /// <summary>
        /// Root of the website on the server. The relative paths from Get_FilePath are appended to
        /// it and must not start with a slash.
        /// </summary>
        protected const string Basedir = "/var/www/html/shop.example/live/";


        // Constructor
        public SshParent()
        {
            _host = Environment.GetEnvironmentVariable("BELTELOR_SFTP_HOST") ?? "10.0.0.2";
            _user = "deploy-user";
            _passwd = "<SFTP_PASSWORD>";

            connectionInfo = new ConnectionInfo(
                _host,
                _user,
                new PasswordAuthenticationMethod(
                    _user,
                    _passwd
                )
            );
        }
    }
}
