using ElviRa.EntityStorage.Conversion;
using ElviRa.Meta;
using ElviRa.Web.Injection;

namespace ElviRa.Web.EntityStorage {
	/// <summary>
	/// Oids are stored as their tokens; reading one back needs the meta model to resolve the
	/// asset type.
	/// </summary>
	[Converter(typeof(Oid))]
	public class OidConverter : ConverterImpl<Oid>, INeedMetaModel {
		IMetaModel _metaModel;
		public IMetaModel MetaModel { set { _metaModel = value; } }

		protected override Oid From(string input) {
			return Oid.FromToken(input, _metaModel);
		}

		protected override string To(Oid input) {
			return input.Token;
		}
	}
}
