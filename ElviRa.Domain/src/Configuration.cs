/*
 * Exposes one domain flag, read once through Utility.Configuration.GetBool with a default of false
 * and cached in a nullable field.
 */
using ElviRa.Utility;

namespace ElviRa.Domain {
    static class Configuration {
        
        private static bool? _suppressEffectiveStateCalculation;
        public static bool SuppressEffectiveStateCalculation {
            get {
                return (bool)(_suppressEffectiveStateCalculation ?? (_suppressEffectiveStateCalculation = Utility.Configuration.GetBool("ElviRa.Domain.SuppressEffectiveStateCalculation", false)));
            }
        }
        
    }
}
