/*
 * A field whose value comes from another field, reached through this dimension's own source
 * column. When the related field has a foreign key, this field reports a matching key from its own
 * column to the same referenced table and columns.
 */
using System;

namespace ElviRa.Morpheus.Specifications
{
  public class RelatedFieldSpecification : RelatedFieldSpecificationBase
  {
    public RelatedFieldSpecification(DimensionSpecification dimension, string name, string sourceColumnName, FieldSpecification relatedField)
      : this(dimension, name, sourceColumnName, relatedField, null, null)
    {
    }

    public RelatedFieldSpecification(DimensionSpecification dimension, string name, string sourceColumnName, FieldSpecification relatedField,
      string description, string explanation)
      : base(dimension, name, relatedField, description, explanation)
    {
      _sourceColumnName = sourceColumnName;
    }
    
    protected override string SourceColumnName
    {
      get { return _sourceColumnName; }
    }

    public override ForeignKeySpecification ForeignKey
    {
      get
      {
        // Builds a new specification on every read. It is null when the related field has none,
        // and in that case AddField records no key.
        ForeignKeySpecification foreignKey = RelatedField.ForeignKey;
        if (foreignKey == null) return null;
        return new ForeignKeySpecification(this.TableName, new[] {this.ColumnName}, foreignKey.ReferenceTableFullName, foreignKey.ReferenceColumnNames);
      }
    }

    private readonly String _sourceColumnName;
  }
}
