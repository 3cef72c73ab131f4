/*
 * Implements IAnalyticsMetadata with Populate and CompatibilityCheck doing nothing.
 */
namespace ElviRa.Morpheus.Analytics {
    public class NoOpAnalyticsMetadata : IAnalyticsMetadata {
        public void Populate() {
            
        }

        public void CompatibilityCheck() {
            
        }
    }
}
