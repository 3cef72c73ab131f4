/*
 * Describes a form field keyed by attribute name, with visibility, a required message and a client
 * ID and CSS selector derived from that name; the generic subclass adds a typed value.
 */
namespace ElviRa.Web.Models
{
    public class Field
    {
        public Field(string attributeName)
        {
            IsVisible = true; // default to true rather than force this logic into the constructors for all 6 new tasks views models
            AttributeName = attributeName;
        }

        public string AttributeName { get; private set; }
        public bool IsVisible { get; set; }
        public string RequiredMessage { get; set; }
        /// <summary>
        /// A field counts as required exactly when a message is set, so even an empty message makes
        /// it required.
        /// </summary>
        public bool IsRequired
        {
            get { return RequiredMessage != null; }
        }
        public string DisplayNameTag { get; set; }

        public string ClientID { get { return AttributeName; } }
        public string ColumnName { get; set; }
        /// <summary>
        /// For attribute "Name", ClientID is "Name" and Selector is "#Name".
        /// </summary>
        public string Selector { get { return "#" + ClientID; } }
        public string SelfOid { get; set; }
    }

    public class Field<T>: Field
    {
        public Field(string attributeName): base(attributeName)
        {
        }
        public T Value { get; set; }
    }
}
