/*
 * Defines the base type for picker choices, a localizable name read from the store plus an indent
 * that isn't mapped to an attribute. It also defines a system-admin model that pairs member rows
 * with column definitions.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {

    public abstract class MoveToTargetDTO : DTO {
        [AttributeDefinition]
        public V1LocalizableString Name { get; set; }

        public int Indent { get; set; }
    }

    public class SystemAdminViewModel {
        public SystemAdminViewModel(System.Collections.Generic.IEnumerable<MemberViewModel> members, System.Collections.Generic.IEnumerable<IColumnManagerColumn> columns) {
            Members = members;
            Columns = columns;
        }

        public System.Collections.Generic.IEnumerable<MemberViewModel> Members { get; private set; }
        public System.Collections.Generic.IEnumerable<IColumnManagerColumn> Columns { get; set; }

        [AssetType("Member")]
        public class MemberViewModel {

            [Oid]
            public Oid Oid { get; set; }

            [AttributeDefinition]
            public string Name { get; set; }

            [AttributeDefinition]
            public string Nickname { get; set; }

            [AttributeDefinition]
            public string Username { get; set; }

            /// <summary>
            /// Parses the text of the Oid key as an int, so a key that isn't a decimal integer in
            /// int range throws.
            /// </summary>
            public int ID => int.Parse(Oid.Key.ToString());

        }
    }
}
