namespace ElviRa.Web.Util {
    /// <summary>
    /// This attribute is attached to enumerator values in a many-to-one relationship to point to 
    /// an external Attribute Definition. The XML Serializer will write out the referenced 
    /// Attribute Definition instead of writing the Enumerator name.
    /// Given 
    /// public enum { [EnumAttributeDefinition("Actuals.Date")] ValueWorkedDate}
    /// the Serializer will write a reference to Actuals.Date. 
    /// </summary>
    public class EnumAttributeDefinitionAttribute : System.Attribute {

        /// <summary>
        /// Holds the token given to the constructor unchanged; nothing here checks that it names an
        /// existing attribute definition.
        /// </summary>
        private readonly string _attributeDefinition;

        public EnumAttributeDefinitionAttribute(string attributeDefinition)
        {
            _attributeDefinition = attributeDefinition;
        }

        public string AttributeDefinition
        {
            get { return _attributeDefinition; }
        }
    }
}
