/*
 * Validates tokens being added to a scheme's ImportantFields list. Every added item must be a
 * literal. Each distinct token must name an existing attribute definition that is not read-only
 * and whose asset type has a scope relation or is the Scope type. Any violation throws the same
 * DataException immediately instead of queuing a validation.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Domain.Rules
{
	public class ImportantFieldsMustBeValidAttributeDefinitionToken : RuleBase
	{
		private IMetaModel _metaModel;
		private IAttributeDefinition _importantFieldsAttrDef;
		private DataException _exception;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_metaModel = meta;
			_importantFieldsAttrDef = _metaModel.GetAttributeDefinition("Scheme.ImportantFields");
			// One exception, named from the rule's Name, is reused for every failure.
			_exception = new DataException("Violation'" + Name);
		}

		public void Process(IBusinessRuleContext ctx)
		{
            ListExpression importantFieldAddition = ctx.Added(_importantFieldsAttrDef);
            if (!importantFieldAddition.IsAllLiterals)
            {
                throw _exception; // Only literals allowed to be added.
            }

            IAttributeDefinition def;
            // Tokens are deduplicated ordinally, so case-different tokens are each checked, and
            // each distinct token is looked up once.
            importantFieldAddition.Items.Cast<LiteralExpression>()
                                        .Select(lit => lit.Value.ToString())
                                        .Distinct(StringComparer.Ordinal)
                                        .ForEach(token =>
                                            {
                                                // The checks short-circuit, so def is read only
                                                // after a successful lookup.
                                                if (_metaModel.TryGetAttributeDefinition(token, out def) == false
                                                    || def.IsReadOnly
													|| (def.AssetType.ScopeRelation == null
													&& def.AssetType.Token != "Scope"))
                                                    {
													throw _exception;
												}
                                            });
        }
	}
}
