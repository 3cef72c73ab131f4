namespace ElviRa.Morpheus.Specifications
{
    using Sql;
    using Utility;

    /// <summary>
    /// Defines a dimension of label names for one label asset type. It reads from the Label table,
    /// keeps only rows of that type whose AssetState is below 192, and exposes a single Name string
    /// field; it is kept out of ad hoc use.
    /// </summary>
    public class LabelDimensionSpecification : DimensionSpecification
    {
        /// <summary>
        /// The description is built from the name; for example, ProjectTag gives "Project Tag
        /// Names".
        /// </summary>
        public LabelDimensionSpecification(string name, string labelAssetType) : base(name, name.Spaced() + " Names")
        {
            ExcludeFromAdHoc();

            SourceTables = new[]
                                   {
                                       "Label"
                                   };

            // The asset type is bound to the ? placeholder.
            WhereClause = new ParameterizedSql("where Label.AssetType=? and AssetState<192", labelAssetType);

            AddStringField("Name", "Label.Name");
        }
    }
}
