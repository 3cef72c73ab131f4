/*
 * Holds the editable fields sent when saving an existing budget by oidToken; unlike the create
 * model it has no scope, strategy, duration or unit of measure.
 */
using System;

namespace ElviRa.Web.Models.Budget;

public class SaveBudgetModel
{
    public string oidToken { get; set; }
    public string name { get; set; }
    public DateTime beginDate { get; set; }
    public DateTime endDate { get; set; }
    public double? amount { get; set; }
    public string amountType { get; set; }
    public string currencyType { get; set; }
    public double? blendedRate { get; set; }
    public string program { get; set; }
    public string otherCurrencyType { get; set; }
}
