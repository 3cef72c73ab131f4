/*
 * Bundles three injected instrumentation components behind one call, so a caller instruments a
 * page once instead of calling each component. It keeps no state beyond those components, and each
 * Instrument call passes the same script site to all three.
 */
using ElviRa.Profile;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models {
    /// <summary>
    /// Registers the user metrics, remote feature and feature guidance scripts, in that order, on
    /// one script site.
    /// </summary>
    public class ClientInstrumentationService {
        private readonly UserMetricsPerRequestInstrumentation _userMetricsPerRequest;
        private readonly RemoteFeaturesInstrumentation _remoteFeatures;
        private readonly FeatureGuidanceInstrumentation _featureGuidance;

        /// <summary>
        /// The components are stored as given and none is checked for null, so a missing one fails
        /// only when Instrument runs.
        /// </summary>
        public ClientInstrumentationService(UserMetricsPerRequestInstrumentation userMetricsPerRequest, RemoteFeaturesInstrumentation remoteFeatures, FeatureGuidanceInstrumentation featureGuidance) {
            _userMetricsPerRequest = userMetricsPerRequest;
            _remoteFeatures = remoteFeatures;
            _featureGuidance = featureGuidance;
        }

        public void Instrument(IScriptSite scriptSite) {
            _userMetricsPerRequest.Instrument(scriptSite);
            _remoteFeatures.Instrument(scriptSite);
            _featureGuidance.Instrument(scriptSite);
        }
    }
}
