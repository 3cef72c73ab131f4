/*
 * Rejects a list whose final ColorName is not one of the palette's color names. The palette names
 * are rebuilt as ANSI string literals on every Process call and checked in a prevalidation with
 * NotIn.
 */
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ListColorMustBeFromPalette : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _listColorName;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _listColorName = meta.GetAttributeDefinition("List.ColorName");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var colorNames = new ListTypeColorPalette().AllColorNames().Select(Expression.Ansi).ToList();
            var finalColorName = ctx.Final(_listColorName);
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotIn(finalColorName, colorNames)));
        }
    }
}
