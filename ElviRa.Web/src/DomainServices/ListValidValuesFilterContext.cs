using ElviRa.Meta;
using ElviRa.Retrieval;

namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Retrieval mapping of a Workitem's Oid and its Scope attribute, bound through the attributes
    /// on its properties.
    /// </summary>
    [AssetType("Workitem")]
    public class ListValidValuesFilterContext {
        [Oid]
        public Oid Oid {
            get;
            set;
        }

        [AttributeDefinition("Scope")]
        public Oid Scope {
            get; set;
        }
    }
}
