/*
 * Specifies the StrategicTheme dimension from the StrategicTheme and BaseAsset tables. It carries
 * the name, display id, project name with a hidden key, level name, asset state, close data and
 * custom fields for StrategicTheme.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class StrategicTheme : DimensionSpecification
		{
			public StrategicTheme(ICustomConfiguration customConfig,
					IEnumerable<DimensionSpecification> customListsDimensions,
					Project project,
					Member member)
				: base("StrategicTheme")
			{
				// Default this filter to key
				Key.Description = "Filter";
				SourceTables = new[] { "StrategicTheme", "BaseAsset" };

				AddStringField("Name", "BaseAsset.Name");
				AddDisplayIdField("DisplayId", "StrategicTheme");

				AddRelatedKey("ProjectKey", "StrategicTheme.ScopeID", project).HideInAdHoc();
				AddRelatedField("ProjectName", "StrategicTheme.ScopeID", project["Name"], "Project Name");

				// The local variable has the same name as its type. Only its Name field is read,
				// for the Level column.
				var StrategicThemeLevel = new StrategicThemeLevel();
				AddRelatedField("Level", "StrategicTheme.LevelID", StrategicThemeLevel["Name"],
					"Level");

				// A blank asset state is given the value Active, as in EpicStatus and
				// WorkitemStatus.
				AddAssetState().SetBlankValue("Active");

				AddField(new ClosedDateUTCFieldSpecification(this));
				AddField(new ClosedDateKeyFieldSpecification(this));
				AddField(new ClosedByIDFieldSpecification(this));
				// ClosedByName resolves ClosedAudit.ChangedByID against the member dimension
				// passed in.
				AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

				AddCustomFields(customConfig, customListsDimensions, new[] { "StrategicTheme" });
			}
		}
	}
}
