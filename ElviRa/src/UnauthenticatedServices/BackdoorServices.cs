/*
 * ServicesServices built from only a meta model and data store, passing null and Oid.Null for its
 * other two arguments.
 */
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.UnauthenticatedServices
{
	public class BackdoorServices : ServicesServices
	{
		public BackdoorServices(IMetaModel metaModel, IDataStore dataStore)
			: base(metaModel, dataStore, null, Oid.Null)
		{
		}
	}

}
