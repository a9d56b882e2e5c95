using System.Linq;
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
    }
}
