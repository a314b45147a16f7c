// Stand-in for the video management server and its Transact service, which are not rebuilt here.
// Given a data file (access.xml, standard.xml beside this file), it answers the system-info request of
// the SystemInfo stand-in (GET http://localhost:<port>/systeminfo) with the data file's methodresponse,
// and, where the data file has a transact element, hosts the Transact admin web service at
// http://localhost:<transact port>/Admin over basic HTTP SOAP, the port taken from the Transact plugin's
// connection element. It answers just the five operations that the library calls.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Transact.Webservice;

namespace StandIn
{
    /// <summary>
    /// The operations of ITransactAdminWebService that the library calls, under the same contract name,
    /// so that their actions and messages are those of the full contract.
    /// </summary>
    [ServiceContract(Name = "ITransactAdminWebService")]
    public interface ITransactAdminService
    {
        [OperationContract]
        Guid GetId();

        [OperationContract]
        [FaultContract(typeof(WSTransactFault))]
        WSTransactProvider[] GetProviders(string token);

        [OperationContract]
        [FaultContract(typeof(WSTransactFault))]
        WSTransactSource[] GetSourcesForProvider(string token, Guid providerId);

        [OperationContract]
        [FaultContract(typeof(WSTransactFault))]
        WSTransactConfiguration GetConfiguration(string token, Guid sourceId);

        [OperationContract]
        [FaultContract(typeof(WSTransactFault))]
        WSTransactProperty[] GetPropertiesForConfiguration(string token, Guid providerId, Guid configurationId);
    }

    /// <summary>
    /// Answers from the data file's transact element: provider elements holding source elements (with
    /// the id of their configuration) and configuration elements holding property elements.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TransactAdminService : ITransactAdminService
    {
        private readonly XmlElement _transact;
        private readonly List<string> _tokens = new List<string>();

        public TransactAdminService(XmlElement transact)
        {
            _transact = transact;
        }

        public Guid GetId()
        {
            Guid id = Guid.NewGuid();
            using (MD5 md5 = MD5.Create())
            {
                lock (_tokens)
                {
                    _tokens.Add(Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(id.ToString()))));
                }
            }
            return id;
        }

        public WSTransactProvider[] GetProviders(string token)
        {
            List<WSTransactProvider> providers = new List<WSTransactProvider>();
            foreach (XmlElement provider in Select(token, "provider"))
            {
                providers.Add(new WSTransactProvider { Id = new Guid(provider.GetAttribute("id")), Name = provider.GetAttribute("name") });
            }
            return providers.ToArray();
        }

        public WSTransactSource[] GetSourcesForProvider(string token, Guid providerId)
        {
            List<WSTransactSource> sources = new List<WSTransactSource>();
            foreach (XmlElement source in Select(token, "provider[@id='" + providerId + "']/source"))
            {
                sources.Add(new WSTransactSource { Id = new Guid(source.GetAttribute("id")), Name = source.GetAttribute("name") });
            }
            return sources.ToArray();
        }

        public WSTransactConfiguration GetConfiguration(string token, Guid sourceId)
        {
            foreach (XmlElement source in Select(token, "provider/source[@id='" + sourceId + "']"))
            {
                string configuration = source.GetAttribute("configuration");
                return new WSTransactConfiguration { Id = configuration == "" ? Guid.Empty : new Guid(configuration) };
            }
            throw Fault("No such source.");
        }

        public WSTransactProperty[] GetPropertiesForConfiguration(string token, Guid providerId, Guid configurationId)
        {
            List<WSTransactProperty> properties = new List<WSTransactProperty>();
            foreach (XmlElement property in Select(token, "provider[@id='" + providerId + "']/configuration[@id='" + configurationId + "']/property"))
            {
                properties.Add(new WSTransactProperty { Key = property.GetAttribute("key"), Value = property.GetAttribute("value") });
            }
            return properties.ToArray();
        }

        /// <summary>
        /// Refuses a token that is not the Base64 MD5 of an id handed out by GetId.
        /// </summary>
        private XmlNodeList Select(string token, string path)
        {
            lock (_tokens)
            {
                if (!_tokens.Contains(token))
                {
                    throw Fault("Invalid token.");
                }
            }
            return _transact.SelectNodes(path);
        }

        private static FaultException<WSTransactFault> Fault(string reason)
        {
            return new FaultException<WSTransactFault>(new WSTransactFault(), reason);
        }
    }

    public class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ServiceHost _transactHost;
        private readonly byte[] _systemInfo;

        /// <summary>
        /// Starts the server on the ports that the data file names, bound to localhost only.
        /// </summary>
        public StandInServer(string dataFile)
        {
            XmlDocument data = new XmlDocument();
            data.Load(dataFile);
            _systemInfo = Encoding.UTF8.GetBytes(data.SelectSingleNode("/server/methodresponse").OuterXml);
            _listener.Prefixes.Add("http://localhost:" + data.DocumentElement.GetAttribute("port") + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            XmlElement transact = (XmlElement)data.SelectSingleNode("/server/transact");
            if (transact != null)
            {
                BasicHttpBinding binding = new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact };
                _transactHost = new ServiceHost(new TransactAdminService(transact));
                _transactHost.AddServiceEndpoint(typeof(ITransactAdminService), binding, "http://localhost:" + TransactPort(data) + "/Admin");
                _transactHost.Open();
            }
        }

        /// <summary>
        /// The port of the Transact plugin's connection: in the system info (Access server), else in the
        /// licence data (Standard server).
        /// </summary>
        private static string TransactPort(XmlDocument data)
        {
            const string port = "//transactplugin/connections/connection/@port";
            XmlNode found = data.SelectSingleNode(port);
            foreach (XmlNode license in data.SelectNodes("//license"))
            {
                if (found == null && license.InnerText.Contains("<transactplugin>"))
                {
                    XmlDocument licenseData = new XmlDocument();
                    licenseData.LoadXml(license.InnerText);
                    found = licenseData.SelectSingleNode(port);
                }
            }
            return found.Value;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                if (context.Request.Url.AbsolutePath == "/systeminfo")
                {
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(_systemInfo, 0, _systemInfo.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            if (_transactHost != null)
            {
                _transactHost.Close();
            }
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono StandInServer.exe <data file>");
                Environment.Exit(2);
            }
            using (new StandInServer(args[0]))
            {
                Console.WriteLine("Stand-in server running with " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
