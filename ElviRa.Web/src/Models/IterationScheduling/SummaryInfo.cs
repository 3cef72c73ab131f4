/*
 * Collects one timebox's summary: a progress bar, labelled value pairings kept in the order added,
 * planned and completed figures, and current and locked flags.
 */
using System.Collections.Generic;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models.IterationScheduling;

public class SummaryInfo
{
    public SummaryInfo(string timeboxOid)
    {
        TimeboxOid = timeboxOid;
        Pairings = new List<SummaryPairing>();
    }

    public string TimeboxOid { get; }
    public IRelativeHtmlProgressBar EstimateProgressBar { get; set; }
    public List<SummaryPairing> Pairings { get; }

    public void AddPairing(double value, string label)
    {
        Pairings.Add(new SummaryPairing(value, label));
    }
    public double? Completed { get; set; }
    public double? Planned { get; set; }
    /// <summary>
    /// Null when Completed is unset; a missing Planned counts as zero, so Completed 8 and Planned
    /// 10 gives -2.
    /// </summary>
    public double? PlannedVsCompleted => Completed.HasValue ? Completed.Value - Planned.GetValueOrDefault() : null;
    public bool IsCurrent { get; set; }
    public bool IsLocked { get; set; }
}
