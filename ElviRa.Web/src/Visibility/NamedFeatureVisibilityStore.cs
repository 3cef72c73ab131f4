/*
 * Persists named feature switches as booleans under "<name>.Enabled" in system config. A
 * per-feature default applies to keys that were never written.
 */
using System.Collections.Generic;
using ElviRa.SystemConfig;

namespace ElviRa.Web.Visibility {
	internal class NamedFeatureVisibilityStore : INamedFeatureVisibilityStore {
		private static readonly Dictionary<string, bool> _defaults = new Dictionary<string, bool> {
			{ "ProjectWorkspaces", false },
			{ "TeamWorkspaces", false },
			{ "FeatureGuidance", false },
			{ "AI", false },
			{ "CommitStream", true },
		};

		private readonly IConfigWriter _writer;
		private readonly IConfigReader _reader;

		public NamedFeatureVisibilityStore(IConfigWriter writer, IConfigReader reader) {
			_writer = writer;
			_reader = reader;
		}

		public bool Read(NamedFeature namedFeature) {
			bool defaultValue;
			// The default is true unless the table maps the name to false. An unlisted name fails
			// TryGetValue, giving true. CommitStream gives false | true = true, and AI gives false
			// | false = false.
			var hasDefaultValue = !_defaults.TryGetValue(namedFeature.Name, out defaultValue) | defaultValue;
			return _reader.GetBool(namedFeature.Name + ".Enabled", hasDefaultValue);
		}
        
		public void Write(NamedFeature namedFeature, bool value) {
			_writer.SetBool(namedFeature.Name + ".Enabled", value);
		}
	}
}
