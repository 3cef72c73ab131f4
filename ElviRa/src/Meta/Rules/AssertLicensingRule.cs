/*
 * Fails every change it is processed for: Process throws a DataException at once instead of adding
 * SQL. Name and message are Licensing. and Violation'Licensing' followed by the attribute or type
 * token.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class AssertLicensingRule : IBusinessRule
	{
		private string _name;
		private string _error;

		public AssertLicensingRule(IMetaModel meta, IAttributeDefinition attribdef)
		{
			Initialize(meta, null, attribdef.Token);
		}
		public AssertLicensingRule(IMetaModel meta, IAssetType type)
		{
			Initialize(meta, null, type.Token);
		}

		public void Initialize(IMetaModel meta, string name, string initializer)
		{
			_name = "Licensing." + initializer;
			_error = "Violation'Licensing'" + initializer;
		}

		public string Name { get { return _name; } }

		public void Process(IBusinessRuleContext ctx)
		{
			throw new DataException(_error);
		}
	}
}
