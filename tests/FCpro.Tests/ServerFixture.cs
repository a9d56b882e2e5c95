/*
 * Runs the conversion server as a child dotnet process on a free loopback port and waits until it
 * accepts TCP connections. Only then does it write the login profile pointing at its URL. xUnit
 * builds one instance for every test class in the "server" collection and disposes it after them,
 * which kills the process. SaveLogin is public so tests can add more login profiles in the same
 * format.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using FCproExplorerExtension;
using Xunit;

namespace FCpro.Tests
{
    /// <summary>
    /// Starts the conversion server stand-in (stubs/ConversionServer) on a free port and saves the
    /// "Default" login profile that points at it, so that ProcessingSettings connects without a
    /// message box.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string User = "alice";
        public const string Password = "secret";
        public string Url { get; private set; }
        /// <summary>
        /// The folder sits under the per-user local application data folder. Profiles written here
        /// outlive a test run unless a test deletes them.
        /// </summary>
        public static readonly string LoginProfilesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FCproExplorerExtension", "LoginProfiles");
        private readonly Process server;

        public ServerFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "FCproExplorerExtension.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            string dll = Path.Combine(root, "stubs", "ConversionServer", "bin", "Debug", "net10.0", "ConversionServer.dll");
            // The FCPRO_CERT environment variable, when set, replaces the default certificate file
            // passed to the server.
            string certificate = Environment.GetEnvironmentVariable("FCPRO_CERT") ?? "/var/lib/fcpro-stand-in/localhost.pfx";

            // Binding to port 0 lets the OS choose a free port. The listener is stopped at once so
            // the server can bind that port itself.
            TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The server's arguments, in order: dll, port, certificate, user, password, then
            // name=description pairs for its profiles. The tests later expect exactly these two
            // pairs.
            server = Process.Start(new ProcessStartInfo("dotnet",
                "\"" + dll + "\" " + port + " \"" + certificate + "\" " + User + " " + Password + " \"Default=Standard PDF\" \"Archive=PDF/A for archiving\"")
            { UseShellExecute = false });
            Url = "https://localhost:" + port + "/FileConverterProService2.svc";

            // Polls at most 300 times, 100 ms apart, so about 30 seconds. The first accepted
            // connection ends the wait, and the constructor carries on even if none is accepted.
            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (new TcpClient("localhost", port)) break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            SaveLogin("Default", Url, User, Password);
        }

        /// <summary>
        /// Writes a login profile as ProcessingSettings.SaveLoginSettings does.
        /// </summary>
        public static void SaveLogin(string name, string url, string user, string password)
        {
            Directory.CreateDirectory(LoginProfilesFolder);
            XmlDocument xd = new XmlDocument();
            XmlElement login = xd.CreateElement("FCPRO_LOGIN");
            login.SetAttribute("FCProServer", url);
            login.SetAttribute("FCProUser", user);
            // The password is stored through Utils.Crypt with the key shown, not as plain text.
            // The settings round-trip test relies on reading it back decoded.
            login.SetAttribute("FCProPass", Utils.Crypt(password, "CRYPT_KEY_PLACEHOLDER"));
            // Every profile written here selects the server profile "Default", whatever its own
            // name.
            login.SetAttribute("FCProProfile", "Default");
            xd.AppendChild(login);
            xd.Save(Path.Combine(LoginProfilesFolder, name + ".xml"));
        }

        public void Dispose()
        {
            try
            {
                // Kill can throw if the process has already exited. The empty catch keeps Dispose
                // from failing in that case.
                server.Kill();
            }
            catch { }
        }
    }

    /// <summary>
    /// xUnit creates one ServerFixture for all classes marked [Collection("server")] and runs those
    /// classes one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
