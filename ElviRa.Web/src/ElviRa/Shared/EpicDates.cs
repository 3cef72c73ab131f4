/*
 * Maps the PlannedStart, PlannedEnd and scope begin and end date attributes of an Epic asset onto
 * a data object.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Shared {
	[AssetType("Epic")]
	class EpicDates : DTO {
		[AttributeDefinition("PlannedStart")] public DateTime? PlannedStart { get; set; }

		[AttributeDefinition("PlannedEnd")] public DateTime? PlannedEnd { get; set; }

		/// <summary>
		/// Unlike the other three dates this one is not nullable, so a missing value cannot arrive
		/// as null.
		/// </summary>
		[AttributeDefinition("Scope.BeginDate")] public DateTime ScopeBegin { get; set; }

		[AttributeDefinition("Scope.EndDate")] public DateTime? ScopeEnd { get; set; }
	}
}
