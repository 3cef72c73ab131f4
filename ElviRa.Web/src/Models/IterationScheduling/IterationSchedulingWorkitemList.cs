/*
 * Defines a Timebox DTO listing the teams of its live workitems, plus plain classes for the
 * scheduling view's state: expanded entries, team lists per timebox and a showClosed flag.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.IterationScheduling;

[AssetType("Timebox")]
public class IterationWithTeams : DTO
{
    /// <summary>
    /// Walks workitems that are not Dead and have a Team, then maps each Team to WorkitemTeam.
    /// </summary>
    [Relation("Workitems[AssetState!='Dead';Team].Team", typeof(WorkitemTeam))]
    public IEnumerable<WorkitemTeam> Teams { get; set; }
}

[AssetType("Team")]
public class WorkitemTeam : DTO
{
}

public class IterationSchedulingUIState
{
    public List<string> expanded { get; set; }
    public List<TimeboxWithTeamsData> timeboxesWithTeams { get; set; }
    public bool showClosed { get; set; }

    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    public IterationSchedulingUIState()
    {
        expanded = new List<string>();
        timeboxesWithTeams = new List<TimeboxWithTeamsData>();
    }
}

public class TimeboxWithTeamsData
{
    public string oidToken { get; set; }
    public List<string> teams { get; set; }

    public TimeboxWithTeamsData()
    {
        // Starts empty rather than null, as does the team list.
        oidToken = string.Empty;
        teams = new List<string>();
    }
}
