namespace ElviRa.Morpheus.Specifications
{
    /// <summary>
    /// Exposes List.Name as the Name field of a list dimension; a blank row reads "(None)".
    /// </summary>
    public class ListNameFieldSpecification : StringFieldSpecification
    {
        public ListNameFieldSpecification(DimensionSpecification dimension) : base(dimension, "Name", "List.Name", null, null)
        {
        }

        public override object GetBlankValue()
        {
            return "(None)";
        }
    }
}
