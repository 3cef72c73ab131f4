/*
 * Builds the tag cell for an asset. The constructor logs the tag service in with the current
 * security ticket. GetValue then reads the asset's tags from the column term, asks that service
 * for their colors, and packs tags, colors, a search link and the usual edit flags into a
 * TaggedWithViewModel.
 */
using System.Linq;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    public class TaggedWithColumnMappingDataSource : ColumnMappingDataSource
    {
        private readonly IUrlHelper _urlHelper;
        private readonly ITagApiService _tagApi;

        public TaggedWithColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver, IUrlHelper urlHelper, ITagApiService tagApiService, ISecurity security)
            : base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
            _urlHelper = urlHelper;
            _tagApi = tagApiService;
            // The login happens at construction, before any GetValue call asks the service for tag
            // colors.
            _tagApi.LogIn(security.Ticket);
        }

        /// <summary>
        /// Gets the data for an asset. Returns a TaggedWithViewModel
        /// </summary>
        /// <param name="asset"></param>
        /// <returns></returns>
        public override object GetValue(Asset asset)
        {
            AssetAmbit ambit = new AssetAmbit(asset);
            CellArguments arguments = new CellArguments(asset);
            AttributeColumnTerm column = ColumnTerm as AttributeColumnTerm;
            IAttribute attribute = asset.GetAttribute(column.Definition);
            // The term's value is cast straight to ArrayList and its items to string; Cast is
            // lazy, so tags is enumerated afresh both by the model's Values and by GetTagColors.
            var tags = ((System.Collections.ArrayList)ColumnTerm.GetValue(arguments)).Cast<string>();

            // TagFindUrl points at the Search controller's Tagged action; DefaultTagColor comes
            // from a static member of TagApiService rather than from the injected instance.
            return new TaggedWithViewModel()
                                  {
                                      Name = column.Token,
                                      Label = Localizer.Resolve(ColumnTerm.Title),
                                      IsVisible = ColumnTerm.IsVisible(ambit),
                                      IsEditable = ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(column.Definition, asset),
                                      IsRequired = ColumnTerm.IsRequired,
                                      Values = tags,
                                      TagFindUrl = _urlHelper.Action("Tagged", "Search"),
                                      IsImportant = Helper.IsImportant(asset, attribute.Definition),
                                      TagColors = _tagApi.GetTagColors(tags),
                                      DefaultTagColor = TagApiService.DefaultTagColor,
                                      Description = Helper.GetDescriptionText(Column)
                                  };
        }
    }
}
