/*
 * Maps a Timebox asset to a DTO whose values come from attribute definition strings, including
 * estimate sums over primary workitems filtered by $ScopeContext and $Team.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.IterationScheduling;

[AssetType("Timebox")]
public class BucketDto : DTO
{
    [AttributeDefinition("Name")]
    public string Name { get; set; }
        
    /// <summary>
    /// Sums estimates of all primary workitems not marked Dead, whatever their state.
    /// </summary>
    [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Scope=$ScopeContext;Team=$Team].Estimate.@Sum")]
    public double? BacklogEstimate { get; set; }

    /// <summary>
    /// Filters on EffectiveAssetState instead of AssetState, counting only closed workitems.
    /// </summary>
    [AttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$ScopeContext;Team=$Team].Estimate.@Sum")]
    public double? Completed { get; set; }

    [AttributeDefinition]
    public DateTime CreateDate { get; set; }

    [AttributeDefinition]
    public DateTime BeginDate { get; set; }

    [AttributeDefinition]
    public DateTime EndDate { get; set; }

    [AttributeDefinition("AssetState")]
    public AssetState AssetState { get; set; }
}
