/*
 * Maps a Team asset to its name, closed flag and two estimate sums over its primary workitems
 * within $Timebox and $ScopeContext.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.IterationScheduling;

[AssetType("Team")]
public class TeamIterationSchedulingDto : DTO
{
    [AttributeDefinition]
    public string Name { get; set; }

    [AttributeDefinition]
    public bool IsClosed { get; set; }

    /// <summary>
    /// Counts only closed workitems, while the next attribute counts all not marked Dead.
    /// </summary>
    [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Timebox=$Timebox;Scope=$ScopeContext].Estimate.@Sum")]
    public double? PrimaryWorkItemClosedEstimate { get; set; }

    [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead';Timebox=$Timebox;Scope=$ScopeContext].Estimate.@Sum")]
    public double? PrimaryWorkItemEstimate { get; set; }
}
