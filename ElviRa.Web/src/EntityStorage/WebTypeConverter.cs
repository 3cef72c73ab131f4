using System.Reflection;
using ElviRa.EntityStorage.Conversion;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Injection;

namespace ElviRa.Web.EntityStorage {
	/// <summary>
	/// The type converter of the web application: converters that need the meta model (asset
	/// types, oids) get it before their first conversion.
	/// </summary>
	public class WebTypeConverter : TypeConverter {
		public WebTypeConverter(Assembly assembly) : base(assembly) {}

		protected override void Prepare(IConverter converter) {
			if (converter is INeedMetaModel) ((INeedMetaModel)converter).MetaModel = Locator.Resolve<IMetaModel>();
		}
	}
}
