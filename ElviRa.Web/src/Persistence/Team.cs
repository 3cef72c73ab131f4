using System;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using Newtonsoft.Json;

namespace ElviRa.Web.Persistence{
	/// <summary>
	/// Without this attribute the class name would be used as the asset type token.
	/// </summary>
	[AssetType("Team")]
	public class Team : DTO {
		/// <summary>
		/// Name Attribute mapping.
		/// </summary>
		[AttributeDefinition("Name")]
		public string Name { get; set; }

		/// <summary>
		/// Optional Field for Processes.
		/// </summary>
		[AttributeDefinition("HasProcess")]
		public bool HasProcess { get; set; }
 	}
}
