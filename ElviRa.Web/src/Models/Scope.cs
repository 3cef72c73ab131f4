/*
 * Maps scope assets in three shapes that share one asset type: a base with name, indent and closed
 * flag, a field configuration shape adding scheme details and ancestor count, and a select list
 * shape adding scheme ownership.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Scope")]
    public class Scope : DTO
    {
        [AttributeDefinition("Name")]
        public string DisplayName { get; set; }
        public int Indent { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool Closed { get; set; }

        /// <summary>
        /// Two non-breaking spaces per level, so indent 3 gives six spaces before the name.
        /// </summary>
        public string IndentedName { get { return new string('\u00A0', Indent * 2) + DisplayName; } }

        /// <summary>
        /// Names longer than length are cut and get " ..." appended; "Release Alpha" with length 7
        /// gives "Release ...".
        /// </summary>
        public string LimitedDisplayName(int length) {
            if (DisplayName.Length > length) {
                return DisplayName.Substring(0, length) + " ...";
            }
            return DisplayName;
        }
    }

    [AssetType("Scope")]
    public class ScopeForFieldConfiguration : Scope
    {
        [AttributeDefinition("OwnsScheme")]
        public bool OwnsScheme { get; set; }

        [AttributeDefinition("ParentAndUp.@Count")]
        public int AncestorCount { get; set; }

        [AttributeDefinition("Scheme")]
        public Oid Scheme { get; set; }

        [AttributeDefinition("Scheme.IsRequiredAtClose")]
        public bool IsRequiredAtClose { get; set; }

        [AttributeDefinition("Scheme.OwnedByScope.Name")]
        public string SchemeOwner { get; set; }

        /// <summary>
        /// AncestorCount counts ParentAndUp, so zero means the scope has no parent.
        /// </summary>
        public bool HasAncestor => AncestorCount > 0;

        public bool HasSchemeOwner => !string.IsNullOrEmpty(SchemeOwner);
    }

    [AssetType("Scope")]
    public class ScopeForSelectList : Scope
    {
        [AttributeDefinition("OwnsScheme")]
        public bool OwnsScheme { get; set; }

        [AttributeDefinition("Scheme")]
        public string SchemeOid { get; set; }
    }
}
