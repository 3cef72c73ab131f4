/*
 * Runs a report from string parameters into named lists of values; GetDescription returns the same
 * shape.
 */
using System.Collections.Generic;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Reports;

public interface IReportQuery
{
    Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters);
    Dictionary<string, List<object>> GetDescription();
}
