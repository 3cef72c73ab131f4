/*
 * Holds two prevalidation rules for Budget that reject invalid combinations of the final
 * AmountType, UnitOfMeasure and CurrencyType. Each rule resolves its attributes in
 * InternalInitialize. Its Process then builds predicates over the final values and passes them to
 * ConditionalThrow, so the change is rejected when any one predicate is true.
 */
using System;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Rejects an AmountType that is not a BudgetAmountType name, a Swag amount with no unit, and
    /// the mismatched Swag/Points pairs.
    /// </summary>
    public class BudgetAmountType : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _amountType;
        private IAttributeDefinition _unitOfMeasure;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _amountType = meta.GetAttributeDefinition("Budget.AmountType");
            _unitOfMeasure = meta.GetAttributeDefinition("Budget.UnitOfMeasure");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Enum.GetNames returns the member names, so the check compares strings, and a member
            // added to the enum is allowed without changes here.
            var allowedValues = Enum.GetNames(typeof(ElviRa.Domain.Enumerations.BudgetAmountType)).Select(Expression.Ansi).ToList();           
            var finalUoM = ctx.Final(_unitOfMeasure);
            var finalAmountType = ctx.Final(_amountType);
            // A null UnitOfMeasure is rejected only together with Swag; other amount types may
            // leave the unit empty.
            var swagAmountWithNoUnit = Predicate.And(finalUoM.IsNull(), Predicate.Equal(finalAmountType, ElviRa.Domain.Enumerations.BudgetAmountType.Swag.ToString()));
            // With UnitOfMeasure Points, an AmountType of Swag throws, and with UnitOfMeasure Swag,
            // an AmountType of Points throws.
            var swagAmountWithPointsUnit = Predicate.And(finalUoM.EqualTo(ElviRa.Domain.Enumerations.BudgetUnitOfMeasure.Points.ToString()), Predicate.Equal(finalAmountType, ElviRa.Domain.Enumerations.BudgetAmountType.Swag.ToString())); 
            var pointsAmountWithSwagUnit = Predicate.And(finalUoM.EqualTo(ElviRa.Domain.Enumerations.BudgetUnitOfMeasure.Swag.ToString()), Predicate.Equal(finalAmountType, ElviRa.Domain.Enumerations.BudgetAmountType.Points.ToString()));           
            var outOfBoundValue = Predicate.NotIn(finalAmountType, allowedValues);            

            ctx.AddPrevalidation(ConditionalThrow(Predicate.Or(outOfBoundValue, swagAmountWithNoUnit, swagAmountWithPointsUnit, pointsAmountWithSwagUnit)));
        }
    }

    /// <summary>
    /// Requires a CurrencyType whenever the final AmountType is Currency; for any other amount type
    /// the currency may be null.
    /// </summary>
    public class BudgetCurrencyType : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _currencyType;
        private IAttributeDefinition _amountType;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _currencyType = meta.GetAttributeDefinition("Budget.CurrencyType");
            _amountType = meta.GetAttributeDefinition("Budget.AmountType");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var finalCurrencyType = ctx.Final(_currencyType);
            var finalAmountType = ctx.Final(_amountType);

            ctx.AddPrevalidation(ConditionalThrow(
                    Predicate.And(
                        Predicate.Equal(finalAmountType, Expression.Ansi(ElviRa.Domain.Enumerations.BudgetAmountType.Currency.ToString())), 
                        Predicate.IsNull(finalCurrencyType)
                    )
                ));
        }
    }
}
