/*
 * Maps the ValueStream asset type's id and Name attribute onto two string properties.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    [AssetType("ValueStream")]
    public class ValueStream
    {
        [Oid]
        public string Oid { get; set; }

        [AttributeDefinition("Name")] public string Name { get; set; }
    }
}
