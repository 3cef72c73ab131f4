/*
 * Turns one BudgetCardModel into a flat view model for a budget card: raw numbers for calculation,
 * formatted strings for display, tooltips and one row per allocation. BudgetViewModelBuilder
 * receives the card and its helper services at construction. Build then reads that card to fill
 * every property. Each number goes through PointsToMoneyIfNecessary for its numeric value and
 * through ConvertToDisplayValue for its text, while IfPercentThanUnits picks the unit used for
 * estimate figures. BudgetViewModelWithStaleAllocationCount takes an already built view model,
 * copies its properties and adds a count that the caller sets afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Util;
using DB = ElviRa.DB;

namespace ElviRa.Web.Models.Budget;

/// <summary>
/// One row per entry in the card's Allocations, built at the end of Build.
/// </summary>
public class AllocationWithEstimateViewModel
{
    public string Name { get; set; }
    /// <summary>
    /// For Currency budgets this is the estimate in points times the blended rate, and for other
    /// types it is the raw points. It stays null when the input estimate is null.
    /// </summary>
    public double? EstimateAmount { get; set; }

    /// <summary>
    /// A missing estimate shows as a formatted zero rather than a blank, because GetValueOrDefault
    /// runs before the value is converted.
    /// </summary>
    public string DisplayEstimateAmount { get; set; }
    public string AssetOid { get; set; }
}

/// <summary>
/// One row per entry in the card's ActualAllocations. The numeric fields hold amounts, while the
/// display fields can hold percentage shares.
/// </summary>
public class AllocationWithActualTotalViewModel
{
    public string Name { get; set; }
    /// <summary>
    /// Holds the converted amount even in Percentage budgets; only DisplayActualTotal turns it into
    /// a share of the total estimate.
    /// </summary>
    public double ActualTotal { get; set; }

    public string DisplayActualTotal { get; set; }

    /// <summary>
    /// Keeps null when the input allocation has no closed estimate, unlike DisplayClosedEstimate,
    /// which falls back to zero.
    /// </summary>
    public double? ClosedEstimate { get; set; }

    /// <summary>
    /// In Percentage budgets this shows the allocation's share of the card's closed estimate total,
    /// e.g. 20 of 80 shows 25 with the percent suffix.
    /// </summary>
    public string DisplayClosedEstimate { get; set; }
    public string AssetOid { get; set; }
}

/// <summary>
/// Adds a stale allocation count on top of an existing BudgetViewModel instead of being produced by
/// the builder.
/// </summary>
public class BudgetViewModelWithStaleAllocationCount : BudgetViewModel
{
    /// <summary>
    /// Copies every base property by hand, so a property added to BudgetViewModel must also be
    /// added here or it stays at its default.
    /// </summary>
    public BudgetViewModelWithStaleAllocationCount(BudgetViewModel baseViewModel)
    {
        Name = baseViewModel.Name;
        BeginDate = baseViewModel.BeginDate;
        LongBeginDate = baseViewModel.LongBeginDate;
        EndDate = baseViewModel.EndDate;
        LongEndDate = baseViewModel.LongEndDate;
        Duration = baseViewModel.Duration;
        DurationUnit = baseViewModel.DurationUnit;
        AllocationStrategy = baseViewModel.AllocationStrategy;
        AllocationStrategyLocalized = baseViewModel.AllocationStrategyLocalized;
        Scope = baseViewModel.Scope;
        ScopeName = baseViewModel.ScopeName;
        OidToken = baseViewModel.OidToken;
        UnitOfMeasure = baseViewModel.UnitOfMeasure;
        Amount = baseViewModel.Amount;
        AmountType = baseViewModel.AmountType;
        CurrencyType = baseViewModel.CurrencyType;
        BlendedRate = baseViewModel.BlendedRate;
        BudgetSegmentTotal = baseViewModel.BudgetSegmentTotal;
        ClosedEstimateTotal = baseViewModel.ClosedEstimateTotal;
        OpenEstimateTotal = baseViewModel.OpenEstimateTotal;
        TotalEstimate = baseViewModel.TotalEstimate;
        // Both allocation lists are reference types, so the copy and the base view model share the
        // same list instances, and a change through one is seen by the other.
        EstimateAllocations = baseViewModel.EstimateAllocations;
        ActualAllocations = baseViewModel.ActualAllocations;
        TimeTooltip = baseViewModel.TimeTooltip;
        SegmentTooltip = baseViewModel.SegmentTooltip;
        SegmentExcessTooltip = baseViewModel.SegmentExcessTooltip;
        EstimateTooltip = baseViewModel.EstimateTooltip;
        BudgetTooltip = baseViewModel.BudgetTooltip;
        ClosedEstimateTooltip = baseViewModel.ClosedEstimateTooltip;
        DisplayAmount = baseViewModel.DisplayAmount;
        DisplayBlendedRate = baseViewModel.DisplayBlendedRate;
        DisplayBudgetSegmentTotal = baseViewModel.DisplayBudgetSegmentTotal;
        DisplayClosedEstimateTotal = baseViewModel.DisplayClosedEstimateTotal;
        DisplayOpenEstimateTotal = baseViewModel.DisplayOpenEstimateTotal;
        DisplayTotalEstimate = baseViewModel.DisplayTotalEstimate;
        BlendedRateDisplayLabel = baseViewModel.BlendedRateDisplayLabel;
        IsEditable = baseViewModel.IsEditable;
        ScopeLabelName = baseViewModel.ScopeLabelName;
        ScopeLabelDetailsUrl = baseViewModel.ScopeLabelDetailsUrl;
        ScopeLabelHoverUrl = baseViewModel.ScopeLabelHoverUrl;
        ScopeLabel = baseViewModel.ScopeLabel;

    }

    /// <summary>
    /// Set by the caller after construction; the copy constructor leaves it at zero.
    /// </summary>
    public int StaleAllocationCount { get; set; }
}

/// <summary>
/// Filled entirely by BudgetViewModelBuilder.Build. Numeric properties keep raw or rate-converted
/// values, and each Display counterpart holds culture-formatted text.
/// </summary>
public class BudgetViewModel
{
    //main
    public string Name { get; set; }

    /// <summary>
    /// Short text produced by DB.DateTime. LongBeginDate holds the same date as the full month
    /// name, a two-digit day and a four-digit year.
    /// </summary>
    public string BeginDate { get; set; }

    public string LongBeginDate { get; set; }

    /// <summary>
    /// Built with ToString(-1), while LongEndDate is formatted from the day before the stored end
    /// date.
    /// </summary>
    public string EndDate { get; set; }

    public string LongEndDate { get; set; }

    /// <summary>
    /// Amount and unit both come from one Duration built from EndDate minus BeginDate.
    /// </summary>
    public int Duration { get; set; }

    public string DurationUnit { get; set; }
    /// <summary>
    /// The raw strategy string also serves as the localizer key for AllocationStrategyLocalized.
    /// </summary>
    public string AllocationStrategy { get; set; }
    public string AllocationStrategyLocalized { get; set; }
    public string Scope { get; set; }
    public string ScopeName { get; set; }

    public string OidToken { get; set; }

    public string UnitOfMeasure { get; set; }

    /// <summary>
    /// Zero when the card has no amount. DisplayAmount tells the two apart by rendering a
    /// non-breaking space for a missing amount.
    /// </summary>
    public double Amount { get; set; }

    public string AmountType { get; set; }

    public string CurrencyType { get; set; }

    /// <summary>
    /// Zero when the card has no rate, which also zeroes every rate-multiplied currency value.
    /// </summary>
    public double BlendedRate { get; set; }

    public double BudgetSegmentTotal { get; set; }

    /// <summary>
    /// Points times the blended rate for Currency budgets, and raw points otherwise.
    /// </summary>
    public double ClosedEstimateTotal { get; set; }

    public double OpenEstimateTotal { get; set; }

    /// <summary>
    /// Open plus closed estimates, where a missing open total counts as zero, converted the same
    /// way as ClosedEstimateTotal.
    /// </summary>
    public double TotalEstimate { get; set; }

    /// <summary>
    /// Assigned after the object initializer in Build.
    /// </summary>
    public List<AllocationWithEstimateViewModel> EstimateAllocations { get; set; }

    public List<AllocationWithActualTotalViewModel> ActualAllocations { get; set; }

    public string TimeTooltip { get; set; }

    public string SegmentTooltip { get; set; }

    public string EstimateTooltip { get; set; }

    public string BudgetTooltip { get; set; }
    /// <summary>
    /// Blank unless the segment total exceeds the budget amount.
    /// </summary>
    public string SegmentExcessTooltip { get; set; }
    public string ClosedEstimateTooltip { get; set; }

    //formatted display properties
    public string DisplayAmount { get; set; }

    public string DisplayBlendedRate { get; set; }

    public string DisplayBudgetSegmentTotal { get; set; }

    public string DisplayClosedEstimateTotal { get; set; }

    public string DisplayOpenEstimateTotal { get; set; }

    public string DisplayTotalEstimate { get; set; }

    /// <summary>
    /// A localized format string filled with the currency type and the localized name of the unit
    /// of measure.
    /// </summary>
    public string BlendedRateDisplayLabel { get; set; }

    public bool IsEditable { get; set; }

    public string ScopeLabelName { get; set; }

    public string ScopeLabelDetailsUrl { get; set; }

    public string ScopeLabelHoverUrl { get; set; }

    public string ScopeLabel { get; set; }
}

/// <summary>
/// Turns a BudgetCardModel into display strings whose unit depends on AmountType: money,
/// percentage, points or swag.
/// </summary>
public class BudgetViewModelBuilder : IBuildAViewModel<BudgetViewModel>
{
    /// <summary>
    /// The only data source. Build reads it without changing it, so repeated calls give the same
    /// result as long as the time provider's clock stays the same.
    /// </summary>
    private readonly BudgetCardModel _input;
    private readonly ILocalizer _localizer;
    private readonly ICurrencyValueRenderer _currencyValueRenderer;
    private readonly IUrlResolver _urlResolver;
    /// <summary>
    /// Used only by FormatTimeTooltip to get the current local time.
    /// </summary>
    private readonly ITimeProvider _time;

    /// <summary>
    /// Shortcut that formats with the card's own amount type and includes units.
    /// </summary>
    private string ConvertToDisplayValue(BudgetCardModel budgetCardModel, double? value, bool multiplyByRate = true)
    {
        return ConvertToDisplayValue(budgetCardModel, value, budgetCardModel.AmountType, multiplyByRate);
    }

    /// <summary>
    /// Null renders as a non-breaking space so an empty cell keeps its height; it never returns an
    /// empty string.
    /// </summary>
    private string ConvertToDisplayValue(BudgetCardModel budgetCardModel, double? value, BudgetAmountType amountType, bool multiplyByRate = true, bool includeUnitsInString = true)
    {
        if (!value.HasValue)
            return "\u00A0";

        var d = value.Value;

        // Estimate figures reach this switch with the type chosen by IfPercentThanUnits, so in
        // Percentage budgets they render as points or swag instead of percentages.
        switch (amountType)
        {
            case BudgetAmountType.Currency:
                var valueMultiplier = 1d;
                if (multiplyByRate)
                {
                    // With no blended rate the multiplier becomes 0, so every multiplied money
                    // value renders as zero currency.
                    valueMultiplier = budgetCardModel.BlendedRate.GetValueOrDefault();
                }
                // E.g. 10 points at a rate of 150 renders 1500 in the card's currency. With
                // multiplyByRate false, the same 10 renders as 10.
                return _currencyValueRenderer.RenderAsCurrency(d * valueMultiplier, budgetCardModel.CurrencyType);
            // Never multiplied by the rate. The short percent suffix follows the number with no
            // space, e.g. 25 renders as "25.00" plus the suffix in an en-US culture.
            case BudgetAmountType.Percentage:
                return String.Format("{0:N}{1}", d, _localizer.Resolve("Budget'AmountType'Percentage'Short"));
            case BudgetAmountType.Points:
                if (includeUnitsInString)
                    return string.Format("{0:N} {1}", d, _localizer.Resolve("Unit'Budget'Size'Long"));
                // Without units, points and swag render identically, e.g. 1234.5 becomes "1,234.50"
                // in an en-US culture.
                return d.ToString("N");
            case BudgetAmountType.Swag:
                if (includeUnitsInString)
                    return string.Format("{0:N} {1}", d, _localizer.Resolve("Unit'Budget'Size'Swag"));
                return d.ToString("N");
            // Any other amount type renders as a bare number with no unit.
            default:
                return d.ToString("N");
        }
    }

    /// <summary>
    /// Only stores its arguments; no work is done until Build is called.
    /// </summary>
    public BudgetViewModelBuilder(BudgetCardModel input, ILocalizer localizer, ICurrencyValueRenderer currencyValueRenderer, IUrlResolver urlResolver, ITimeProvider time)
    {
        _input = input;
        _localizer = localizer;
        _currencyValueRenderer = currencyValueRenderer;
        _urlResolver = urlResolver;
        _time = time;
    }

    /// <summary>
    /// Estimates are held in points; only Currency budgets convert them, e.g. 12 points at a rate of
    /// 150 gives 1800.
    /// </summary>
    private double? PointsToMoneyIfNecessary(BudgetCardModel input, double? points)
    {
        // A null estimate stays null, and a missing rate turns every Currency value into 0.
        return points.HasValue && input.AmountType == BudgetAmountType.Currency ? points.Value * input.BlendedRate.GetValueOrDefault() : points;
    }

    /// <summary>
    /// Month names follow the current culture, because no format provider is passed.
    /// </summary>
    private static string SpecialDateFormat(DateTime dt)
    {
        return dt.ToString("MMMM dd yyyy");
    }

    public BudgetViewModel Build()
    {
        // Open and closed estimates are summed once here, e.g. open 30 and closed 90 give 120.
        // That total is used both for TotalEstimate and as the denominator for percentage shares.
        double openEstimates = _input.OpenEstimateTotal.GetValueOrDefault();
        double total = openEstimates + _input.ClosedEstimateTotal;
        double totalBudget = _input.BudgetSegmentTotal.GetValueOrDefault();

        // EndDate is exclusive, so the duration spans BeginDate up to but not including EndDate.
        var duration = new Duration(_input.EndDate - _input.BeginDate);
        // DisplayAmount and DisplayBudgetSegmentTotal skip the rate multiplier, while the estimate
        // display totals apply it. So for Currency budgets only the estimate figures are scaled by
        // the rate. Most display totals leave out units, and the tooltips carry them.
        var viewModel = new BudgetViewModel
        {
            Name = _input.Name,
            BeginDate = new DB.DateTime(_input.BeginDate).ToString(),
            LongBeginDate = SpecialDateFormat(_input.BeginDate),
            EndDate = new DB.DateTime(_input.EndDate).ToString(-1),
            LongEndDate = SpecialDateFormat(_input.EndDate.AddDays(-1)),
            Duration = duration.Amount,
            DurationUnit = duration.Units.ToString(),
            AllocationStrategy = _input.AllocationStrategy,
            AllocationStrategyLocalized = _localizer.Resolve(_input.AllocationStrategy),
            Scope = _input.Scope,
            ScopeName = _input.ScopeName,
            OidToken = _input.OidToken,
            UnitOfMeasure = _input.UnitOfMeasureValue,
            Amount = _input.Amount.GetValueOrDefault(),
            DisplayAmount = ConvertToDisplayValue(_input, _input.Amount, _input.AmountType, false, false),
            AmountType = _input.AmountType.ToString(),
            CurrencyType = _input.CurrencyType,
            BlendedRate = _input.BlendedRate.GetValueOrDefault(),
            DisplayBlendedRate = ConvertToDisplayValue(_input, _input.BlendedRate, _input.AmountType, false),
            BlendedRateDisplayLabel = string.Format(_localizer.Resolve("BudgetWizard'Label'BlendedRateDisplay"),
                _input.CurrencyType,
                _input.UnitOfMeasure == BudgetUnitOfMeasure.Points ?
                    _localizer.Resolve("Unit'Budget'Size'Long") :
                    _localizer.Resolve("Unit'Budget'Size'Swag")),

            BudgetSegmentTotal = totalBudget,
            DisplayBudgetSegmentTotal = ConvertToDisplayValue(_input, _input.BudgetSegmentTotal.GetValueOrDefault(), _input.AmountType, false, false),
            ClosedEstimateTotal = PointsToMoneyIfNecessary(_input, _input.ClosedEstimateTotal).GetValueOrDefault(),
            DisplayClosedEstimateTotal = ConvertToDisplayValue(_input, _input.ClosedEstimateTotal, IfPercentThanUnits(_input), true, false),
            OpenEstimateTotal = PointsToMoneyIfNecessary(_input, openEstimates).GetValueOrDefault(),
            DisplayOpenEstimateTotal = ConvertToDisplayValue(_input, _input.OpenEstimateTotal.GetValueOrDefault(), IfPercentThanUnits(_input), true, false),
            TotalEstimate = PointsToMoneyIfNecessary(_input, total).GetValueOrDefault(),
            DisplayTotalEstimate = ConvertToDisplayValue(_input, total, IfPercentThanUnits(_input), true, false),

            TimeTooltip = FormatTimeTooltip(_input),
            EstimateTooltip = FormatEstimateTooltip(_input),
            BudgetTooltip = FormatBudgetTooltip(_input),
            ClosedEstimateTooltip = FormatClosedEstimateTooltip(_input),
            SegmentTooltip = FormatSegmentTotalTooltip(_input),
            SegmentExcessTooltip = FormatSegmentExcessTotalTooltip(_input),

            IsEditable = _input.IsEditable,
            ScopeLabel = _input.ScopeLabel,
            ScopeLabelName = _input.ScopeLabelName,
            ScopeLabelDetailsUrl = _urlResolver.DetailPath(_input.ScopeLabel),
            ScopeLabelHoverUrl = _urlResolver.HoverPath(_input.ScopeLabel),
        };

        // In Percentage mode each allocation shows its share of the overall estimate, e.g. 30 of
        // total 120 displays as 25%. A zero total gives NaN or infinity.
        List<AllocationWithActualTotalViewModel> actualAllocations = _input.ActualAllocations.Select(allocation =>
        {
            // Only the text is a percentage here; the ActualTotal field below still receives the
            // amount, converted to money for Currency budgets.
            double value = _input.AmountType == BudgetAmountType.Percentage ? (allocation.ActualTotal / total * 100.0) : allocation.ActualTotal;
            // A null closed estimate stays null through the division and then renders as 0 through
            // GetValueOrDefault.
            double? closedEstimate = _input.AmountType == BudgetAmountType.Percentage ? (allocation.ClosedEstimate / _input.ClosedEstimateTotal) * 100 : allocation.ClosedEstimate;
            return new AllocationWithActualTotalViewModel
            {
                Name = allocation.Name,
                ActualTotal = PointsToMoneyIfNecessary(_input, allocation.ActualTotal).GetValueOrDefault(),
                DisplayActualTotal = ConvertToDisplayValue(_input, value),
                ClosedEstimate = PointsToMoneyIfNecessary(_input, allocation.ClosedEstimate),
                DisplayClosedEstimate = ConvertToDisplayValue(_input, closedEstimate.GetValueOrDefault()),
                AssetOid = allocation.AssetOid
            };
        }).ToList();


        List<AllocationWithEstimateViewModel> estimateAllocations = _input.Allocations.Select(allocation => new AllocationWithEstimateViewModel
        {
            Name = allocation.Name,
            EstimateAmount = PointsToMoneyIfNecessary(_input, allocation.EstimateAmount),
            DisplayEstimateAmount = ConvertToDisplayValue(_input, allocation.EstimateAmount.GetValueOrDefault(), false),
            AssetOid = allocation.AssetOid
        }).ToList();

        // Attached after the initializer because both lists are built after the view model object.
        viewModel.ActualAllocations = actualAllocations;
        viewModel.EstimateAllocations = estimateAllocations;

        return viewModel;
    }

    /// <summary>
    /// Percentage maps to the budget's unit of measure; every other amount type passes through
    /// unchanged.
    /// </summary>
    private BudgetAmountType IfPercentThanUnits(BudgetCardModel input)
    {
        return input.AmountType == BudgetAmountType.Percentage
            ? (input.UnitOfMeasure == BudgetUnitOfMeasure.Points ? BudgetAmountType.Points : BudgetAmountType.Swag)
            : input.AmountType;
    }

    /// <summary>
    /// Shows the same total as Build but includes units and applies the rate, e.g. a Currency total
    /// of 120 at a rate of 150 renders 18000.
    /// </summary>
    private string FormatEstimateTooltip(BudgetCardModel input)
    {
        double openEstimates = input.OpenEstimateTotal.GetValueOrDefault();
        double total = openEstimates +input.ClosedEstimateTotal;
        return ConvertToDisplayValue(input, total, IfPercentThanUnits(input));
    }

    private string FormatClosedEstimateTooltip(BudgetCardModel input)
    {
        // The absolute closed total, with the rate applied for Currency budgets and in points or
        // swag for Percentage budgets.
        var tooltip = ConvertToDisplayValue(input, input.ClosedEstimateTotal, IfPercentThanUnits(input));

        if (input.AmountType == BudgetAmountType.Percentage)
        {
            var total = input.OpenEstimateTotal + input.ClosedEstimateTotal;
            // Shows the closed share before the absolute value, e.g. 40 closed of 160 gives "25%
            // (40 ...)". A null open total makes the total null, so the percentage shows as blank.
            var percentage = (input.ClosedEstimateTotal / total) * 100;
            // The percentage is formatted with the card's own type, so it gets the percent suffix
            // while the bracketed part keeps its units.
            tooltip = ConvertToDisplayValue(input, percentage) + " (" + tooltip + ")";
        }
        return tooltip;

    }

    private string FormatBudgetTooltip(BudgetCardModel input)
    {
        // Returns null when a non-percentage budget has no amount, so the view can omit the
        // tooltip.
        return input.AmountType == BudgetAmountType.Percentage ? ConvertToDisplayValue(input, input.Amount) : input.Amount.HasValue ? ConvertToDisplayValue(input, input.Amount, false) : null;
    }

    /// <summary>
    /// Percentage budgets render the segment total with the percent suffix. Other budgets render it
    /// with units but without the rate multiplier.
    /// </summary>
    private string FormatSegmentTotalTooltip(BudgetCardModel input)
    {
        double d = input.BudgetSegmentTotal.GetValueOrDefault();
        return input.AmountType == BudgetAmountType.Percentage ? ConvertToDisplayValue(input, d) : ConvertToDisplayValue(input, d, IfPercentThanUnits(input), false);
    }

    private string FormatSegmentExcessTotalTooltip(BudgetCardModel input)
    {
        double spent = input.BudgetSegmentTotal.GetValueOrDefault();
        // Only an overspend produces a value; at or under the amount, or with no amount, diff is
        // null and renders blank.
        double? diff = spent > input.Amount.GetValueOrDefault() && input.Amount != null ? spent - input.Amount.GetValueOrDefault() : null;
        // The same split as FormatSegmentTotalTooltip, applied to the overspend, e.g. spent 120
        // against an amount of 100 renders 20.
        return input.AmountType == BudgetAmountType.Percentage ? ConvertToDisplayValue(input, diff) : ConvertToDisplayValue(input, diff, IfPercentThanUnits(input), false);
    }

    private string FormatTimeTooltip(BudgetCardModel input)
    {
        // Returns null before the budget has started and a fixed past-end message once days
        // elapsed exceed the span.
        TotalAndPastDays totalAndPastDays = TotalAndPastDays.Of(
            input.BeginDate,
            _time.LocalNow,
            input.EndDate,
            true);
        var pastDays = totalAndPastDays.PastDays;
        if (pastDays <= 0)
            return null;
        var totalDays = totalAndPastDays.TotalDays;
        if (pastDays > totalDays)
            return string.Format(_localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'PastEndDate"));
        // Singular is chosen from the total days, not the elapsed days.
        string dayKey = totalDays == 1 ? _localizer.Resolve("Day") : _localizer.Resolve("Plural'Day");
        // Arguments are elapsed days, total days and the day word, e.g. 3 of 10 days in the
        // localized template.
        return string.Format(_localizer.Resolve("Budget'SummaryProgressBar'Title'Time"), pastDays, totalDays, dayKey);
    }
}
