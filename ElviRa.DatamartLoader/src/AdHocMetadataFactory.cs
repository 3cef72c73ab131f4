/*
 * Builds the ad hoc metadata object from the metadata connection named in default settings.
 */
using ahService;

namespace ElviRa.Morpheus {
	public static class AdHocMetadataFactory {
		public static ahMetadata BuildMetadata() {
			ahUtility.InstancePhysicalPath = ".";
			var settings = new ahSettings();
			return new ahMetadata(settings.MetadataConnection);
		}
	}
}
