/*
 * Holds the fields for creating a budget under lowercase names; amount and blended rate are
 * nullable, while the dates and duration are value types that stay at their defaults when unset.
 */
using System;

namespace ElviRa.Web.Models.Budget;

public class CreateBudgetModel
{
    public string scopeOidToken { get; set; }
    public string oidToken { get; set; }
    public string name { get; set; }
    public string strategy { get; set; }
    public string program { get; set; }
    public DateTime beginDate { get; set; }
    public DateTime endDate { get; set; }
    public int duration { get; set; }
    public string durationUnit { get; set; }
    public double? amount { get; set; }
    public string amountType { get; set; }
    public string currencyType { get; set; }
    public double? blendedRate { get; set; }
    public string otherCurrencyType { get; set; }
    public string unitOfMeasure { get; set; }
}
