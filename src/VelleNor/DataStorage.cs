/*
 * Keeps the program's in-memory settings in one shared instance. These are a list of servers, each
 * with cameras and transaction sources, a list of named connections that link a camera, a server
 * and a transaction source, and license strings and an analytics server GUID. Most setters on the
 * store and its nested types raise the shared Updated flag, which tells callers that unsaved edits
 * exist. Changing a server's credentials calls ResetConnection, which drops the cached camera and
 * transaction-source lists so the next read rebuilds them after Connect. UpdateTransactSources
 * reads the transaction plugin port from the server's system information, then queries the admin
 * web service for the analytics provider's sources. SaveXMLFile writes servers, active connections
 * and disabled connections to one XML file and encrypts passwords before writing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Vcs.RcpPlus;
using VideoOS.Common.Proxy.Server;
using VideoOS.Sdk.SystemInformation;
using VideoOS.Transact.Webservice;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using VelleNor.Configuration.Properties;

namespace VelleNor
{
    /// <summary>
    /// Singleton: the constructor is protected, so code outside subclasses reaches it only through
    /// GetInstance, which creates and initializes it on the first call. The two ArrayLists are
    /// untyped, and the loops below cast every element to ServerInfo or ConnectionInfo, so any
    /// other object placed in them makes those loops throw InvalidCastException.
    /// </summary>
    public class DataStorage
    {
        /// <summary>
        /// Holds ServerInfo entries; FindServer, GetServerCount and SaveXMLFile all cast each
        /// element to ServerInfo.
        /// </summary>
        private ArrayList _servers = new ArrayList();
        /// <summary>
        /// Holds both active and inactive ConnectionInfo entries; SaveXMLFile sorts them into two
        /// XML sections by their Active flag.
        /// </summary>
        private ArrayList _connections = new ArrayList();
        private string _LicenseKey;
		/// <summary>
		/// Starts as an empty string rather than null, so SaveXMLFile's comparisons with "" skip
		/// the license element when nothing was set.
		/// </summary>
		private string _clk = "";
        private string _slc = "";
        private int _AllowedConnections;
        private string _analyticserverguid;
        private bool _updated;
        /// <summary>
        /// The setter marks the singleton as updated before storing. Because this object is the
        /// singleton whenever it came from GetInstance, the flag lands on this same object.
        /// </summary>
        public string SoftwareLicenseCode
        {
            set
            {
                GetInstance().Updated = true;
                _slc = value;
            }
            get
            {
                return _slc;
            }
        }
		public string ConnectionLicenseKey
        {
            set
            {
                GetInstance().Updated = true;
                _clk = value;
            }
            get
            {
                return _clk;
            }
        }
        public string LicenseKey
        {
            set
            {
                GetInstance().Updated = true;
                _LicenseKey = value;
            }
            get
            {
                return _LicenseKey;
            }
        }
        public int AllowedConnections
        {
            set
            {
                GetInstance().Updated = true;
                _AllowedConnections = value;
            }
            get
            {
                return _AllowedConnections;
            }
        }
        public string Analyticserverguid
        {
            set
            {
                GetInstance().Updated = true;
                _analyticserverguid = value;
            }
            get
            {
                return _analyticserverguid;
            }
        }

        /// <summary>
        /// Plain flag. The setters below and the add and remove methods set it to true; in the
        /// shown code, only Initialize sets it back to false.
        /// </summary>
        public bool Updated
        {
            set { _updated = value; }
            get { return _updated; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding through it skips AddServer's duplicate
        /// check and does not set Updated.
        /// </summary>
        public ArrayList Servers
        {
            get { return _servers; }
        }

        /// <summary>
        /// Also the live list; the same caveats as Servers apply.
        /// </summary>
        public ArrayList Connections
        {
            get { return _connections; }
        }

        #region Class Camera

        /// <summary>
        /// Camera entry with access details and a lazily built RcpClient. The setters of Name, Id,
        /// Url, Channel, User and Pass discard the cached client, so the next RcpClient read
        /// rebuilds it from the new values. Only Name and Id also set the store's Updated flag.
        /// </summary>
        public class CameraInfo
        {
            private string _name;
            private string _id;
            private string _url;
            /// <summary>
            /// Defaults to channel 0; the constructor overwrites it.
            /// </summary>
            private UInt16 _channel = 0;
            private string _user = "";
            private string _pass = "";
            private int _imageWidth;
            private int _imageHeight;

            private int _version = 0;



            public string Name
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    // Clearing the cached client forces the RcpClient getter to build a new one on
                    // its next read.
                    _client = null;
                    _name = value;
                }
                get { return _name; }
            }

            public string Id
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    _client = null;
                    _id = value;
                }
                get { return _id; }
            }

            /// <summary>
            /// Unlike Name and Id, this setter and the other access-detail setters do not set
            /// Updated.
            /// </summary>
            public string Url
            {
                set
                {
                    _client = null;
                    _url = value;
                }
                get { return _url; }
            }

            public UInt16 Channel
            {
                set
                {
                    _client = null;
                    _channel = value;
                }
                get { return _channel; }
            }

            public string User
            {
                set
                {
                    _client = null;
                    _user = value;
                }
                get { return _user; }
            }

            public string Pass
            {
                set
                {
                    _client = null;
                    _pass = value;
                }
                get { return _pass; }
            }

            /// <summary>
            /// The image size is not part of the RcpClient access string, so changing it leaves the
            /// cached client in place.
            /// </summary>
            public int ImageWidth {
                set
                {
                    _imageWidth = value;
                }
                get { return _imageWidth; }
            }

            public int ImageHeight
            {
                set
                {
                    _imageHeight = value;
                }
                get { return _imageHeight; }
            }

            /// <summary>
            /// The constructor sets all four editable flags to true; this class only stores them.
            /// </summary>
            public bool UrlEditable { set; get; }
            public bool ChannelEditable { set; get; }
            public bool UserEditable { set; get; }
            public bool PassEditable { set; get; }

            public int Version
            {
                set
                {
                    _version = value;
                }
                get { return _version; }
            }

            private RcpClient _client = null;

            public RcpClient RcpClient
            {
                get
                {
                    if (_client == null)
                    {
                        // With no Url, nothing is cached, so a later read after Url is set will
                        // still build the client.
                        if (String.IsNullOrEmpty(_url))
                            return null;
                        String accesspoint = _user + (String.IsNullOrEmpty(_pass) ? "" : ":" + _pass) + "@" + _url.Replace("http://", "");
                        // The client is created once and reused until one of the access-detail
                        // setters clears it.
                        _client = new RcpClient(accesspoint, 0, _channel);
                    }

                    return _client;
                }
            }

            public CameraInfo(string name, string id, string url, UInt16 channel, string user, string pass, int imageWidth, int imageHeight)
            {
                _name = name;
                _id = id;
                _url = url;
                _channel = channel;
                _user = user;
                _pass = pass;
                _imageWidth = imageWidth;
                _imageHeight = imageHeight;
                UrlEditable = true;
                ChannelEditable = true;
                UserEditable = true;
                PassEditable = true;
            }

            /// <summary>
            /// Compares Name, Id, Url, User and Pass only; Channel, image size and Version are
            /// ignored. So two cameras on different channels of the same Url with the same
            /// credentials count as equal. Objects of any other type, and null, give false.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is CameraInfo)
                {
                    CameraInfo otherCam = obj as CameraInfo;
                    return Name == otherCam.Name && Id == otherCam.Id && Url == otherCam.Url && User == otherCam.User && Pass == otherCam.Pass;
                }
                else
                {
                    return false;
                }
            }

            public override String ToString()
            {
                return Name;
            }
        }

        #endregion

        #region Class TransactionSource

        /// <summary>
        /// Holder for one transaction source as read from the admin web service;
        /// UpdateTransactSources fills it and WriteConnection saves it.
        /// </summary>
        public class TransactSourceInfo
        {
            /// <summary>
            /// The transaction source name. This is used for display purposes.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The transaction source id. This is used for saving the mapping between a transaction source and a connection.
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// The port number parsed from the transaction source configuration. This is not always correct (if there are multiple sources that have the same configuration),
            /// however, as the port number is only a suggestion in the UI that can be modified the user, we never use this value for processing.
            /// </summary>
            public string Port { get; set; }

            /// <summary>
            /// The Transaction source info constructor.
            /// </summary>
            /// <param name="name">The transaction source name. This is used for display purposes.</param>
            /// <param name="id">The transaction source id. This is used for saving the mapping between a transaction source and a connection.</param>
            /// <param name="port">The port number parsed from the transaction source configuration. This is not always correct (if there are multiple sources that have the same configuration),
            /// however, as the port number is only a suggestion in the UI that can be modified by the user, we never use this value for processing.</param>
            public TransactSourceInfo(string name, string id, string port)
            {
                Name = name;
                Id = id;
                Port = port;
            }

            /// <summary>
            /// Equal when Name, Id and Port all match. A null argument or another type fails the
            /// as-cast and gives false.
            /// </summary>
            public override bool Equals(object obj)
            {
                TransactSourceInfo sourceInfo = obj as TransactSourceInfo;
                if (sourceInfo == null)
                    return false;
                return Name == sourceInfo.Name && Id == sourceInfo.Id && Port == sourceInfo.Port;
            }

            public override String ToString()
            {
                return Name;
            }     
        }

        /// <summary>
        /// Transact exception encapsulates exception related to transact source
        /// </summary>
        public class TransactSourceException : Exception
        {
            /// <summary>
            /// UpdateTransactSources and GetTransactPort throw this; both the TransactSources
            /// getter and ConnectAndUpdate catch it and discard it.
            /// </summary>
            public TransactSourceException(string message) : base(message)
            {

            }
        }

        #endregion Class TransactionSource

        #region Class Server

        /// <summary>
        /// One server with its credentials, its current SystemInfo and two caches that are built
        /// lazily. The Host, User, Password and Authentication setters all call ResetConnection, so
        /// a changed credential takes effect only after Connect runs again.
        /// </summary>
        public class ServerInfo
        {
            private string _host;
            private string _user;
            private string _password;
            private AuthenticationType _authentication;
            /// <summary>
            /// Starts as an unconnected SystemInfo so IsConnected can be read before Connect.
            /// Connect replaces this object.
            /// </summary>
            private SystemInfo _systemInfo = new SystemInfo();

            /// <summary>
            /// Null means the list has not been built yet. CameraInfos builds it on first read, and
            /// ResetConnection sets it back to null.
            /// </summary>
            private List<CameraInfo> _cameraInfos = null;

            private List<TransactSourceInfo> _transactSources = null;

            public string Host
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    this.ResetConnection();
                    // Trim is called on the value, so a null host throws NullReferenceException
                    // after Updated and ResetConnection have already run.
                    _host = value.Trim();
                }
                get { return _host; }
            }

            public string User
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    this.ResetConnection();
                    _user = value.Trim();
                }
                get { return _user; }
            }

            /// <summary>
            /// Stored without Trim, unlike Host and User, so leading and trailing spaces in a
            /// password are kept.
            /// </summary>
            public string Password
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    this.ResetConnection();
                    _password = value;
                }
                get { return _password; }
            }

            public AuthenticationType Authentication
            {
                set 
                {
                    DataStorage.GetInstance().Updated = true;
                    this.ResetConnection();
                    _authentication = value;
                }
                get { return _authentication; }
            }

            public bool IsConnected
            {
                get
                {
                    // Reflects the current SystemInfo, which Connect replaces; a failed Connect
                    // leaves this false.
                    return _systemInfo.IsConnected;
                }
            }

            /// <summary>
            /// The first read builds one CameraInfo per camera in SystemInfo. Each gets the
            /// server's name and id with an empty Url, channel 0, empty credentials and a zero
            /// image size, which callers fill in later. If the server is not connected at that
            /// moment, the empty list is still cached. It stays empty until ResetConnection clears
            /// it, for example through Connect.
            /// </summary>
            public List<CameraInfo> CameraInfos
            {
                get
                {
                    if (_cameraInfos == null)
                    {
                        _cameraInfos = new List<CameraInfo>();
                        lock (_cameraInfos)
                        {

							if (this.IsConnected)
							{
								foreach (Camera camera in _systemInfo.Cameras)
								{
                                    _cameraInfos.Add(new CameraInfo(camera.Name, camera.Id, "", 0, "", "", 0, 0));
								}
							}
                        }

                        return _cameraInfos;
                    }
                    else
                    {
                        lock (_cameraInfos)
                        {
                            return _cameraInfos;
                        }
                    }
                }
            }

            /// <summary>
            /// The transact sources configured for this server.
            /// </summary>
            public List<TransactSourceInfo> TransactSources
            {
                get
                {
                    if (_transactSources == null)
                    {
                        try
                        {
                            // UpdateTransactSources allocates the list before it can throw. After
                            // a failed first read, the cached list is therefore left empty, and
                            // later reads return it without retrying until ResetConnection clears
                            // it.
                            UpdateTransactSources();
                        }
                        catch (TransactSourceException)
                        {
                            // exception ignored - the field will be null if the call throws
                        }

                        // returning null here should be ok - it doesn't matter if TransactSources is an empty list or null
                        return _transactSources;
                    }
                    else
                    {
                        lock (_transactSources)
                        {
                            return _transactSources;
                        }
                    }
                } 
            }

            /// <summary>
            /// Exposes the current SystemInfo object. Connect swaps in a new one, so a reference
            /// kept across Connect still points to the old object.
            /// </summary>
            public SystemInfo SystemInfo
            {
                get
                {
                    return _systemInfo;
                }
            }

            /// <summary>
            /// Trims host and user but does not connect and does not set Updated; AddServer sets
            /// the flag when it stores the new server.
            /// </summary>
            public ServerInfo(string server, string user, string password, AuthenticationType authentication)
            {
                _host = server.Trim();
                _user = user.Trim();
                _password = password;
                _authentication = authentication;
            }

            /// <summary>
            /// Display label: a disconnected server shows as the host followed by " - [" and the
            /// not-connected resource text.
            /// </summary>
            public override string ToString()
            {
                if (!IsConnected)
                {
                    return String.Format("{0} - [{1}]", Host, Resources.ServerNotConnected);
                }
                else
                {
                    return Host;
                }
            }

            /// <summary>
            /// Linear search by id over the live cameras in SystemInfo. Returns null when the
            /// server is not connected or no camera matches.
            /// </summary>
            public Camera GetCamera(string cameraId)
            {
                if (this.IsConnected)
                {
                    foreach (Camera camera in _systemInfo.Cameras)
                    {
                        if (camera.Id == cameraId)
                            return camera;
                    }
                }
                return null;
            }

            /// <summary>
            /// Marks the current SystemInfo invalid and drops both caches, so the next CameraInfos
            /// or TransactSources read rebuilds from whatever SystemInfo is current. Every
            /// credential setter calls it, and so does Connect.
            /// </summary>
            public void ResetConnection()
            {
                lock (_systemInfo)
                {
                    _systemInfo.Invalidated = true;
                }
                if (_cameraInfos != null)
                {
                    lock (_cameraInfos)
                    {
                        _cameraInfos = null;
                    }
                }
                if (_transactSources != null)
                {
                    lock (_transactSources)
                    {
                        _transactSources = null;
                    }
                }
            }

            /// <summary>
            /// Connects, then refreshes the transaction sources. If Connect fails, IsConnected
            /// stays false and UpdateTransactSources throws a TransactSourceException, which is
            /// discarded here.
            /// </summary>
            public void ConnectAndUpdate()
            {
                Connect();
                try
                {
                    UpdateTransactSources();
                }
                catch (TransactSourceException)
                {
                    // exception ignored - the field will be null if the call throws
                }
            }


            /// <summary>
            /// Clears the caches, replaces SystemInfo with a fresh object and connects it with the
            /// stored credentials. Any exception from the connect call is discarded, so callers
            /// must check IsConnected to learn the outcome.
            /// </summary>
            public void Connect()
            {
                lock (_systemInfo)
                {
                    ResetConnection();
                    _systemInfo = new SystemInfo();
                    lock (_systemInfo)
                    {
                        try
                        {
                           _systemInfo.Connect(_host, _user, _password, _authentication);
                        }
                        catch (Exception)
                        {
                            // if connection is not OK, no problem -> IsConnected = false
                        }
                    }
                }
            }

            #region Transact

            // used for updating transaction sources
            public void UpdateTransactSources()
            {
                // Rebuilds the cached list in place: it is allocated if missing, cleared, then
                // filled. The steps run in this order: connection check, then port lookup, then
                // web service calls. A failure leaves the list empty, or partly filled if it
                // happens partway through the source loop.
                if (_transactSources == null)
                {
                    _transactSources = new List<TransactSourceInfo>();
                }

                // clear the source list
                // the sources will be taken from the domain maanger
                lock (_transactSources)
                {
                    _transactSources.Clear();
                    
                    // check if we have connection to the server
                    if (this.IsConnected == false)
                    {
                        throw new TransactSourceException(Resources.ServerConnectionFailed);
                    }

                    // Throws TransactSourceException when no transaction plugin port is found;
                    // that exception leaves before any web service call is made.
                    string transactPort = GetTransactPort(_systemInfo);
                    
                    // build transact endpoint uri
                    Uri serverUri = new Uri(_systemInfo.Url);
                    // The endpoint always uses the http scheme and the host of the server's Url.
                    // For example, host srv01 and port 9000 give srv01:9000 followed by /Admin. An
                    // empty port leaves out the port part, so the default HTTP port is used.
                    string endpoint = "http://" + serverUri.Host + (!string.IsNullOrEmpty(transactPort) ? ":" + transactPort : "") + "/Admin";

                    try
                    {
                        // create transact endpoint
                        var endPointAddress = new EndpointAddress(endpoint);
                        var basicHttpBindingTransact = new BasicHttpBinding();
                        // 2097152 bytes is 2 MiB. A larger response fails and is rethrown below as
                        // a TransactSourceException.
                        basicHttpBindingTransact.MaxReceivedMessageSize = 2097152;
                        var client = new TransactAdminWebServiceClient(basicHttpBindingTransact, endPointAddress);

                        // init transact
                        var token = EncryptTransactID(client.GetId().ToString());

                        // get providers
                        var providers = client.GetProviders(token);
                        // Providers are matched by display name, ignoring case; only sources of
                        // the analytics provider are collected.
                        foreach (var provider in providers)
                        {
                            // get analytics providers
                            if (provider.Name.Equals("Analytics Transact provider", StringComparison.OrdinalIgnoreCase))
                            {
                                var sources = client.GetSourcesForProvider(token, provider.Id);
                                foreach (var source in sources)
                                {
                                    var configuration = client.GetConfiguration(token, source.Id);
                                    // A source whose configuration id is Guid.Empty is skipped
                                    // entirely.
                                    if (configuration.Id != Guid.Empty)
                                    {
                                        var properties = client.GetPropertiesForConfiguration(token, provider.Id, configuration.Id);
                                        // Stays "" when the configuration has no PortNumber
                                        // property; the first PortNumber found is used.
                                        string portNumber = "";
                                        foreach (var property in properties)
                                        {
                                            if (property.Key == "PortNumber")
                                            {
                                                portNumber = property.Value;
                                                break;
                                            }
                                        }
                                        _transactSources.Add(new TransactSourceInfo(source.Name, source.Id.ToString(), portNumber));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Wraps any failure in the web service block, keeping the original message
                        // and adding the resource text formatted with the port that was used.
                        throw new TransactSourceException(e.Message + "\n\n" + String.Format(Resources.TransactErrorMessage, transactPort));
                    }
                }
            }

            /// <summary>
            /// Finds the transaction plugin's port in one of two ways, depending on the server
            /// type. For Access servers it scans the system-info XML for a pluginconfiguration
            /// whose plugin attribute names the transaction plugin. For Standard servers it scans
            /// license data strings for that plugin name and parses the matching ones as XML. In
            /// both cases it returns the port attribute of the first connection node found.
            /// </summary>
            private string GetTransactPort(SystemInfo systemInfo)
            {
                lock (systemInfo)
                {
                    if (systemInfo.ServerType == ServerTypes.Access)
                    {
                        // method used for Enterprise and Professional above 10.5
                        XmlDocument document = (XmlDocument)systemInfo.GetSystemInfoXml();
                        if (document == null)
                        {
                            throw new TransactSourceException(Resources.ServerConnectionFailed);
                        }
                        // The * step matches any child element of methodresponse, so the path does
                        // not depend on that element's name.
                        XmlNodeList pluginConfigurations = document.SelectNodes("/methodresponse/*/pluginconfigurations/pluginconfiguration");
                        foreach (XmlNode node in pluginConfigurations)
                        {
                            XmlAttribute attributePlugin = node.Attributes["plugin"];
                            // Compared exactly and case-sensitively; an entry with a different
                            // plugin value is skipped.
                            if (attributePlugin != null && attributePlugin.Value.Equals("VideoOS.RemoteClient.Plugin.Transact\\TransactPlugin"))
                            {
                                var connection = node.SelectSingleNode("transactplugin/connections/connection");
                                if (connection != null)
                                {
                                    return connection.Attributes["port"].Value;
                                }
                            }
                        }
                    }
                    else if (systemInfo.ServerType == ServerTypes.Standard)
                    {
                        // Method used for Basic
                        ConfigurationInfo configurationInfo = systemInfo.ConfigurationInfo;
                        if (configurationInfo == null)
                        {
                            throw new TransactSourceException(Resources.ServerConnectionFailed);
                        }
                        foreach (LicenseInfo licenseInfo in configurationInfo.Licenses)
                        {
                            // The substring test means only matching license entries are parsed.
                            // Malformed XML in such an entry throws XmlException, not
                            // TransactSourceException.
                            if (licenseInfo.Data.Contains("VideoOS.RemoteClient.Plugin.Transact\\TransactPlugin"))
                            {
                                var doc = new XmlDocument();
                                doc.LoadXml(licenseInfo.Data);
                                var connection = doc.SelectSingleNode("pluginconfiguration/transactplugin/connections/connection");
                                if (connection != null)
                                {
                                    return connection.Attributes["port"].Value;
                                }
                            }
                        }
                    }

                    // Reached when the server type is neither Access nor Standard, or when no
                    // matching entry had a connection node.
                    throw new TransactSourceException(Resources.TestTransactionProviderNoPluginInfo);
                }
            }

            /// <summary>
            /// Returns the MD5 digest of the UTF-8 bytes of the id, Base64-encoded. The 16-byte
            /// digest always gives a 24-character string ending in two padding characters. The
            /// result is passed as the token to every later admin web service call.
            /// </summary>
            private string EncryptTransactID(string id)
            {
                var md5 = new MD5CryptoServiceProvider();
                var ba = Encoding.UTF8.GetBytes(id);
                var hash = md5.ComputeHash(ba);
                md5.Clear();
                return Convert.ToBase64String(hash);
            }
            #endregion
        }
        #endregion

        #region Class Connection and VCA Version

        #region VcaVersion

        /// <summary>
        /// Each member is a distinct bit, so values combine; for example, MotionPlus | Iva30 is
        /// 0x9, and None (0) means no bits are set.
        /// </summary>
        [Flags]
        public enum VcaVersion
        {
            None                   = 0,
            MotionPlus             = 0x1,
            Ivmd10                 = 0x2,
            Ivmd20                 = 0x4,
            Iva30                  = 0x8,
            Iva35                  = 0x10,
            UnknownVca             = 0x20
        }

        #endregion

        /// <summary>
        /// A named connection that links a camera, a server and a transaction source, with a
        /// location and an active flag. Every setter raises the store's Updated flag.
        /// </summary>
        public class ConnectionInfo
        {
            private string _name;
            private bool _active;
            private string _location;
            private CameraInfo _cameraInfo;
            private ServerInfo _serverInfo;
            private TransactSourceInfo _transactSourceInfo;

            public string Name
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    _name = value;
                }
                get
                {
                    return _name;
                }
            }

            public bool Active
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    _active = value;
                }
                get
                {
                    return _active;
                }
            }

            public string Location
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    _location = value;
                }
                get
                {
                    return _location;
                }
            }

            public CameraInfo CameraInfo
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    _cameraInfo = value;
                }
                get
                {
                    return _cameraInfo;
                }
            }

            public ServerInfo ServerInfo
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    // The old camera belonged to the previous server, so it is dropped; the
                    // transaction source is kept.
                    _cameraInfo = null;
                    _serverInfo = value;
                }
                get
                {
                    return _serverInfo;
                }
            }

            /// <summary>
            /// The Transaction Source info.
            /// </summary>
            public TransactSourceInfo TransactSource
            {
                set
                {
                    DataStorage.GetInstance().Updated = true;
                    _transactSourceInfo = value;
                }
                get
                {
                    return _transactSourceInfo;
                }
            }

            /// <summary>
            /// When serverInfo is null, the camera and transaction source arguments are discarded,
            /// so a new connection without a server never holds either.
            /// </summary>
            public ConnectionInfo(string name, bool active, string location, CameraInfo cameraInfo, ServerInfo serverInfo, TransactSourceInfo transactSourceInfo)
            {
                _name = name;
                _active = active;
                _location = location;
                _serverInfo = serverInfo;
                _cameraInfo = serverInfo == null ? null : cameraInfo;
                _transactSourceInfo = serverInfo == null ? null : transactSourceInfo;
            }

            /// <summary>
            /// Returns the live Camera whose id matches the stored CameraInfo. The result is null
            /// if the camera or server is missing, the server is not connected, or no camera has
            /// that id.
            /// </summary>
            public Camera GetCamera()
            {
                if (CameraInfo != null && this.ServerInfo != null && this.ServerInfo.IsConnected)
                {
                    foreach (Camera camera in this.ServerInfo.SystemInfo.Cameras)
                    {
                        if (camera.Id == CameraInfo.Id)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Set once by GetInstance and returned on every later call.
        /// </summary>
        private static DataStorage _instance;

        #endregion

        protected DataStorage()
        {
        }

        /// <summary>
        /// Setting Analyticserverguid through its property raises Updated, so Updated must be reset
        /// after it; reversing the two lines would leave a new store looking modified.
        /// </summary>
        private void Initialize()
        {
            Analyticserverguid = "";
            this.Updated = false;
        }

        /// <summary>
        /// Creates and initializes the instance on the first call; later calls return the same
        /// object.
        /// </summary>
        public static DataStorage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new DataStorage();
                _instance.Initialize();
            }
            return _instance;
        }

        /// <summary>
        /// Exact, case-sensitive match against the trimmed Host, returning the first match. The
        /// name argument is not trimmed, so " srv" will not match a host stored as "srv".
        /// </summary>
        public ServerInfo FindServer(String name)
        {
            foreach (ServerInfo serverInfo in _servers)
            {
                if (serverInfo.Host == name)
                {
                    return serverInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts every entry whose Host equals the name; AddServer never adds a second one, but
        /// the live Servers list can hold duplicates.
        /// </summary>
        public int GetServerCount(string name)
        {
            int retVal = 0;
            foreach (ServerInfo serverInfo in _servers)
            {
                if (serverInfo.Host == name)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns null and changes nothing when the host already exists; Updated is set only when
        /// a server is added.
        /// </summary>
        public ServerInfo AddServer(string server, string user, string password, AuthenticationType authentication)
        {
            // always selects first matching host! If duplicates are wanted use GetServerCount() first
            if (FindServer(server) == null)
            {
                Updated = true;
                ServerInfo serverInfo = new ServerInfo(server, user, password, authentication);

                _servers.Add(serverInfo);
                return serverInfo;
            }
            return null;
        }

        public void RemoveServer(String name)
        {
            // When no server matches, FindServer returns null and ArrayList.Remove(null) removes
            // nothing; Updated is still set.
            _servers.Remove(FindServer(name));
            Updated = true;
        }

        /// <summary>
        /// The same lookup as FindServer, but by connection Name: exact match, first hit wins.
        /// </summary>
        public ConnectionInfo FindConnection(String name)
        {
            foreach (ConnectionInfo connectionInfo in _connections)
            {
                if (connectionInfo.Name == name)
                {
                    return connectionInfo;
                }
            }

            return null;
        }

        public int GetConnectionCount(string name)
        {
            int retVal = 0;
            foreach (ConnectionInfo connectionInfo in _connections)
            {
                if (connectionInfo.Name == name)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when the name already exists. The ConnectionInfo constructor drops the
        /// camera and transaction source if serverInfo is null.
        /// </summary>
        public ConnectionInfo AddConnection(string name, bool active, string location, CameraInfo cameraInfo, ServerInfo serverInfo, TransactSourceInfo transactSourceInfo)
        {
            // always selects first matching name! If duplicates are wanted use GetConnectionCount() first
            if (FindConnection(name) == null)
            {
                Updated = true;
                ConnectionInfo connectionInfo = new ConnectionInfo(name, active, location, cameraInfo, serverInfo, transactSourceInfo);

                _connections.Add(connectionInfo);
                return connectionInfo;
            }
            return null;
        }

        public void RemoveConnection(String name)
        {
            // A name that matches nothing removes nothing, but still sets Updated.
            _connections.Remove(FindConnection(name));
            Updated = true;
        }

        /// <summary>
        /// Counts connections with Active true; these are the ones SaveXMLFile writes under
        /// Connections.
        /// </summary>
        public int GetActiveConnectionCount()
        {
            int retVal = 0;
            foreach (ConnectionInfo connectionInfo in _connections)
            {
                if (connectionInfo.Active)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns an array of at least 1000 slots with lines first, then null; the array grows
        /// for longer files. Returns null when the file does not exist.
        /// </summary>
        public string[] ReadListItems(string filename)
        {
            // The array doubles each time it fills. For a 2500-line file it grows from 1000 to
            // 2000 to 4000 slots, and slots 2500 to 3999 are null. The terminating null stored in
            // slot i ends the loop, and an existing empty file gives null in slot 0.
            string[] sl = new string[1000];

            if (File.Exists(filename) == true)
            {
                int i = 0;
                using (StreamReader sr = File.OpenText(filename))
                {
                    sl[i] = sr.ReadLine();
                    while (sl[i] != null)
                    {
                        i++;
                        if (i == sl.Length)
                        {
                            Array.Resize(ref sl, sl.Length * 2);
                        }
                        sl[i] = sr.ReadLine();
                    }
                }
                return sl;
            }
            return null;
        }

        /// <summary>
        /// First creates the directory and checks that the file can be created, then deletes it. A
        /// failure here shows a message box and returns before anything is written. Errors during
        /// writing also show a message box and can leave a partial file.
        /// </summary>
        public void SaveXMLFile()
        {
            string xmlOutput = "";
            try
            {
                System.IO.Directory.CreateDirectory(ConfToolGlobals.ConfigurationPath);
                xmlOutput = System.IO.Path.Combine(ConfToolGlobals.ConfigurationPath, ConfToolGlobals.ConfigurationFile);
                using (System.IO.StreamWriter fileStream = System.IO.File.CreateText(xmlOutput))
                {}
                System.IO.File.Delete(xmlOutput);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return;
            }

            // A null encoding makes XmlTextWriter write UTF-8 without an encoding attribute in the
            // declaration.
            XmlTextWriter tw = new XmlTextWriter(xmlOutput, null);
            try
            {
                tw.Formatting = Formatting.Indented;
                tw.WriteStartDocument();
                tw.WriteStartElement("AnalyticsSettings");
                // A GUID is generated on the first save and stored through the property, which
                // raises Updated; later saves reuse it.
                if (Analyticserverguid == "")
                {
                    Analyticserverguid = Guid.NewGuid().ToString();
                }
                tw.WriteElementString("analytics_server_guid", Analyticserverguid);
                tw.WriteStartElement("Servers");

                foreach (ServerInfo serverInfo in _servers)
                {
                    SaveServer(tw, serverInfo);
                }

                tw.WriteEndElement();

                tw.WriteStartElement("Connections");
                // License elements are written only when non-empty, and they come before the
                // connection entries inside Connections.
                if (ConnectionLicenseKey != "")
                {
                    tw.WriteElementString("connection_license_key", ConnectionLicenseKey);
                }
                if (SoftwareLicenseCode != "")
                {
                    tw.WriteElementString("software_license_code", SoftwareLicenseCode);
                }

                // Two passes over the same list: active connections go under Connections and
                // inactive ones under DisabledConnections, each in list order.
                foreach (ConnectionInfo connectionInfo in _connections)
                {
                    if (connectionInfo.Active == true)
                    {
                        WriteConnection(tw, connectionInfo);
                    }
                }

                tw.WriteEndElement();

                tw.WriteStartElement("DisabledConnections");

                foreach (ConnectionInfo connectionInfo in _connections)
                {
                    if (connectionInfo.Active == false)
                    {
                        WriteConnection(tw, connectionInfo);
                    }
                }

                tw.WriteEndElement();
                tw.WriteEndDocument();

                // Flushes and closes the writer so the file is complete and released on success.
                tw.Flush();
                tw.Close();
            }
            catch (Exception exc)
            {
                // Closing on error releases the file before the message box is shown.
                tw.Close();
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Writes server fields as child elements of whatever element is open. SaveServer and
        /// WriteConnection both call it, so each connection carries its own copy of its server's
        /// details. A non-empty password is encrypted with the shared key, and an empty one is
        /// written as empty. An authentication value other than the three listed writes no
        /// authentication element.
        /// </summary>
        private void SaveServerInfo(XmlTextWriter tw, ServerInfo serverInfo)
        {
            tw.WriteElementString("image_server_url", serverInfo.Host);
            tw.WriteElementString("image_server_userid", serverInfo.User);

            string encryptedPassword;
            if (serverInfo.Password != "")
            {
                VideoOS.SDK.Crypto crypto = new VideoOS.SDK.Crypto();
                encryptedPassword = crypto.Encrypt(serverInfo.Password, ConfToolGlobals.EncryptionKey);
            }
            else
            {
                encryptedPassword = "";
            }
            tw.WriteElementString("image_server_password", encryptedPassword);

            switch (serverInfo.Authentication)
            {
                case AuthenticationType.Basic:
                    tw.WriteElementString("image_server_authentication", "Basic");
                    break;
                case AuthenticationType.Windows:
                    tw.WriteElementString("image_server_authentication", "Windows");
                    break;
                case AuthenticationType.WindowsDefault:
                    tw.WriteElementString("image_server_authentication", "WindowsDefault");
                    break;
            }
        }

        /// <summary>
        /// Wraps one server's fields in a Server element under Servers.
        /// </summary>
        private void SaveServer(XmlTextWriter tw, ServerInfo serverInfo)
        {
            tw.WriteStartElement("Server");
            SaveServerInfo(tw, serverInfo);
            tw.WriteEndElement();
        }

        /// <summary>
        /// Write the Connection to the output stream.
        /// </summary>
        /// <param name="tw">The XmlTextWriter to write to.</param>
        /// <param name="connectioninfo">The Connection to write.</param>
        public void WriteConnection(XmlTextWriter tw, ConnectionInfo connectioninfo)
        {
            // The name goes in an attribute; camera fields are written only when a camera is set,
            // and the location is always written.
            tw.WriteStartElement("Connection");
            tw.WriteAttributeString("name", connectioninfo.Name);
            if (connectioninfo.CameraInfo != null)
            {
                string encryptedPassword = "";
                // The camera password is encrypted the same way as server passwords, and an empty
                // password is written as an empty element.
                if (connectioninfo.CameraInfo.Pass != "")
                {
                    VideoOS.SDK.Crypto crypto = new VideoOS.SDK.Crypto();
                    encryptedPassword = crypto.Encrypt(connectioninfo.CameraInfo.Pass, ConfToolGlobals.EncryptionKey);
                }
                tw.WriteElementString("camera_guid", connectioninfo.CameraInfo.Id);
                tw.WriteElementString("camera_name", connectioninfo.CameraInfo.Name);
                tw.WriteElementString("camera_url", connectioninfo.CameraInfo.Url);
                // Channel and image size are written as decimal strings.
                tw.WriteElementString("channel_id", connectioninfo.CameraInfo.Channel.ToString());
                tw.WriteElementString("camera_user", connectioninfo.CameraInfo.User);
                tw.WriteElementString("camera_pass", encryptedPassword);
                tw.WriteElementString("image_width", connectioninfo.CameraInfo.ImageWidth.ToString());
                tw.WriteElementString("image_height", connectioninfo.CameraInfo.ImageHeight.ToString());
            }
            tw.WriteElementString("camera_location", connectioninfo.Location);

            // The transaction source info consists of the name, the id and the port number
            if (connectioninfo.TransactSource != null)
            {
                // Port is saved as the text read from the server and can be empty.
                tw.WriteElementString("transact_name", connectioninfo.TransactSource.Name);
                tw.WriteElementString("transact_port", connectioninfo.TransactSource.Port);
                tw.WriteElementString("transact_source", connectioninfo.TransactSource.Id);
            }

            // Server details are written after the camera and transaction fields, so the
            // connection's children follow that order in the file.
            if (connectioninfo.ServerInfo != null)
            {
                SaveServerInfo(tw, connectioninfo.ServerInfo);
            }

            tw.WriteEndElement();
        }
    }
}
