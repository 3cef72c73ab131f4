/*
 * Specifies the Issue dimension from the Issue and BaseAsset tables. It carries the name, display
 * id and target date, project, team and owner references, identified-by text and reference, four
 * list-based names, close data, asset state, instigator names and custom fields for Issue.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class Issue : DimensionSpecification
		{
			public Issue(
				ICustomConfiguration customConfig,
				IEnumerable<DimensionSpecification> customListsDimensions,
				Member member,
				Project project,
				Team team)
				: base("Issue")
			{
				SourceTables = new[] { "Issue", "BaseAsset" };

				AddStringField("Name", "BaseAsset.Name");

				AddDisplayIdField("DisplayId", "Issue");

				AddDateField("TargetDate", "TargetDate");
				// The date key reads the same TargetDate source as the date column above and is
				// hidden in ad hoc use.
				AddDateKeyField("TargetDateKey", "TargetDate").HideInAdHoc();

				AddRelatedKey("ProjectKey", "Issue.ScopeID", project).HideInAdHoc();
				AddRelatedField("ProjectName", "Issue.ScopeID", project["Name"]);

				// The team and owner keys are excluded from ad hoc use, while ProjectKey is only
				// hidden; all three names stay visible.
				AddRelatedKey("TeamKey", "Issue.TeamID", team).ExcludeFromAdHoc();
				AddRelatedField("TeamName", "Issue.TeamID", team["Name"]);

				AddRelatedKey("OwnerKey", "Issue.OwnerID", member).ExcludeFromAdHoc();
				AddRelatedField("OwnerName", "Issue.OwnerID", member["Name"]);
				// IdentifiedBy is plain text marked Nullable, not a member lookup like OwnerName.
				AddStringField("IdentifiedBy", "Issue.IdentifiedBy").Nullable();

				AddCustomStringField("Reference", "Issue.Reference");



				// Four list dimensions are created locally, and only their Name fields are read.
				var category = new IssueCategory();
				var priority = new IssuePriority();
				var source = new WorkitemSource();
				var resolution = new IssueResolution();
				AddRelatedField("TypeName", "Issue.CategoryID", category["Name"]);
				AddRelatedField("PriorityName", "Issue.PriorityID", priority["Name"]);
				// Source goes through AddCustomRelation on Issue.Source, which has no ID suffix,
				// unlike the other three lookups.
				AddCustomRelation("SourceName", "Issue.Source", source["Name"]);
				AddRelatedField("ResolutionName", "Issue.ResolutionReasonID", resolution["Name"]);

				AddField(new ClosedDateUTCFieldSpecification(this));
				AddField(new ClosedDateKeyFieldSpecification(this));
				AddField(new ClosedByIDFieldSpecification(this));
				AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

				AddAssetState();
				AddInstigatorNames(member["Name"]);

				AddCustomFields(customConfig, customListsDimensions, new[] { "Issue" });
			}
		}
	}
}
