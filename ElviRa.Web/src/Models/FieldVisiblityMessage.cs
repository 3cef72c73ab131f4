/*
 * Holds a member, a scheme, an attribute definition and a visibility flag as public fields.
 */
namespace ElviRa.Web.Models {
    public class FieldVisiblityMessage {
        public Oid MemberOid;
        public Oid SchemeOid;
		public IAttributeDefinition AttributeDef;
        public bool Visible;
    }
}
