/*
 * Renders a grid cell as a progress bar that compares an allocation's closed and open estimate
 * totals against its budget segment. GetNeededAttributes and ModifyQuery prepare the query so that
 * each row's asset carries the budget, project and calculator values that are read later per cell.
 * For each cell, GetRawText reads the asset into an AllocationDto, with the calculator breakdowns
 * summed and, for currency budgets, converted to money. BuildViewModel then derives the segment,
 * bar length and overage, and the tooltip formatters turn these numbers into localized text. The
 * view model is rendered through a shared Razor view, and the four subclasses only choose which
 * pair of memoized calculators supplies the breakdowns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DataServices;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Budget;
using ElviRa.Web.Util;
using Container=ElviRa.ServiceLocator.Locator;

namespace ElviRa.Web
{
    /// <summary>
    /// Progress bar column comparing closed and open estimates against an allocation's budget
    /// segment; subclasses choose the calculator pair.
    /// </summary>
    public abstract class AllocationEstimateProgressBarBase : CustomColumnTerm
    {
        /// <summary>
        /// Resolved once per column instance and used for unit suffixes, day labels and every
        /// tooltip template.
        /// </summary>
        private readonly ILocalizer _localizer;

        public AllocationEstimateProgressBarBase(IProfile config) : base(config, "AssetTypeKey")
        {
            // Resolved in the constructor, so the service locator must already have an ILocalizer
            // registered when the column is built.
            _localizer = Container.Resolve<ILocalizer>();
            // Token and Name are both the profile name prefixed with "%".
            Token = Name = "%" + Config.Name;
        }

        /// <summary>
        /// Each attribute property builds its definition on every access. The same property both
        /// requests the attribute in GetNeededAttributes and reads it in GetDataFromAsset, so any
        /// new read must also be added to the selection there.
        /// </summary>
        private IAttributeDefinition ProjectBeginDateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Asset:Scope.BeginDate"); } }
        private IAttributeDefinition ProjectEndDateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Asset:Scope.EndDate"); } }
        private IAttributeDefinition AllocationEstimateAmountAttribute { get { return Helper.ToAttributeDefinition("Allocation.EstimateAmount"); } }
        private IAttributeDefinition BudgetEndDateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.EndDate"); } }
        private IAttributeDefinition BudgetBeginDateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.BeginDate"); } }
        private IAttributeDefinition UnitOfMeasureAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.UnitOfMeasure"); } }
        private IAttributeDefinition AmountTypeAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.AmountType"); } }
        private IAttributeDefinition BudgetBlendedRateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.BlendedRate"); } }
        private IAttributeDefinition BudgetAllocationStrategyAttributeDefinition { get { return Helper.ToAttributeDefinition("Allocation.Budget.AllocationStrategy"); } }
        private IAttributeDefinition BudgetCurrencyTypeAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.CurrencyType"); } }

        /// <summary>
        /// Resolved from the container on every access rather than held in a field.
        /// </summary>
        private ICurrencyValueRenderer CurrencyValueRenderer { get { return Container.Resolve<ICurrencyValueRenderer>(); } }

        /// <summary>
        /// Returns ten budget and project attributes plus both calculator selections. The project
        /// dates are requested even though GetDataFromAsset reads them only under the Scope
        /// strategy.
        /// </summary>
        public override AttributeSelection GetNeededAttributes(IControlManager controlManager)
        {
            // Calculator attributes are merged in so the single query fetches everything both
            // calculators need.
            var closedEstimateAttributes = _closedEstimateCalculator.GetNeededAttributes();
            var openEstimateAttributes = _openEstimateCalculator.GetNeededAttributes();

            return new AttributeSelection
            {
                BudgetBeginDateAttribute,
                BudgetEndDateAttribute,
                AllocationEstimateAmountAttribute,
                UnitOfMeasureAttribute,
                AmountTypeAttribute,
                ProjectBeginDateAttribute,
                ProjectEndDateAttribute,
                BudgetBlendedRateAttribute,
                BudgetCurrencyTypeAttribute,
                BudgetAllocationStrategyAttributeDefinition,
                closedEstimateAttributes,
                openEstimateAttributes
            };
        }

        /// <summary>
        /// Both calculators alter the same query. When they are MemoizedCalculator wrappers, as in
        /// the subclasses below, each wrapper passes only the first query it sees to its inner
        /// calculator.
        /// </summary>
        public override void ModifyQuery(IQuery2 query)
        {
            _closedEstimateCalculator.ModifyQuery(query);
            _openEstimateCalculator.ModifyQuery(query);
        }

        /// <summary>
        /// Wraps the HTML string from GetRawText in a div, so a hidden bar still yields an empty
        /// div.
        /// </summary>
        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            return new V1Div {
                GetRawText(args)
            };
        }

        public override string GetRawText(
            CellArguments args)
        {
            var asset = args.Asset;
            // A null Oid yields an empty cell without calling the calculators.
            if (asset.Oid.IsNull)
            {
                return string.Empty;
            }

            // Reading the asset runs both calculators, so this is where the per-asset cost lies.
            AllocationDto assetData = GetDataFromAsset(asset, args);
            var viewModel = BuildViewModel(assetData, args);

            // Nothing is rendered when the bar length is zero, for example with no estimates and
            // no budget amount.
            if (!viewModel.IsProgressBarVisible)
            {
                return string.Empty;
            }

            // The view model is turned into an HTML string here and becomes the cell's raw text.
            return RazorUtility.GetRazorViewAsString(
                viewModel, 
                "~/Views/Shared/ProgressBar.cshtml");
        }

        private ProgressBarViewModel BuildViewModel(AllocationDto assetData, CellArguments args)
        {
            // For non-percentage budgets, the segment is the stored estimate amount unchanged, and
            // it may be null.
            double? budgetSegment = assetData.BudgetEstimate;

            if (assetData.AmountType == BudgetAmountType.Percentage)
            {
                // In percentage mode the budget total comes from the query filter context, which
                // must hold "$BudgetEstimateTotal" as a string; if it is absent, the cast or
                // parsing can throw.
                double amountSize = ((string)args.Query.FilterContext["$BudgetEstimateTotal"]).DeserializeDouble();
                // The filter total is used as the full budget size, and the allocation's estimate
                // is read as a percent of it.
                double budgetSize = amountSize;
                // With a total of 200 and an estimate of 25 (percent), the segment is 200 * 0.25 =
                // 50.
                double? percentTranslation = assetData.BudgetEstimate / 100;
                // If the allocation has no estimate amount, the null propagates, so the segment
                // stays null and no budget or overage tooltip appears.
                budgetSegment = budgetSize * percentTranslation;
            }

            // Open 30 plus closed 50 gives a total of 80. Against a segment of 50, the bar length
            // is 80 and the overage is 30. Against a null segment, GetValueOrDefault gives 0, so
            // the length is 80 and the overage is null.
            var totalEstimate = assetData.OpenEstimate + assetData.ClosedEstimate;
            // The bar's full length is the larger of the work total and the budget, so neither
            // overflows the bar.
            var mostOfTotalAndEstimate = Math.Max(totalEstimate, budgetSegment.GetValueOrDefault());

            // Overage is zero when the estimate fits and null when there is no budget, and in both
            // cases no overage tooltip appears.
            double? overage = mostOfTotalAndEstimate - budgetSegment;

            // Each rendering gets a new Guid, so two cells never share an ID. The estimates are
            // formatted with "f" under the invariant culture, so 1234.5 becomes "1234.50" whatever
            // the user's culture is.
            return new ProgressBarViewModel
                   {
                       ID = Guid.NewGuid(),
                       IsProgressBarVisible = mostOfTotalAndEstimate > 0,
                       ClosedEstimate = assetData.ClosedEstimate.ToString("f", CultureInfo.InvariantCulture),
                       TotalEstimate = totalEstimate.ToString("f", CultureInfo.InvariantCulture),
                       TimeTooltip = FormatTimeTooltip(assetData.ProjectBeginDate, assetData.ProjectEndDate),
                       BeginDate = assetData.ProjectBeginDate,
                       EndDate = assetData.ProjectEndDate,
                       BudgetSegment = budgetSegment,
                       AmountType = assetData.AmountType,
                       EstimateTooltip = FormatEstimateTooltip(assetData, totalEstimate),
                       BudgetTooltip = FormatBudgetTooltip(assetData, assetData.BudgetEstimate, budgetSegment),
                       ClosedEstimateTooltip = FormatClosedEstimateTooltip(assetData, assetData.ClosedEstimate),
                       OverageTooltip = FormatOverageTooltip(assetData, overage)
                   };
        }

        /// <summary>
        /// Currency budgets convert points to money at the blended rate; a missing rate defaults to
        /// 0, which makes the amounts zero.
        /// </summary>
        double PointsToMoneyIfNecessary(BudgetAmountType amountType, double blendedRate, double points)
        {
            // Ten points at a blended rate of 150 become 1500. Percentage, Points and Swag budgets
            // pass the value through unchanged.
            if(amountType == BudgetAmountType.Currency)
                return points * blendedRate;
            return points;
        }


        /// <summary>
        /// Gathers the budget settings, the summed calculator results and the project dates into
        /// one AllocationDto. It must run after the query has been prepared, because it reads
        /// attributes and calculator results from the fetched asset.
        /// </summary>
        AllocationDto GetDataFromAsset(Asset asset, CellArguments args)
        {
            // Budget dates are cast directly, so a missing value throws here.
            var budgetEndDate = (DateTime) asset.GetAttributeValue(BudgetEndDateAttribute);
            var budgetBeginDate = (DateTime) asset.GetAttributeValue(BudgetBeginDateAttribute);
            // May be null; it is only passed through to the currency renderer.
            var currencyType = asset.GetAttributeValueOrDefault<string>(BudgetCurrencyTypeAttribute);
            // A missing blended rate becomes 0.
            var blendedRate = asset.GetAttributeValueOrDefault<double>(BudgetBlendedRateAttribute, 0);
            // Enum.Parse throws on a stored name that is not a member; the defaults apply only
            // when the value is missing.
            var unitOfMeasure = (BudgetUnitOfMeasure) Enum.Parse(typeof (BudgetUnitOfMeasure), asset.GetAttributeValueOrDefault<string>(UnitOfMeasureAttribute, "Points"));
            // A missing amount type falls back to Points, so the values are shown as plain points.
            var amountType = (BudgetAmountType) Enum.Parse(typeof(BudgetAmountType), asset.GetAttributeValueOrDefault<string>(AmountTypeAttribute, "Points"));

            // The calculators must return these exact list types, or the casts throw.
            var closedBreakDown = (List<BudgetClosedEstimateDetailBreakdown>) _closedEstimateCalculator.Calculate(asset);
            // The closed total is the sum of AppliedEstimate over the breakdown rows, so rows of 3
            // and 5 give 8, and an empty list gives 0.
            double closedEstimate = closedBreakDown.Any()
                ? closedBreakDown.Select(x => x.AppliedEstimate).Sum()
                : 0;

            var openBreakDown = (List<BudgetOpenEstimateDetailBreakdown>)_openEstimateCalculator.Calculate(asset);
            // The open total sums AppliedOpenEstimate in the same way.
            double openEstimate = openBreakDown.Any()
                ? openBreakDown.Select(x => x.AppliedOpenEstimate).Sum()
                : 0;

            // Conversion is applied to the totals after summing. The budget estimate read below is
            // not converted and keeps the unit in which it is stored.
            openEstimate = PointsToMoneyIfNecessary(amountType, blendedRate, openEstimate);
            closedEstimate = PointsToMoneyIfNecessary(amountType, blendedRate, closedEstimate);

            // A null estimate amount leaves the budget segment null, which suppresses the budget
            // and overage tooltips.
            double? budgetEstimate = asset.GetAttributeValueOrDefault<double?>(AllocationEstimateAmountAttribute);

            // These stay null unless the strategy below is Scope.
            DateTime? projectBeginDate = null;
            DateTime? projectEndDate = null;
            // A missing strategy defaults to Scope.
            BudgetAllocationStrategy strategy = (BudgetAllocationStrategy)Enum.Parse(typeof(BudgetAllocationStrategy), asset.GetAttributeValueOrDefault<string>(BudgetAllocationStrategyAttributeDefinition, "Scope"));
            // Project dates are read only for the Scope strategy; otherwise they stay null and the
            // time tooltip is omitted.
            if (strategy == BudgetAllocationStrategy.Scope)
            {
                projectBeginDate = asset.GetAttributeValueOrDefault<DateTime?>(ProjectBeginDateAttribute);
                projectEndDate = asset.GetAttributeValueOrDefault<DateTime?>(ProjectEndDateAttribute);
            }

            return new AllocationDto
                   {
                       BudgetEndDate = budgetEndDate,
                       BudgetBeginDate = budgetBeginDate,
                       UnitOfMeasure = unitOfMeasure,
                       AmountType = amountType,
                       ClosedEstimate = closedEstimate,
                       OpenEstimate = openEstimate,
                       BudgetEstimate = budgetEstimate,
                       ProjectBeginDate = projectBeginDate,
                       ProjectEndDate = projectEndDate,
                       CurrencyType = currencyType,
                       BlendedRate = blendedRate
                   };
        }

        /// <summary>
        /// Formats in the budget's own amount type, so a percentage budget's value gets the percent
        /// suffix.
        /// </summary>
        string ConvertToDisplayValue(AllocationDto assetData, double value)
        {
            return ConvertToDisplayValue(assetData, value, assetData.AmountType);
        }

        /// <summary>
        /// Currency values go through the currency renderer with the budget's currency type. The
        /// other types use the current culture's N format with a localized suffix, so 12.5 points
        /// becomes the formatted number, a space and the size label. Any other enum value gets the
        /// bare number.
        /// </summary>
        string ConvertToDisplayValue(AllocationDto assetData, double value, BudgetAmountType budgetAmountType)
        {
            switch (budgetAmountType)
            {
                case BudgetAmountType.Currency:
                    return CurrencyValueRenderer.RenderAsCurrency(value, assetData.CurrencyType);

                    case BudgetAmountType.Percentage:
                    return string.Format("{0:N}{1}", value, _localizer.Resolve("Budget'AmountType'Percentage'Short"));

                    case BudgetAmountType.Points:
                    return string.Format("{0:N} {1}", value, _localizer.Resolve("Unit'Budget'Size'Long"));

                    case BudgetAmountType.Swag:
                    return string.Format("{0:N} {1}", value, _localizer.Resolve("Unit'Budget'Size'Swag"));

                default:
                    return value.ToString("N");
            }
        }

        /// <summary>
        /// A percentage budget's converted amounts are in the budget's unit of measure, so they are
        /// shown as points or SWAG points, not as a percent.
        /// </summary>
        BudgetAmountType IfPercentThanUnits(AllocationDto input)
        {
            return input.AmountType == BudgetAmountType.Percentage
                ? (input.UnitOfMeasure == BudgetUnitOfMeasure.Points 
                    ? BudgetAmountType.Points 
                    : BudgetAmountType.Swag)
                : input.AmountType;
        }

        /// <summary>
        /// Returns null unless both project dates are present, which happens only under the Scope
        /// strategy.
        /// </summary>
        string FormatTimeTooltip(DateTime? beginDate, DateTime? endDate)
        {
            if (beginDate.HasValue && endDate.HasValue)
            {
                // The past-day count is measured against local time, inclusive of the final flag
                // passed here.
                var pastDayInformation = TotalAndPastDays.Of(beginDate.Value, Global.Time.LocalNow, endDate.Value, true);
                var pastDays = pastDayInformation.PastDays;
                // No tooltip before the work has started.
                if (pastDays <= 0)
                    return null;

                var totalDays = pastDayInformation.TotalDays;
                // While still within the project span, the template receives the past days, the
                // total days and a day label. The label is singular only when the total is exactly
                // 1.
                if (pastDays <= totalDays)
                {
                    var dayLabel = totalDays == 1 ? _localizer.Resolve("Day") : _localizer.Resolve("Plural'Day");
                    return string.Format(_localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'Time"), pastDays, totalDays, dayLabel);
                }

                // Past the end date, a fixed message replaces the day counts.
                return string.Format(_localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'PastEndDate"));
            }

            return null;
        }

        /// <summary>
        /// The overage is shown in units rather than as a percent, so with a points budget an
        /// overage of 30 is shown as 30 points.
        /// </summary>
        string FormatOverageTooltip(AllocationDto assetData, double? overage)
        {
            return overage.HasValue && overage.Value > 0 ?
                    string.Format(_localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'CapacityOverage"),
                    ConvertToDisplayValue(assetData, overage.Value, IfPercentThanUnits(assetData))) : null;
        }

        /// <summary>
        /// Returns null when there is no estimate amount, or when a percentage budget has no
        /// converted target.
        /// </summary>
        string FormatBudgetTooltip(AllocationDto assetData, double? budgetEstimate, double? budgetTarget)
        {
            if(budgetEstimate.HasValue)
            {
                if (assetData.AmountType == BudgetAmountType.Percentage)
                {
                    // For a percentage budget, the tooltip appears only when a converted target
                    // exists, showing the percent and its unit value.
                    if (budgetTarget.HasValue)
                    {
                        return string.Format(_localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'BudgetPercentage"),
                                             ConvertToDisplayValue(assetData, budgetEstimate.Value),
                                             ConvertToDisplayValue(assetData, budgetTarget.Value, IfPercentThanUnits(assetData)));
                    }
                }
                else
                {
                    return string.Format(_localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'Budget"),
                                         ConvertToDisplayValue(assetData, budgetEstimate.Value));
                }
            }

            return null;
        }

        /// <summary>
        /// The closed and total estimate tooltips use the same unit rule, so both follow the
        /// budget's unit of measure under percentage budgets.
        /// </summary>
        string FormatClosedEstimateTooltip(AllocationDto assetData, double closedEstimate)
        {
            return ConvertToDisplayValue(assetData, closedEstimate, IfPercentThanUnits(assetData));
        }

        /// <summary>
        /// Receives the open plus closed total computed in BuildViewModel.
        /// </summary>
        string FormatEstimateTooltip(AllocationDto assetData, double estimate)
        {
            return ConvertToDisplayValue(assetData, estimate, IfPercentThanUnits(assetData));
        }

        /// <summary>
        /// Subclasses return memoized calculators so open and closed totals are not recomputed
        /// across cells.
        /// </summary>
        protected abstract CustomColumnCalculator _openEstimateCalculator { get; } 
        /// <summary>
        /// The base class reads both properties on every query change and every cell.
        /// </summary>
        protected abstract CustomColumnCalculator _closedEstimateCalculator { get; }
    }

    /// <summary>
    /// Each subclass property resolves its wrapper from the locator on every access. Cached results
    /// are shared across cells only if the container hands back the same wrapper instance.
    /// </summary>
    public class AllocationScopeEstimateProgressBar : AllocationEstimateProgressBarBase
    {
        public AllocationScopeEstimateProgressBar(IProfile config)
            : base(config) { }

        protected override CustomColumnCalculator _openEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationScopeOpenEstimateCalculator>>(); }
        }

        protected override CustomColumnCalculator _closedEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationScopeClosedEstimateCalculator>>(); }
        }
    }

    /// <summary>
    /// Same bar, but the Swag calculator pair supplies the open and closed breakdowns.
    /// </summary>
    public class AllocationScopeSwagProgressBar : AllocationEstimateProgressBarBase
    {
        public AllocationScopeSwagProgressBar(IProfile config)
            : base(config) { }

        protected override CustomColumnCalculator _openEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationScopeOpenSwagCalculator>>(); }
        }

        protected override CustomColumnCalculator _closedEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationScopeClosedSwagCalculator>>(); }
        }
    }

    /// <summary>
    /// Uses the strategic theme calculator pair for the estimate totals.
    /// </summary>
    public class AllocationStrategicThemeEstimateProgressBar : AllocationEstimateProgressBarBase
    {
        public AllocationStrategicThemeEstimateProgressBar(IProfile config)
            : base(config) { }

        protected override CustomColumnCalculator _openEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeOpenEstimateCalculator>>(); }
        }

        protected override CustomColumnCalculator _closedEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeClosedEstimateCalculator>>(); }
        }
    }

    /// <summary>
    /// Uses the strategic theme Swag calculator pair.
    /// </summary>
    public class AllocationStrategicThemeSwagProgressBar : AllocationEstimateProgressBarBase
    {
        public AllocationStrategicThemeSwagProgressBar(IProfile config)
            : base(config) { }

        protected override CustomColumnCalculator _openEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeOpenSwagCalculator>>(); }
        }

        protected override CustomColumnCalculator _closedEstimateCalculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeCloseSwagCalculator>>(); }
        }
    }
    
    /// <summary>
    /// Carries the values read from one asset into BuildViewModel and the tooltip formatters. Its
    /// two estimate totals are already in money for currency budgets and in raw units otherwise.
    /// </summary>
    class AllocationDto
    {
        public double ClosedEstimate { get; set; }
        public double OpenEstimate { get; set; }
        public double? BudgetEstimate { get; set; }
        public double BlendedRate { get; set; }
        public DateTime BudgetBeginDate { get; set; }
        public DateTime BudgetEndDate { get; set; }
        public BudgetUnitOfMeasure UnitOfMeasure { get; set; }
        public BudgetAmountType AmountType { get; set; }
        public DateTime? ProjectBeginDate { get; set; }
        public DateTime? ProjectEndDate { get; set; }
        /// <summary>
        /// May be null when the budget has no currency type.
        /// </summary>
        public string CurrencyType { get; set; }
    }
}
