/*
 * Specifies the Request dimension from the Request and BaseAsset tables. It carries the name,
 * display id, project and owner references, requested-by text and reference, five list-based
 * names, the epic the request was spurred by, asset state, instigator names, close data and custom
 * fields for Request.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class Request : DimensionSpecification
		{
			public Request(ICustomConfiguration customConfig,
							IEnumerable<DimensionSpecification> customListsDimensions,
							Member member,
							Project project,
							Epic epic)
				: base("Request")
			{
				SourceTables = new[] { "Request", "BaseAsset" };
				AddStringField("Name", "BaseAsset.Name");
				AddDisplayIdField("DisplayId", "Request");

				AddRelatedKey("ProjectKey", "Request.ScopeID", project).HideInAdHoc();
				AddRelatedField("ProjectName", "Request.ScopeID", project["Name"]);

				// The owner key is excluded from ad hoc use, while ProjectKey above is only
				// hidden.
				AddRelatedKey("OwnerKey", "Request.OwnerID", member).ExcludeFromAdHoc();
				AddRelatedField("OwnerName", "Request.OwnerID", member["Name"]);
				AddStringField("RequestedBy", "Request.RequestedBy").Nullable();
				AddCustomStringField("Reference", "Request.Reference");
				// Five list dimensions are created here, and only their Name fields are read.
				var category = new RequestCategory();
				var priority = new RequestPriority();
				var status = new RequestStatus();
				var source = new WorkitemSource();
				var resolution = new RequestResolution();
				AddRelatedField("TypeName", "Request.CategoryID", category["Name"]);
				AddRelatedField("PriorityName", "Request.PriorityID", priority["Name"]);
				AddRelatedField("StatusName", "Request.StatusID", status["Name"]);
				// Source goes through AddCustomRelation on Request.Source, which has no ID suffix,
				// unlike the other lookups.
				AddCustomRelation("SourceName", "Request.Source", source["Name"]);
				AddRelatedField("ResolutionName", "Request.ResolutionReasonID", resolution["Name"]);

				// The service request can be spurrT by a epic
				AddRelatedKey("SpurredByKey", "Request.SpurredByID", epic);
				// The name resolves the same Request.SpurredByID as the key above. That key is the
				// only one here that is neither hidden nor excluded from ad hoc use.
				AddRelatedField("SpurredByName", "Request.SpurredByID", epic["Name"]);

				AddAssetState();
				AddInstigatorNames(member["Name"]);

				AddField(new ClosedDateUTCFieldSpecification(this));
				AddField(new ClosedDateKeyFieldSpecification(this));
				AddField(new ClosedByIDFieldSpecification(this));
				AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

				AddCustomFields(customConfig, customListsDimensions, new[] { "Request" });
			}
		}
	}
}
