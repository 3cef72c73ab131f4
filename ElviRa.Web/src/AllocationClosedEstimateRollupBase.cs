/*
 * Renders a budget allocation cell as the total of closed estimates, followed by a breakdown
 * payload for the client. A subclass supplies the calculator. ModifyQuery and GetNeededAttributes
 * pass through to that calculator, and GetNeededAttributes also adds the three budget attributes
 * that GetRawText reads. GetRawText takes the calculator's breakdown list, sums the applied
 * estimates and formats the sum. With the Currency amount type the sum is scaled by the blended
 * rate and rendered as currency; otherwise it is a plain number. In the currency case it also sets
 * the shared static breakdown formatter, so the JSON encoding of the breakdown items formats their
 * values the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Helpers;
using System.Web.Mvc;
using ElviRa;
using ElviRa.Domain.Enumerations;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.Budget;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    public abstract class AllocationClosedEstimateRollupBase : CustomColumnTerm
    {
        /// <summary>
        /// Each subclass resolves its own calculator here. Calculate must return a List of
        /// BudgetClosedEstimateDetailBreakdown, because GetRawText casts the result to that type.
        /// </summary>
        protected abstract CustomColumnCalculator calculator { get; }

        private IAttributeDefinition BudgetBlendedRateAttribute
        {
            get { return Helper.ToAttributeDefinition("Allocation.Budget.BlendedRate"); }
        }

        private IAttributeDefinition BudgetAmountTypeAttribute
        {
            get { return Helper.ToAttributeDefinition("Allocation.Budget.AmountType"); }
        }

        private IAttributeDefinition BudgetCurrencyTypeAttribute
        {
            get { return Helper.ToAttributeDefinition("Allocation.Budget.CurrencyType"); }
        }

        private ICurrencyValueRenderer CurrencyValueRenderer 
        {
            get { return Locator.Resolve<ICurrencyValueRenderer>(); }
        }


        public AllocationClosedEstimateRollupBase(IProfile config) : base(config, "AssetTypeKey") {
            // The "%" prefix on the configured name becomes both the column token and its name.
            Token = Name = "%" + Config.Name;
        }

        public override void ModifyQuery(IQuery2 query) {
            calculator.ModifyQuery(query);
        }

        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            AttributeSelection selection = calculator.GetNeededAttributes();
            selection.Add(BudgetBlendedRateAttribute);
            selection.Add(BudgetAmountTypeAttribute);
            selection.Add(BudgetCurrencyTypeAttribute);

            return selection;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            return new V1Span { GetRawText(args) };
        }

        public override string GetRawText(CellArguments args) {
            var asset = args.Asset;
            // An asset without an id renders an empty cell and is never passed to the calculator.
            if (asset.Oid.IsNull) {
                return string.Empty;
            }

            var estimates = (List<BudgetClosedEstimateDetailBreakdown>)calculator.Calculate(asset);
            // Sums AppliedEstimate, not Estimate: applied values 2.5 and 3 give 5.5. An empty list
            // gives 0.
            double total = estimates.Any() ? estimates.Select(x => x.AppliedEstimate).Sum() : 0;

            var outerspan = new TagBuilder("span");

            string formattedTotal;
            string currencyType = asset.GetAttributeValueOrDefault<string>(BudgetCurrencyTypeAttribute);
            // A missing blended rate defaults to 0, which makes the currency total render as zero.
            // A missing amount type falls back to Points, which takes the plain-number branch.
            double blendedRate=asset.GetAttributeValueOrDefault<double>(BudgetBlendedRateAttribute, 0);
            var amounttype = asset.GetAttributeValueOrDefault<string>(BudgetAmountTypeAttribute, BudgetAmountType.Points.ToString());

            if (amounttype == BudgetAmountType.Currency.ToString())
            {
                // Example: a total of 5.5 with a blended rate of 100 renders 550 in the asset's
                // currency type.
                formattedTotal = CurrencyValueRenderer.RenderAsCurrency(total * blendedRate , currencyType);
                // Formatter is static per thread, so this sets breakdown formatting for every
                // instance on this thread until the next row changes it.
                BudgetClosedEstimateDetailBreakdown.Formatter = input => CurrencyValueRenderer.RenderAsCurrency(input * blendedRate, currencyType);
            }
            else
            {
                // Format "N" gives a grouped number with the culture's default decimals, such as
                // 1,234.50 for 1234.5 in en-US.
                formattedTotal = total.ToString("N");
            }

            outerspan.SetInnerText(formattedTotal);
            outerspan.AddCssClass("open-estimate");

            var span = new TagBuilder("span");
            span.AddCssClass("breakdown-icon");
            span.AddCssClass("close-estimate");
            // Json.Encode serializes each breakdown item's public properties, including the
            // Formatted ones. Those call the Formatter current at this moment, so in the currency
            // branch the payload carries currency text.
            span.Attributes.Add("data-breakdown", Json.Encode(estimates));

           
            outerspan.AddCssClass("has-open-estimate");
           

            // Returns raw HTML: the total span followed by the breakdown span. SetInnerText has
            // already HTML-encoded the total.
            return string.Format("{0}{1}", outerspan, span);
        }
    }
}
