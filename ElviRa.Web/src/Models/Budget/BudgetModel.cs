/*
 * Carries a budget's scope and own tokens, name, strategy, start date, Duration and decimal Amount
 * as a plain data model.
 */
using System;
using ElviRa.Domain.Enumerations;

namespace ElviRa.Web.Models.Budget;

public class BudgetModel
{
    public string ScopeOidToken { get; set; }
    public string OidToken { get; set; }
    public string Name { get; set; }

    public string Strategy { get; set; }

    public DateTime BeginDate { get; set; }

    public Duration Duration { get; set; }

    public decimal Amount { get; set; }
}
