/*
 * Holds the SSH connection settings shared by derived SFTP classes. Host and known_hosts path come
 * from environment variables, with fallbacks; the user and password are fixed. They form a
 * password-authenticated ConnectionInfo. Derived classes attach CheckHostKey to their client's
 * HostKeyReceived event and build remote paths from Basedir.
 */
using Renci.SshNet;
using Renci.SshNet.Common;

namespace BelteLor
{
    internal class SshParent
    {
        private readonly string _host;
        private readonly string _user;
        private readonly string _passwd;
        private readonly string _knownHosts;
        protected readonly ConnectionInfo connectionInfo;

        protected const string Basedir = "/var/www/html/shop.example/live/";


        // Constructor
        public SshParent()
        {
            _host = Environment.GetEnvironmentVariable("BELTELOR_SFTP_HOST") ?? "10.0.0.2";
            _user = "deploy-user";
            _passwd = "<SFTP_PASSWORD>";
            _knownHosts = Environment.GetEnvironmentVariable("BELTELOR_SFTP_KNOWN_HOSTS") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ssh", "known_hosts");

            connectionInfo = new ConnectionInfo(
                _host,
                _user,
                new PasswordAuthenticationMethod(
                    _user,
                    _passwd
                )
            );
        }

        /// <summary>
        /// Trusts the server only if a line of the known_hosts file names its host in plain text
        /// and holds the host key it sent.
        /// </summary>
        protected void CheckHostKey(object sender, HostKeyEventArgs e)
        {
            // known_hosts lines read "hosts keytype base64key", so the sent key in Base64 is
            // matched against the third field and the host against the comma-separated first
            // field. A missing file trusts nothing, and a "[host]:port" entry never matches.
            string key = Convert.ToBase64String(e.HostKey);
            e.CanTrust = File.Exists(_knownHosts) && File.ReadLines(_knownHosts)
                .Select(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(f => f.Length >= 3 && f[0].Split(',').Contains(_host) && f[2] == key);
        }
    }
}
