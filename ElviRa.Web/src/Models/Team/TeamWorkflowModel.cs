/*
 * Maps a TeamWorkflow asset and its workflow transitions to objects ready for JSON. Attributes
 * bind each property to an asset attribute or to the asset's Oid, and JsonProperty fixes the JSON
 * key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Retrieval;
namespace ElviRa.Web.Models.Team {
	[AssetType("TeamWorkflow")]
	public class TeamWorkflowModel {
		[JsonProperty("id")]
		[Oid]
		public string ID { get; set; }
		[JsonProperty("team")]
		[AttributeDefinition("Team")]
		public string Team { get; set; }
		[JsonProperty("description")]
		[AttributeDefinition("Description")]
		public string Description { get; set; }
		/// <summary>
		/// Loads only transitions whose AssetState is not Dead, each mapped through
		/// WorkflowTransitionModel.
		/// </summary>
		[JsonProperty("workflowTransitions")]
		[Relation("WorkflowTransitions[AssetState!='Dead']", typeof(WorkflowTransitionModel))]
		public IList<WorkflowTransitionModel> WorkflowTransitions { get; set; }
	}

	[AssetType("WorkflowTransition")]
	public class WorkflowTransitionModel {
		[JsonProperty("id")]
		[Oid]
		public string ID { get; set; }
		[JsonProperty("toStatusId")]
		[AttributeDefinition("ToStatus")]
		public string ToStatusId { get; set; }
		/// <summary>
		/// Multi-valued attributes map to lists of tokens.
		/// </summary>
		[JsonProperty("allowedStatusIds")]
		[AttributeDefinition("AllowedStatuses")]
		public IList<string> AllowedStatusIds { get; set; }
		[JsonProperty("allowedRoleIds")]
		[AttributeDefinition("AllowedRoles")]
		public IList<string> AllowedRoleIds { get; set; }
		[JsonProperty("validForAssetType")]
		[AttributeDefinition("ValidForAssetType")]
		public string ValidForAssetType { get; set; }
	}
}
