/*
 * Named entry tied to a query context token that holds Oids per asset type; it answers whether a
 * type, an asset or the null Oid is selected, and can be added to or cleared.
 */
namespace ElviRa.Web.Gadgets {
    public interface IMyFilterEntryWrapper {
        string Name { get; set; }
        bool IsSelected(IAssetType type);
        string QueryContextToken { get; set; }
        bool IsNullOidSelected(IAssetType type);
        bool IsSelected(Asset asset);
        void Add(IAssetType type, Oid value);
        void Clear();
    }
}
