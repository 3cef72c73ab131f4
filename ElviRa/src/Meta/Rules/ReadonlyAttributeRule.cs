/*
 * Makes an attribute read-only by failing outright: whenever the rule is processed it throws a
 * DataException carrying the attribute token, without generating any SQL.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class ReadonlyAttributeRule : IBusinessRule
	{
		private string _name;
		private string _error;

		public ReadonlyAttributeRule(IMetaModel meta, IAttributeDefinition attribdef)
		{
			Initialize(meta, null, attribdef.Token);
		}

		public void Initialize(IMetaModel meta, string name, string initializer)
		{
			_name = "Readonly." + initializer;
			_error = "Violation'Readonly'" + initializer;
		}

		public string Name { get { return _name; } }

		public void Process(IBusinessRuleContext ctx)
		{
			throw new DataException(_error);
		}
    }
}
