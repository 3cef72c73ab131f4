/*
 * Builds commit stream view state from app settings and a per-instance config. The stream is
 * available only when both the general and the platform switches are on, and enabled only when the
 * config also turns it on. The stream id falls back from a configured global id, to the
 * environment's instance name, to "_global".
 */
using System.Web;
using ElviRa.Integrations.CommitStreamNew;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// Platform Commit Stream Instance (for both teamrooms) View Model
    /// </summary>
    public class PlatformCommitStreamInstanceViewModel
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both switches are read once per
        /// instance before Available is computed from them.
        /// </summary>
        private readonly bool _isCommitStreamAvailable = Configuration.GetBool("IsCommitStreamEnabled", true);
        private readonly bool _isPlatformCommitStreamAvailable = AppSettings.Platform.CommitStream.Enabled;

        public string StreamId { get; protected set; }
        public bool Available { get; protected set; }
        public bool Enabled { get; protected set; }
        /// <summary>
        /// Resolves "~/" plus the configured proxy path against the application root on every
        /// access.
        /// </summary>
        public string PlatformProxyUrl => VirtualPathUtility.ToAbsolute("~/" + AppSettings.Platform.CommitStream.ProxyUrl);
        public string PlatformUrl => (string)AppSettings.PlatformApiUrl;

        public PlatformCommitStreamInstanceViewModel(PlatformCommitStreamInstanceConfig config)
        {
            StreamId = GetGlobalStreamId();
            Available = _isCommitStreamAvailable && _isPlatformCommitStreamAvailable;
            Enabled = Available && config.enabled;
        }

        private string GetGlobalStreamId()
        {
            // A non-empty configured id wins, then a non-empty instance name; "_global" is used
            // only when both are null or empty.
            string globalStreamId = AppSettings.Platform.CommitStream.GlobalStreamId;
            if (!string.IsNullOrEmpty(globalStreamId)) {
                return globalStreamId;
            }

            string instanceName = Locator.Resolve<IEnvironment>().InstanceName;
            if (!string.IsNullOrEmpty(instanceName))
            {
                return instanceName;
            }

            return "_global";
        }


    }
}
