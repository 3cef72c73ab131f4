/*
 * The int column that points a dimension row at its parent row, used as a tree's parent column.
 * The source ID is selected under "_OidFor" plus the field name, and a null parent becomes -1
 * through the same mapping the dimension key uses. Blank is -1 and not applicable is -2, matching
 * the key field's values.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
  public class SelfReferenceFieldSpecification : FieldSpecification
  {
    public SelfReferenceFieldSpecification(DimensionSpecification dimension, string name, string sourceColumn)
      : base(dimension, name)
    {
      _sourceColumn = sourceColumn;
    }
    public override Column GetColumn()
    {
      return new Column(ColumnName, System.Data.SqlDbType.Int)
            {
              Description = Name,
              ExcludedFromAdHoc = ExcludedFromAdHoc,
              HideInAdHoc = HideAdHocColumn,
            };
    }

    public override string SelectExpression
    {
      get
      {
        // For the field "ParentKey" and source "Story.Parent", this emits
        // "_OidForParentKey=Story.Parent". ExtendTransform reads the same alias back.
        return SelectAlias + "=" + _sourceColumn;
      }
    }

    protected string SelectAlias
    {
      get { return "_OidFor" + Name; }
    }

    public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
    {
      var getParentOid = inputReader.ValueGetter<int?>(this.SelectAlias);
      outputReader.Extend(ColumnName, () => DimensionKeyFieldSpecification.GetKey(getParentOid()));
    }

    public override object GetBlankValue()
    {
      return -1;
    }

    public override object GetNotApplicableValue()
    {
      return -2;
    }

    private readonly string _sourceColumn;
  }
}
