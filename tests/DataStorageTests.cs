/*
 * xUnit tests of DataStorage covering the Updated flag, the server and connection lists, camera
 * RcpClient building and equality, the written settings file, ReadListItems and an unreachable
 * server. Most tests begin with Store.Fresh(). The settings-file test points the static
 * ConfToolGlobals.ConfigurationPath at a new temporary folder and deletes that folder at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VelleNor.Configuration.Properties;
using VideoOS.Common.Proxy.Server;
using Xunit;

namespace VelleNor.Tests
{
    public class DataStorageTests
    {
        [Fact]
        public void NewStoreIsNotUpdatedAndASetterMarksIt()
        {
            DataStorage storage = Store.Fresh();
            Assert.False(storage.Updated);

            // Setting SoftwareLicenseCode on its own is enough to mark the store as updated.
            storage.SoftwareLicenseCode = "code";
            Assert.True(storage.Updated);
        }

        [Fact]
        public void ServerListRefusesASecondServerWithTheSameHost()
        {
            DataStorage storage = Store.Fresh();
            DataStorage.ServerInfo server = storage.AddServer("vms1", "user", "pass", AuthenticationType.Basic);
            storage.AddServer("vms2", "user", "pass", AuthenticationType.Basic);

            // The host is the key. A second "vms1" with other credentials and Windows
            // authentication returns null, and the first entry stays in the list.
            Assert.Null(storage.AddServer("vms1", "other", "other", AuthenticationType.Windows));
            Assert.Same(server, storage.FindServer("vms1"));
            Assert.Equal(1, storage.GetServerCount("vms1"));

            // RemoveServer works by host and removes only that server; "vms2" is kept.
            storage.RemoveServer("vms1");
            Assert.Null(storage.FindServer("vms1"));
            Assert.Equal(0, storage.GetServerCount("vms1"));
            Assert.NotNull(storage.FindServer("vms2"));
        }

        [Fact]
        public void ConnectionListKeepsItsRules()
        {
            DataStorage storage = Store.Fresh();
            DataStorage.ServerInfo server = storage.AddServer("vms1", "user", "pass", AuthenticationType.Basic);
            DataStorage.CameraInfo camera = new DataStorage.CameraInfo("Entrance", "cam1", "", 0, "", "", 0, 0);
            DataStorage.TransactSourceInfo source = new DataStorage.TransactSourceInfo("Till 1", "src1", "5001");

            DataStorage.ConnectionInfo active = storage.AddConnection("Entrance", true, "Hall", camera, server, source);
            // The same name is refused even with a different active flag and group, so
            // AddConnection returns null.
            Assert.Null(storage.AddConnection("Entrance", false, "Yard", camera, server, source));
            DataStorage.ConnectionInfo withoutServer = storage.AddConnection("Yard", false, "Yard", camera, null, source);
            // GetActiveConnectionCount counts only active connections. "Entrance" is active and
            // "Yard" is not, so the count is 1.
            Assert.Equal(1, storage.GetActiveConnectionCount());
            Assert.Same(withoutServer, storage.FindConnection("Yard"));

            // no server: no camera and no source
            Assert.Null(withoutServer.CameraInfo);
            Assert.Null(withoutServer.TransactSource);

            // another server clears the camera and keeps the source
            active.ServerInfo = storage.AddServer("vms2", "user", "pass", AuthenticationType.Basic);
            Assert.Null(active.CameraInfo);
            Assert.Same(source, active.TransactSource);

            // Removing the only active connection brings both its name count and the active count
            // to 0.
            storage.RemoveConnection("Entrance");
            Assert.Equal(0, storage.GetConnectionCount("Entrance"));
            Assert.Equal(0, storage.GetActiveConnectionCount());
        }

        [Fact]
        public void RcpClientIsBuiltFromTheCameraAndCached()
        {
            Store.Fresh();
            DataStorage.CameraInfo camera = new DataStorage.CameraInfo("Entrance", "cam1", "", 2, "service", "secret", 0, 0);
            // Without a Url there is no RcpClient, even though a channel and credentials are set.
            Assert.Null(camera.RcpClient);

            camera.Url = "http://camera.local";
            Vcs.RcpPlus.RcpClient client = camera.RcpClient;
            Assert.Equal("service:secret@camera.local", client.AccessPoint);
            Assert.Equal(2, client.Line);
            // A second read returns the same cached instance.
            Assert.Same(client, camera.RcpClient);

            camera.Pass = "";
            Assert.NotSame(client, camera.RcpClient);
            Assert.Equal("service@camera.local", camera.RcpClient.AccessPoint);
        }

        [Fact]
        public void CameraEqualityIgnoresChannelAndImageSize()
        {
            DataStorage.CameraInfo camera = new DataStorage.CameraInfo("Entrance", "cam1", "http://camera.local", 1, "user", "pass", 640, 480);
            // Equal even though the channel (1 against 2) and the image size (640x480 against 0x0)
            // differ.
            Assert.Equal(camera, new DataStorage.CameraInfo("Entrance", "cam1", "http://camera.local", 2, "user", "pass", 0, 0));
            // A different password makes the cameras unequal.
            Assert.NotEqual(camera, new DataStorage.CameraInfo("Entrance", "cam1", "http://camera.local", 1, "user", "other", 640, 480));
        }

        [Fact]
        public void SaveXMLFileWritesTheSettingsFile()
        {
            DataStorage storage = Store.Fresh();
            // A new GUID folder under the temp path for each run keeps the real settings folder
            // untouched; the finally block removes it.
            ConfToolGlobals.ConfigurationPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                DataStorage.ServerInfo server = storage.AddServer("vms1", "admin", "secret", AuthenticationType.Basic);
                DataStorage.CameraInfo camera = new DataStorage.CameraInfo("Entrance", "cam1", "http://camera.local", 1, "service", "", 640, 480);
                storage.AddConnection("On", true, "Hall", camera, server, new DataStorage.TransactSourceInfo("Till 1", "src1", "5001"));
                // A connection with no camera, server or source, marked inactive.
                storage.AddConnection("Off", false, "Yard", null, null, null);

                storage.SaveXMLFile();
                XElement settings = XDocument.Load(Path.Combine(ConfToolGlobals.ConfigurationPath, ConfToolGlobals.ConfigurationFile)).Root;
                string guid = settings.Element("analytics_server_guid").Value;
                Assert.Equal("AnalyticsSettings", settings.Name.LocalName);
                Assert.True(Guid.TryParse(guid, out _));
                // Active connections are written under Connections and inactive ones under
                // DisabledConnections.
                Assert.Equal(new[] { "On" }, settings.Element("Connections").Elements("Connection").Select(c => c.Attribute("name").Value));
                Assert.Equal(new[] { "Off" }, settings.Element("DisabledConnections").Elements("Connection").Select(c => c.Attribute("name").Value));
                string password = settings.Element("Servers").Element("Server").Element("image_server_password").Value;
                Assert.NotEqual("", password);
                // The server password is written as non-empty text that does not contain the plain
                // password.
                Assert.DoesNotContain("secret", password);
                XElement on = settings.Element("Connections").Element("Connection");
                // An empty camera password is written as empty.
                Assert.Equal("", on.Element("camera_pass").Value);
                Assert.Equal("5001", on.Element("transact_port").Value);
                // The licence elements are left out while they are unset; they appear only after
                // the setters below are used.
                Assert.Null(settings.Element("Connections").Element("connection_license_key"));
                Assert.Null(settings.Element("Connections").Element("software_license_code"));

                storage.ConnectionLicenseKey = "connection key";
                storage.SoftwareLicenseCode = "software code";
                storage.SaveXMLFile();
                settings = XDocument.Load(Path.Combine(ConfToolGlobals.ConfigurationPath, ConfToolGlobals.ConfigurationFile)).Root;
                // The analytics server GUID stays the same across saves.
                Assert.Equal(guid, settings.Element("analytics_server_guid").Value);
                Assert.Equal("connection key", settings.Element("Connections").Element("connection_license_key").Value);
                Assert.Equal("software code", settings.Element("Connections").Element("software_license_code").Value);
            }
            finally
            {
                Directory.Delete(ConfToolGlobals.ConfigurationPath, true);
            }
        }

        [Fact]
        public void ReadListItemsGivesTheLinesThenNull()
        {
            DataStorage storage = Store.Fresh();
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "first\nsecond\n");
                string[] items = storage.ReadListItems(file);
                // The returned array is longer than the file, and the entry after the last line is
                // null: two lines give "first", "second", null.
                Assert.Equal(new[] { "first", "second", null }, items.Take(3));

                File.WriteAllLines(file, Enumerable.Range(0, 1500).Select(n => "line" + n));
                items = storage.ReadListItems(file);
                // With 1500 lines, index 1499 holds the last line and index 1500 is null.
                Assert.Equal("line1499", items[1499]);
                Assert.Null(items[1500]);
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, ReadListItems returns null.
            Assert.Null(storage.ReadListItems(file));
        }

        [Fact]
        public void ServerThatCannotBeReachedIsNotConnected()
        {
            DataStorage storage = Store.Fresh();
            DataStorage.ServerInfo server = storage.AddServer("localhost:18099", "admin", "secret", AuthenticationType.Basic);

            // Connect to a port where nothing answers returns without throwing.
            server.Connect();

            Assert.False(server.IsConnected);
            Assert.Empty(server.CameraInfos);
            // ToString gives the host followed by " - [" and the not-connected text from
            // Resources, then "]".
            Assert.Equal("localhost:18099 - [" + Resources.ServerNotConnected + "]", server.ToString());
        }
    }
}
