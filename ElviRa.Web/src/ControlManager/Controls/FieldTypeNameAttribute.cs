/*
 * Attribute that attaches one field type name string to code, read back through Name.
 */
namespace ElviRa.Web.ControlManager.Controls {
    public class FieldTypeNameAttribute : System.Attribute {
        public string Name { get; }

        public FieldTypeNameAttribute(string name) { Name = name; }
    }
}
