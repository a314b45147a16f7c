using System;
using System.IO;
using System.Linq;
using System.Xml;
using StandIn;
using VelleNor.Configuration.Properties;
using VideoOS.Common.Proxy.Server;
using Xunit;

namespace VelleNor.Tests
{
    /// <summary>
    /// The Access and the Standard stand-in servers, started from their data files for the tests.
    /// </summary>
    public sealed class StandInServers : IDisposable
    {
        /// <summary>
        /// Both servers start when the field initializers run, that is, when xUnit constructs the
        /// fixture.
        /// </summary>
        private readonly StandInServer _access = new StandInServer(DataFile("access.xml"));
        private readonly StandInServer _standard = new StandInServer(DataFile("standard.xml"));

        public static string DataFile(string name)
        {
            // Data files are resolved against the test assembly's base directory, so they must be
            // copied to the build output.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        public void Dispose()
        {
            _access.Dispose();
            _standard.Dispose();
        }
    }

    public class StandInServerTests : IClassFixture<StandInServers>
    {
        private const string AccessHost = "localhost:18080";

        public StandInServerTests(StandInServers servers)
        {
        }

        [Fact]
        public void ConnectListsTheCamerasUntilTheHostChanges()
        {
            DataStorage storage = Store.Fresh();
            DataStorage.ServerInfo server = storage.AddServer(AccessHost, "admin", "secret", AuthenticationType.Basic);

            server.Connect();

            Assert.True(server.IsConnected);
            Assert.Equal(new[] { "Entrance", "Checkout 1", "Checkout 2" }, server.CameraInfos.Select(c => c.Name));
            Assert.Equal("0ca00000-0000-0000-0000-000000000002", server.CameraInfos[1].Id);
            Assert.Equal("Checkout 1", server.GetCamera("0ca00000-0000-0000-0000-000000000002").Name);
            // This connection is bound to the third camera, "Checkout 2", and shows below what a
            // connection returns once the server's camera list is cleared.
            DataStorage.ConnectionInfo connection = storage.AddConnection("Checkout 2", true, "", server.CameraInfos[2], server, null);
            Assert.Equal("Checkout 2", connection.GetCamera().Name);

            // Host is set to the value it already has, yet the asserts below show that this still
            // disconnects the server and empties its camera list.
            server.Host = AccessHost;
            Assert.False(server.IsConnected);
            Assert.Empty(server.CameraInfos);
            Assert.Null(connection.GetCamera());

            // Connecting again restores all three cameras.
            server.Connect();
            Assert.Equal(3, server.CameraInfos.Count);
        }

        [Theory]
        [InlineData(AccessHost, "Till 1|05000000-0000-0000-0000-000000000001|5001;Till 2|05000000-0000-0000-0000-000000000002|5002")]
        [InlineData("localhost:18090", "Lane 1 register|05000000-0000-0000-0000-000000000011|5011")]
        public void ConnectAndUpdateLoadsTheAnalyticsProvidersSources(string host, string expected)
        {
            DataStorage storage = Store.Fresh();
            DataStorage.ServerInfo server = storage.AddServer(host, "admin", "secret", AuthenticationType.Basic);

            server.ConnectAndUpdate();

            // Each source is written as Name|Id|Port and joined with ';', so one string comparison
            // checks order and all three fields, for example "Till 1|05000000-…-0001|5001".
            Assert.Equal(expected, string.Join(";", server.TransactSources.Select(s => s.Name + "|" + s.Id + "|" + s.Port)));
        }

        [Fact]
        public void ServerWithoutTransactPluginHasNoSources()
        {
            DataStorage.ServerInfo server = Store.Fresh().AddServer("localhost:18085", "admin", "secret", AuthenticationType.Basic);
            // The XPath union removes every pluginconfigurations element and the root's transact
            // child.
            using (StartAccessVariant("18085", data => RemoveAll(data, "//pluginconfigurations | /server/transact")))
            {
                server.Connect();

                Assert.True(server.IsConnected);
                Assert.Empty(server.TransactSources);
                // Connect still succeeds without the plugin, but an explicit update throws the
                // no-plugin message.
                DataStorage.TransactSourceException e = Assert.Throws<DataStorage.TransactSourceException>(() => server.UpdateTransactSources());
                Assert.Equal(Resources.TestTransactionProviderNoPluginInfo, e.Message);
            }
        }

        [Fact]
        public void TransactServiceNotAnsweringNamesItsPort()
        {
            DataStorage.ServerInfo server = Store.Fresh().AddServer("localhost:18086", "admin", "secret", AuthenticationType.Basic);
            using (StartAccessVariant("18086", data =>
            {
                RemoveAll(data, "/server/transact");
                ((XmlElement)data.SelectSingleNode("//connection")).SetAttribute("port", "18087");
            }))
            {
                server.Connect();

                DataStorage.TransactSourceException e = Assert.Throws<DataStorage.TransactSourceException>(() => server.UpdateTransactSources());
                // EndsWith allows any text the exception puts before the formatted message.
                Assert.EndsWith(String.Format(Resources.TransactErrorMessage, "18087"), e.Message);
            }
        }

        /// <summary>
        /// Starts a stand-in server on another port from the Access data file, changed as given.
        /// </summary>
        private static StandInServer StartAccessVariant(string port, Action<XmlDocument> change)
        {
            XmlDocument data = new XmlDocument();
            data.Load(StandInServers.DataFile("access.xml"));
            // The root element's port attribute gives the variant a port apart from the fixture's
            // servers.
            data.DocumentElement.SetAttribute("port", port);
            change(data);
            string file = Path.GetTempFileName();
            try
            {
                data.Save(file);
                return new StandInServer(file);
            }
            finally
            {
                // The temporary copy is deleted whether the server starts or throws.
                File.Delete(file);
            }
        }

        private static void RemoveAll(XmlDocument data, string path)
        {
            // Each matched node is detached from its own parent; a path that matches nothing
            // leaves the document unchanged.
            foreach (XmlNode node in data.SelectNodes(path))
            {
                node.ParentNode.RemoveChild(node);
            }
        }
    }
}
