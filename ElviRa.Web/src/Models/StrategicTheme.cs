using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// This class wraps access to the Strategic Theme asset type, essentially a mapping between
    /// attributes and properties.
    /// </summary>
    [AssetType("StrategicTheme")]
    public class StrategicTheme
    {
       
        [Oid]
        public string Oid { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
