/*
 * Builds the timesheet view model for a workitem identified by a token, choosing between a
 * single-item query and a tree query. Build parses the token against the meta model. It then uses
 * the asset type and that type's effort tracking level to pick a path. Both paths query
 * TimesheetAddWorkitemViewModel, skip dead items and return the first result.
 */
namespace ElviRa.Web.ModelBuilders.Timesheets
{
    using System.Linq;

    using ElviRa.Meta;
    using ElviRa.Retrieval;
    using ElviRa.Web.Models.Timesheets;
    using ElviRa.Web.Util;

    public class TimesheetWorkitemViewModelBuilder : IBuildAViewModel<AddAssetToTimesheetCriteria, ITimesheetWorkitemViewModel>
    {
        private readonly IMappingBuilder _query;
        private readonly IMetaModel _meta;
        private readonly IAssetType _primaryWorkitemAssetType;
        private readonly IEffortTrackingSettingManager _effortTracking;

        public TimesheetWorkitemViewModelBuilder(IMappingBuilder query, IMetaModel meta, IEffortTrackingSettingManager effortTracking)
        {
            _query = query;
            _meta = meta;
            _effortTracking = effortTracking;

            // Looked up once here so that each Build call can compare asset types against it.
            _primaryWorkitemAssetType = _meta.GetAssetType("PrimaryWorkitem");
        }

        public ITimesheetWorkitemViewModel Build(AddAssetToTimesheetCriteria input)
        {
            var oid = Oid.FromToken(input.OidToken, _meta);
            var assetType = oid.AssetType;

            var assetTypeIs_PrimaryWorkitem = assetType.Is(_primaryWorkitemAssetType);

            var assetTypeSharesPrimaryWorkitemEffort = (assetTypeIs_PrimaryWorkitem && _effortTracking.GetTrackingLevel(assetType) == TrackingLevel.Mix)
                                        || _effortTracking.GetTrackingLevel(assetType) == TrackingLevel.Off;

            var workitemIsPartOfParentTree = !assetTypeIs_PrimaryWorkitem // secondary workitem or defect
                                        && _effortTracking.GetTrackingLevel(assetType) == TrackingLevel.On;

            // The tree path is taken for a primary workitem at Mix, for any type at Off, and for a
            // non-primary type at On. A primary workitem at On or a non-primary type at Mix takes
            // the single-item path.
            if (assetTypeSharesPrimaryWorkitemEffort || workitemIsPartOfParentTree)
            {
                return BuildWithChildren(oid);
            }

            return BuildWithOutChildren(oid);
        }

        private ITimesheetWorkitemViewModel BuildWithOutChildren(Oid oid)
        {
            // Filters on the workitem's ID alone, so no related items are fetched.
            var resultWIs =
                _query.For<TimesheetAddWorkitemViewModel>().Filter2Token("Workitem.ID=$Oid").WithFilterContext("$Oid", oid).WhereNotDead().Retrieve();

            // First throws if no live workitem matched.
            return resultWIs.First();
        }

        private ITimesheetWorkitemViewModel BuildWithChildren(Oid oid)
        {
            // Primary workitems filter by ParentAndMe; every other asset type filters by
            // ChildrenAndMe.
            var filter = oid.AssetType.Is(_primaryWorkitemAssetType) ? "Workitem.ParentAndMe=$Oid" : "Workitem.ChildrenAndMe=$Oid";

            var resultWIs = _query
                .For<TimesheetAddWorkitemViewModel>()
                .Filter2Token(filter)
                .WithFilterContext("$Oid", oid)
                .WhereNotDead()
                .TreeBy("Parent", true, (item, parent, depth) =>
                {
                    if(parent != null)
                        parent.AddChild(item);
                })
                .Retrieve();

            return resultWIs.First();
        }
    }
}
