/*
 * Base contract for one dimension column. It supplies the column name, the select and join SQL,
 * and the blank and not applicable values, and lets a field add a computed output column to the
 * transform. The defaults add nothing: null values, no select expression, an empty join and no
 * foreign key.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
  public abstract class FieldSpecification
  {
    protected FieldSpecification(DimensionSpecification dimension, string name)
    {
      _dimension = dimension;
      _name = name;
    }
    public virtual object GetBlankValue()
    {
      return null;
    }
    public virtual void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
    {
    }
    public virtual string SelectExpression
    {
      get { return null; }
    }
    public virtual ParameterizedSql JoinClause
    {
      get { return ""; }
    }
    public virtual ParameterizedSql JoinAtClause(Moment moment)
    {
      // Ignores the moment unless a subclass overrides it, so a point-in-time join is the plain
      // join by default.
      return this.JoinClause;
    }
    public string ColumnName
    {
      // The prefix is the dimension name by default, so field "Key" on dimension "Story" becomes
      // "StoryKey".
      get { return ColumnNamePrefix + _name; }
    }
    protected virtual string ColumnNamePrefix
    {
      get { return _dimension.DimensionName; }
    }
    public string Name
    {
      get { return _name; }
    }
    public string TableName
    {
      get { return _dimension.TableName; }
    }
    public DimensionSpecification Dimension
    {
      get { return _dimension; }
    }
    public abstract Column GetColumn();
    public virtual object GetNotApplicableValue()
    {
      return null;
    }

    public bool ExcludedFromAdHoc { get; set; }
    public int HideAdHocColumn { get; set; }

    protected readonly DimensionSpecification _dimension;
    protected readonly string _name;

    /// <summary>
    /// Both flag setters return the field itself so they can be chained after an Add call.
    /// </summary>
    public FieldSpecification ExcludeFromAdHoc()
    {
      this.ExcludedFromAdHoc = true;
      return this;
    }

    public FieldSpecification HideInAdHoc()
    {
      HideAdHocColumn = 1;
      return this;
    }

    public virtual ForeignKeySpecification ForeignKey
    {
      get { return null; }
    }
  }
}
