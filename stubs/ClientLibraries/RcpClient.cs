// Stand-in for the RCP+ device client Vcs.RcpPlus.RcpClient: a plain stand-in that keeps what it is
// given and talks to no device.

namespace Vcs.RcpPlus
{
    public class RcpClient
    {
        public RcpClient(string accessPoint, int options, ushort line)
        {
            AccessPoint = accessPoint;
            Options = options;
            Line = line;
        }

        /// <summary>
        /// The device's address, with the user and password in front: user:pass@host.
        /// </summary>
        public string AccessPoint { get; private set; }

        public int Options { get; private set; }

        /// <summary>
        /// The video line (channel) on the device.
        /// </summary>
        public ushort Line { get; private set; }
    }
}
