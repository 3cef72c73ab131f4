/*
 * Maps a Scope asset with its begin and end dates and two sums filtered by a $Team parameter. One
 * is the Estimate of its primary workitems that are not Dead, the other the Swag of its epics that
 * are not Dead; either sum may be null.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class TeamOtherAssignedWorkScopesDto : DTO
    {
        [AttributeDefinition(new string[] { })]
        public DateTime BeginDate { get; set; }

        [AttributeDefinition(new string[] { })]
        public DateTime EndDate { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead';Team=$Team].Estimate.@Sum")]
        public double? AssignedEstimate { get; set; }

        [AttributeDefinition("Workitems:Epic[AssetState!='Dead';Team=$Team].Swag.@Sum")]
        public double? AssignedSwag { get; set; }
    }
}
