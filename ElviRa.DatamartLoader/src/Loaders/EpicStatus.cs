/*
 * Specifies the EpicStatus dimension from List rows whose AssetType is EpicStatus, together with
 * Status_Now. It carries the list name, rank, asset state and reporting category.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class EpicStatus : DimensionSpecification
        {
            public EpicStatus() : base("EpicStatus", "Epic Status Values")
            {
                SourceTables = new[] { "List", "Status_Now" };

                WhereClause = "where List.AssetType='EpicStatus'";

                AddField(new ListNameFieldSpecification(this));
                AddField(new RankFieldSpecification(this));
                // A blank asset state is given the value Active.
                AddAssetState().SetBlankValue("Active");
                var reportingCategoryField = new ReportingCategoryFieldSpecification(this, "ReportingCategory");
                AddField(reportingCategoryField);

                // The four audit columns stay out of ad hoc use for this dimension.
                CreateDate.ExcludedFromAdHoc = true;
                ModifiedDate.ExcludedFromAdHoc = true;
                CreatedByKey.ExcludedFromAdHoc = true;
                ModifiedByKey.ExcludedFromAdHoc = true;
            }
        }
    }
}
