// Stand-in for the video management server client library's VideoOS.Common.Proxy.Server.AuthenticationType.

namespace VideoOS.Common.Proxy.Server
{
    /// <summary>
    /// How a client logs in to the server.
    /// </summary>
    public enum AuthenticationType
    {
        Basic,
        Windows,
        WindowsDefault
    }
}
