/*
 * Checks ProcessingSettings' connection using the saved login of the ConnectionTest profile. A
 * good login connects and lists the server's profiles, a wrong password leaves no client, and an
 * endpoint that drops every connection is retried ReconnectTimes extra times.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FCproExplorerExtension;
using Xunit;

namespace FCpro.Tests
{
    [Collection("server")]
    public class ConnectionTests
    {
        private readonly ServerFixture server;

        public ConnectionTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SavedLogin_Connects_AndListsServerProfiles()
        {
            ProcessingSettings settings = new ProcessingSettings("ConnectionTest");

            Assert.True(settings.IsConnected);
            Assert.Equal(server.Url, settings.URL);
            // These pairs must match the profiles the server fixture was started with, in the same
            // order.
            Assert.Equal(new[] { "Default=Standard PDF", "Archive=PDF/A for archiving" },
                settings.FCProProfiles.Select(p => p.Name + "=" + p.Description).ToArray());
        }

        [Fact]
        public void WrongPassword_DoesNotConnect()
        {
            ProcessingSettings settings = new ProcessingSettings("ConnectionTest");
            settings.Password = "wrong";

            Assert.False(settings.ConnectClient());
            Assert.Null(settings.Client);
        }

        [Fact]
        public void FailedConnection_IsTriedAgainReconnectTimes()
        {
            // Port 0 lets the system pick a free port. The listener accepts each connection and
            // closes it at once, so every HTTPS attempt fails and is counted.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int attempts = 0;
            new Thread(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient()) Interlocked.Increment(ref attempts);
                }
            }) { IsBackground = true }.Start();
            ProcessingSettings settings = new ProcessingSettings("ConnectionTest");
            settings.URL = "https://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/FileConverterProService2.svc";
            settings.ReconnectTimes = 2;

            Assert.False(settings.ConnectClient());
            // One first attempt plus ReconnectTimes (2) retries gives 3.
            Assert.Equal(3, attempts);
        }
    }
}
