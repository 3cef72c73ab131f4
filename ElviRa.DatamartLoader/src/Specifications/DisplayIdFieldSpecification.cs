/*
 * Builds a 30-character display ID column. It selects an item's asset type and number through the
 * given table alias, then formats the number with a pattern looked up by that asset type. Blank
 * rows show "(No <dimension>)" and not applicable rows show "N/A".
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
  public class DisplayIdFieldSpecification : FieldSpecification
  {
    public DisplayIdFieldSpecification(DimensionSpecification dimension, string name, string tableAlias)
      : base(dimension, name)
    {
      _tableAlias = tableAlias;
    }

    public override Column GetColumn()
    {
      return new Column(ColumnName, SqlDbType.VarChar, 30) { Description = Name.Spaced() };
    }

    public override object GetBlankValue()
    {
      return "(No " + _dimension.DimensionName + ")";
    }

    public override string SelectExpression
    {
      get
      {
        return string.Format("_AssetType = {0}.AssetType, _Number = {0}.Number", _tableAlias);
      }
    }

    public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
    {
      var getAssetType = inputReader.StringGetter("_AssetType");
      var lookupNumberPattern = Lookups.GetLookupFrom<string, string>("Config.NumberPattern");
      var getNumber = inputReader.Int32Getter("_Number");
      // The lookup is fetched once per transform, not per row. With a pattern of "S-{0}" and a
      // number of 1234, the value is "S-1234".
      outputReader.Extend(ColumnName, () => string.Format(lookupNumberPattern(getAssetType()), getNumber()));
    }

    public override object GetNotApplicableValue()
    {
      return "N/A";
    }

    private readonly string _tableAlias;
  }
}
