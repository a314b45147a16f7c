// Stand-in for the video management server client library's VideoOS.Sdk.SystemInformation: it asks
// the server for its system info over HTTP (GET http://host/systeminfo, with the given credentials)
// and reads the server type, the cameras and the licence data from that XML. The server it talks to
// is the stand-in server program in stubs/StandInServer.
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.Sdk.SystemInformation
{
    public enum ServerTypes
    {
        Access,
        Standard
    }

    public class Camera
    {
        public Camera(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }

    public class LicenseInfo
    {
        public LicenseInfo(string data)
        {
            Data = data;
        }

        /// <summary>
        /// The licence data as the server holds it: text, XML for a plugin's licence.
        /// </summary>
        public string Data { get; private set; }
    }

    public class ConfigurationInfo
    {
        public ConfigurationInfo(List<LicenseInfo> licenses)
        {
            Licenses = licenses;
        }

        public List<LicenseInfo> Licenses { get; private set; }
    }

    public class SystemInfo
    {
        private XmlDocument _document;

        public SystemInfo()
        {
            Cameras = new List<Camera>();
        }

        /// <summary>
        /// Once set, the system info no longer counts as connected.
        /// </summary>
        public bool Invalidated { get; set; }

        public bool IsConnected
        {
            get { return _document != null && !Invalidated; }
        }

        /// <summary>
        /// The server's address, http://host/.
        /// </summary>
        public string Url { get; private set; }

        public ServerTypes ServerType { get; private set; }

        public List<Camera> Cameras { get; private set; }

        public ConfigurationInfo ConfigurationInfo { get; private set; }

        /// <summary>
        /// The system info XML that the server sent; null while not connected.
        /// </summary>
        public XmlDocument GetSystemInfoXml()
        {
            return _document;
        }

        /// <summary>
        /// Fetches the system info from the host, which may carry a port; throws when nothing answers
        /// or the answer is not system info, and then stays not connected.
        /// </summary>
        public void Connect(string host, string user, string password, AuthenticationType authentication)
        {
            string url = "http://" + host + "/";
            XmlDocument document = new XmlDocument();
            using (WebClient client = new WebClient())
            {
                client.Credentials = authentication == AuthenticationType.WindowsDefault ? CredentialCache.DefaultCredentials : new NetworkCredential(user, password);
                document.LoadXml(client.DownloadString(url + "systeminfo"));
            }

            XmlElement info = (XmlElement)document.SelectSingleNode("/methodresponse/systeminfo");
            ServerType = (ServerTypes)Enum.Parse(typeof(ServerTypes), info.GetAttribute("servertype"));
            Cameras = new List<Camera>();
            foreach (XmlElement camera in info.SelectNodes("cameras/camera"))
            {
                Cameras.Add(new Camera(camera.GetAttribute("id"), camera.GetAttribute("name")));
            }
            List<LicenseInfo> licenses = new List<LicenseInfo>();
            foreach (XmlNode license in info.SelectNodes("licenses/license"))
            {
                licenses.Add(new LicenseInfo(license.InnerText));
            }
            ConfigurationInfo = new ConfigurationInfo(licenses);
            Url = url;
            Invalidated = false;
            _document = document;
        }
    }
}
