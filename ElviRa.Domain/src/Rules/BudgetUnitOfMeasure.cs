/*
 * Rejects a Budget whose final UnitOfMeasure is set to a name outside the BudgetUnitOfMeasure
 * enumeration; a null value passes.
 */
using System;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class BudgetUnitOfMeasure : RuleBase, IBusinessRule {
		IAttributeDefinition _unitOfMeasure;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_unitOfMeasure = meta.GetAttributeDefinition("Budget.UnitOfMeasure");
		}

		public void Process(IBusinessRuleContext ctx) {
			// The enumeration is qualified because this rule class has the same name, and its
			// member names are read on each call, so a new member is allowed without changing this
			// rule.
			var validItems = Enum.GetNames(typeof(Enumerations.BudgetUnitOfMeasure)).Select(Expression.Ansi).ToList();
			var estWorkAfterUpdate = ctx.Final(_unitOfMeasure);
			var predicate = Predicate.And(estWorkAfterUpdate.IsNotNull(), Predicate.NotIn(estWorkAfterUpdate, validItems));
			ctx.AddPrevalidation(ConditionalThrow(predicate));
		}
	}
}
