/*
 * Plain holder that pairs a scope name and scope value with a type string.
 */
namespace ElviRa.Web.Models
{
    public class AssetDetail
    {
        public string ScopeName { get; set; }

        public string ScopeValue { get; set; }

        public string Type { get; set; }
    }
}
