/*
 * Keeps a field order per asset type. Sort orders items of any type, reading each item's attribute
 * name through the selector. Save and Append change the stored order.
 */
namespace ElviRa.Web.DomainServices.FieldOrder {
    using System.Collections.Generic;

    public interface IFieldOrderService {
        IEnumerable<T> Sort<T>(string parentAssetType, IEnumerable<T> list, System.Func<T, string> selectAttributeName);
        void Save(string assetType, IEnumerable<string> fields);
        void Append(string assetType, string field);
    }
}
