/*
 * Builds one ContextMap at construction from the default-context-map profile and assigns that same
 * map instance to each QueryContext passed to ApplyToContext. The profile's value is a
 * comma-separated list of child entry names, and each child's value is joined with '|' into the
 * map's token.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web {
	internal class DefaultContextMapProfile : DelegatingProfile {
		public DefaultContextMapProfile(SystemProfile system)
			: base(system["DefaultContextMap"]) { }
	}

	internal class ContextMapSelection {

		private readonly ContextMap _map;

		public ContextMapSelection(DefaultContextMapProfile profile, IMetaModel meta) {
			_map = new ContextMap(
				profile.Value
                    ?.Split(',')
					.Do(name => {})
					.Select(name => profile[name].Value)
					.Join("|"),
				meta);
		}

		public void ApplyToContext(QueryContext context){
			context.Map = _map;
		}
	}
}
