/*
 * Renders an allocation row's open-estimate cell using a calculator that each subclass chooses,
 * together with budget settings read from the row. ModifyQuery and GetNeededAttributes pass
 * through to that calculator and add the budget end date, blended rate, amount type and currency
 * type, which GetRawText reads later. GetRawText runs the calculator to get a breakdown list and
 * sums it into the shown amount. It embeds the list as JSON on a breakdown icon and adds an
 * unfinished-work icon when some row is overdue with estimate left. Amounts show as plain numbers,
 * or as currency at the blended rate when the amount type is Currency.
 */
namespace ElviRa.Web
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Web.Mvc;
  using Controls;
  using ControlManager;
  using Domain.Enumerations;
  using Models;
  using Models.Budget;
  using Profile;
  using ServiceLocator;
  using Util;

  public abstract class AllocationOpenEstimateRollupWithNotifierBase : CustomColumnTerm
  {
    public AllocationOpenEstimateRollupWithNotifierBase(IProfile config) : base(config, "AssetTypeKey")
    {
      Token = Name = "%" + Config.Name;
    }

    /// <summary>
    /// Each subclass supplies this. The query changes, the attribute list and the Calculate call
    /// all go through it, so it decides both what is fetched and what is shown.
    /// </summary>
    protected abstract CustomColumnCalculator calculator { get; }

    ILocalizer _localizer { get { return Locator.Resolve<ILocalizer>(); } }
    ICurrencyValueRenderer _currencyValueRenderer { get { return Locator.Resolve<ICurrencyValueRenderer>(); } }

    IAttributeDefinition _budgetEndDateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.EndDate"); } }
    IAttributeDefinition _budgetBlendedRateAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.BlendedRate"); } }
    IAttributeDefinition _budgetAmountTypeAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.AmountType"); } }
    IAttributeDefinition _budgetCurrencyTypeAttribute { get { return Helper.ToAttributeDefinition("Allocation.Budget.CurrencyType"); } }

    public override void ModifyQuery(IQuery2 query)
    {
      calculator.ModifyQuery(query);
    }

    public override AttributeSelection GetNeededAttributes(IControlManager controlManager)
    {
      // Adds the four budget attributes that GetRawText reads from the row to the calculator's own
      // selection.
      var selection = calculator.GetNeededAttributes();
      selection.Add(
        _budgetEndDateAttribute,
        _budgetBlendedRateAttribute,
        _budgetAmountTypeAttribute,
        _budgetCurrencyTypeAttribute
      );

      return selection;
    }

    public override V1ControlRenderer GetCellContents(CellArguments args)
    {
      return new V1Span { GetRawText(args) };
    }

    public override string GetRawText(CellArguments args)
    {
      Asset asset = args.Asset;
      // A row with a null Oid renders an empty cell and never reaches the calculator.
      if (asset.Oid.IsNull) return string.Empty;
      var endDate = (DateTime)asset.GetAttributeValue(_budgetEndDateAttribute);

      var breakdownList = (List<BudgetOpenEstimateDetailBreakdown>)calculator.Calculate(asset);
      // The shown amount is the sum of AppliedOpenEstimate over all rows, or 0.0 for an empty
      // list; for example, rows of 2.5 and 4 give 6.5.
      var unfinishedEstimate = breakdownList.Any() ? breakdownList.Select(x => x.AppliedOpenEstimate).Sum() : 0.0;

      TagBuilder openEstimateTag = new TagBuilder("span");
      // The amount type falls back to Points and the blended rate to 0, so a Currency budget with
      // no rate renders a currency zero.
      var amountType = asset.GetAttributeValueOrDefault<string>(_budgetAmountTypeAttribute, BudgetAmountType.Points.ToString());
      var currencyType = asset.GetAttributeValueOrDefault<string>(_budgetCurrencyTypeAttribute);
      var blendedRate = asset.GetAttributeValueOrDefault<double>(_budgetBlendedRateAttribute, 0);

      string result;

      if (amountType == BudgetAmountType.Currency.ToString())
      {
        // Converts the estimate to money through the blended rate; for example, 6.5 at a rate of
        // 100 renders 650 in the row's currency type.
        result = _currencyValueRenderer.RenderAsCurrency(unfinishedEstimate * blendedRate, currencyType);

        // Sets the thread's static formatter, shared by every breakdown on this thread, so it keeps
        // the rate and currency of whichever row this thread rendered last. In hours mode it is
        // not reset.
        BudgetOpenEstimateDetailBreakdown.Formatter = (input) =>
        {
          return _currencyValueRenderer.RenderAsCurrency(input * blendedRate, currencyType);
        };
      }
      else
      {
        result = unfinishedEstimate.ToString("N");
      }

      openEstimateTag.SetInnerText(result);

      openEstimateTag.AddCssClass("open-estimate");

      TagBuilder breakdownIcon = new TagBuilder("span");
      breakdownIcon.AddCssClass("breakdown-icon");
      breakdownIcon.AddCssClass("open-estimate");
      breakdownIcon.Attributes.Add("data-breakdown", System.Web.Helpers.Json.Encode(breakdownList));

      TagBuilder notificationIcon = new TagBuilder("span");

      DateTime currentDate = Global.Time.LocalNow;

      // The notice shows only while now is before the budget end date and some row's project ended
      // before now with OpenEstimate above 0. A row whose ProjectEndDate is null never matches,
      // because a lifted comparison with null is false.
      if (breakdownList.Any(bdb => bdb.ProjectEndDate < currentDate && bdb.OpenEstimate > 0&& currentDate < endDate))
      {
        string unfinishedWorkIcon = string.Empty;

        // The notice amount sums the raw OpenEstimate of overdue rows, not the overlap-weighted
        // value; for example, overdue rows of 5 and 3 give 8, or 800 in currency at a rate of 100.
        var openEstimate = breakdownList
            .Where(bdb => bdb.ProjectEndDate < currentDate && bdb.OpenEstimate > 0)
            .Select(bdb => bdb.OpenEstimate)
            .Sum();

        var formattedOpenEstimateAmount = openEstimate.ToString("N");

        if(amountType == BudgetAmountType.Currency.ToString())
        {
          formattedOpenEstimateAmount = _currencyValueRenderer.RenderAsCurrency(openEstimate * blendedRate, currencyType);
        }

        var notificationIconSvg = new V1Svg(new IconModel("icon-unfinished-work"));
        unfinishedWorkIcon = notificationIconSvg.RenderToHtml();
        notificationIcon.InnerHtml = unfinishedWorkIcon;

        notificationIcon.Attributes.Add("Title",
          string.Format(_localizer.Resolve("Budget'Label'UnfinishedWorkIcon"), formattedOpenEstimateAmount, Environment.NewLine));
      }
      else
      {
        // This class is added only when no unfinished-work notice is shown, and the notice span
        // then stays empty.
        openEstimateTag.AddCssClass("has-open-estimate");
      }

      return string.Format("{0}{1}{2}", openEstimateTag, breakdownIcon, notificationIcon);
    }
  }
}
