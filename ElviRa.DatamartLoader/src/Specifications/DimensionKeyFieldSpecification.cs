/*
 * Builds a dimension's surrogate key column, an int primary key hidden in ad hoc. Its value is
 * read from the dimension's source ID through a fixed select alias. A null ID maps to -1 (blank),
 * and -2 marks not applicable.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
  public class DimensionKeyFieldSpecification : FieldSpecification
  {
    public DimensionKeyFieldSpecification(DimensionSpecification dimension) 
      : base(dimension, "Key")
    {
      Description = Name;
    }
    
    public override object GetBlankValue()
    {
      return -1;
    }

    public override Column GetColumn()
    {
      return new PKColumn(ColumnName, SqlDbType.Int)
                     {
                       Description = Description,
                       HideInAdHoc = 1,
                     };
    }

    public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
    {
      // The alias here must match the one SelectExpression emits, or the reader will not find the
      // column.
      var getOid = inputReader.Int32Getter(this.SelectAlias);
      outputReader.Extend(ColumnName, () => GetKey(getOid()));
    }

    public override string SelectExpression
    {
      get { return this.SelectAlias + "=" + _dimension.SourceID; }
    }

    private string SelectAlias
    {
      get { return "_KeyOid"; }
    }

    public static int GetKey(int? oid)
    {
      return oid ?? -1;
    }

    /// <summary>
    /// An invalid row gives -2 whatever its ID. A valid row gives its ID, or -1 when the ID is
    /// null. For example, (7, false) gives -2, and (null, true) gives -1.
    /// </summary>
    public static int GetKey(int? oid, bool isValid)
    {
      if (!isValid) return -2;
      return oid ?? -1;
    }

    public override object GetNotApplicableValue()
    {
      return -2;
    }

    public string Description { get; set; }
  }
}
