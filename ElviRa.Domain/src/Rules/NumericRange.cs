/*
 * Prevalidates that an attribute's final value lies within inclusive numeric bounds taken from the
 * initializer.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class NumericRange : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _attribute;
        private double _min;
        private double _max;

        /// <summary>
        /// The initializer is "Attribute,min,max". With "X.Estimate,0,10", the values 0 and 10
        /// pass, while -1 and 10.5 throw. double.Parse reads the bounds in the current culture.
        /// </summary>
        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            string[] split = initializer.Split(',');
            _attribute = meta.GetAttributeDefinition(split[0]);
            _min = double.Parse(split[1]);
            _max = double.Parse(split[2]);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var predicate = ctx.Final(_attribute).IsLessThan(_min)
                .Or(ctx.Final(_attribute).IsGreaterThan(_max));
            // The error text joins the rule name, attribute name, asset type and both bounds with
            // apostrophes.
            ctx.AddPrevalidation(ConditionalThrow(predicate, Name + "'" + _attribute.Name + "'" + _attribute.AssetType + "'" + _min.ToString() + "'" + _max.ToString()));
        }
    }
}
