/*
 * Formats a number as currency in the current culture with a given symbol, scaling values of a
 * thousand or more down and appending a localized thousand, million or billion suffix.
 */
using System;
using System.Globalization;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Budget;

public class CurrencyValueRenderer : ICurrencyValueRenderer
{
    private readonly ILocalizer _localizer;

    public CurrencyValueRenderer(ILocalizer localizer)
    {
        _localizer = localizer;
    }
    
    public string RenderAsCurrency(double value, string currencySymbol)
    {
        // The clone is changed instead of the current culture's own format info, which is usually
        // read-only.
        NumberFormatInfo clone = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
        clone.CurrencySymbol = currencySymbol ?? "$";

        // The base-10 log picks the scale: 2,500,000 gives about 6.4, so it is divided to 2.5,
        // shown with one decimal, then the million suffix.
        var logOfValue = Math.Log10(value);
        var suffix = "";

        if (logOfValue >= 9)
        {
            suffix = _localizer.Resolve("Budget'Billion'Suffix");
            value = value / 1000000000;
            return value.ToString("c1", clone) + suffix;
        } 
        if (logOfValue >= 6) 
        {
            suffix = _localizer.Resolve("Budget'Million'Suffix");
            value = value / 1000000;
            return value.ToString("c1", clone) + suffix;
        }
        if (logOfValue >= 3)
        {
            suffix = _localizer.Resolve("Budget'Thousand'Suffix");
            value = value / 1000;
            return value.ToString("c1", clone) + suffix;
        }

        // Zero gives negative infinity and negatives give NaN, so both land here unscaled.
        return value.ToString("c", clone) + suffix;
    }
}
