/*
 * A text column that left-joins the String table on the given source column, using the field's
 * name as the alias, and selects its Value into an NVarChar(4000) column. The left join keeps rows
 * whose string is missing.
 */
using System;
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
  public class StringFieldSpecification : FieldSpecification
  {
    public StringFieldSpecification(DimensionSpecification dimension, string name, string sourceColumn, string description, string explanation)
      : base(dimension, name)
    {
      _sourceColumn = sourceColumn;
      _description = description;
      _explanation = explanation;
    }
    public override Column GetColumn()
    {
      return new Column(ColumnName, SqlDbType.NVarChar, 4000) { IsNullable = _nullable, Description = _description ?? Name.Spaced(), Explanation = _explanation };
    }

    public override object GetBlankValue()
    {
      return "(No " + _dimension.DimensionName +")";
    }

    public override string SelectExpression
    {
      get { return ColumnName + " = " + TableAlias + ".Value"; }
    }

    public override ParameterizedSql JoinClause
    {
      // For field "Title" on dimension "Story" with source "Story.Title", this gives "left join
      // String Title on Title.ID=Story.Title", and SelectExpression gives "StoryTitle =
      // Title.Value". Because the alias is the field name, two string fields with one name would
      // clash.
      get { return String.Format("left join String {0} on {0}.ID={1}", this.TableAlias, _sourceColumn); }
    }

    protected string TableAlias
    {
      get { return _name; }
    }

    public override object GetNotApplicableValue()
    {
        return "N/A";
    }

    /// <summary>
    /// Takes effect only for columns built afterwards, since GetColumn reads the flag each time it
    /// is called.
    /// </summary>
    public void Nullable()
    {
      _nullable = true;
    }

    private readonly string _sourceColumn;
    protected readonly string _explanation;
    protected readonly string _description;
    private bool _nullable;
  }
}
