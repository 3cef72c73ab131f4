/*
 * Reacts to a custom field change by reading the changed asset's Name and the Name of its related
 * Asset, then appending that pair to the field-order service.
 */
using System.Linq;
using ElviRa.Eventing;
using static ElviRa.Services;

namespace ElviRa.Web.DomainServices.FieldOrder {
    public class CustomFieldOrderChangedListener {
        private readonly IRetrieveData _retrieveData;
        private readonly IFieldOrderService _fieldOrder;

        public CustomFieldOrderChangedListener(IRetrieveData retrieveData, IFieldOrderService fieldOrder) {
            _retrieveData = retrieveData;
            _fieldOrder = fieldOrder;
        }

        public void OnCustomFieldChanged(CustomFieldChangedEventArgs args) {
            var query = new Query2(args.AssetOid);
            query.Select("Name");
            query.Select("Asset.Name");

            var result = _retrieveData.Retrieve(query);
            // First throws if the query returns no asset, so the event's oid is expected to
            // resolve.
            var asset = result.Assets.First();
            var name = asset.GetAttributeValue("Name").ToString();
            var assetName = asset.GetAttributeValue("Asset.Name").ToString();

            _fieldOrder.Append(assetName, name);
        }
    }
}
