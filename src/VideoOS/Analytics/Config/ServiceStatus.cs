/*
 * Lists the states a service can be reported as being in.
 */
namespace VideoOS.Analytics.Config
{
    public enum ServiceStatus
    {
        /// <summary>
        /// As the first member this is 0, the default for unset values.
        /// </summary>
        Unknown,
        Error,
        Stopped,
        Running
    }
}
