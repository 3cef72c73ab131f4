/*
 * Describes a tree table that links a dimension's key column to its parent-key column. The column
 * names and the dimension table are read from the two fields whenever they are asked for, and the
 * descriptive texts are fixed when the tree is built. Hidden is false until HideInAdHoc is called.
 */
namespace ElviRa.Morpheus.Specifications
{
  public class TreeSpecification
  {
    public string TreeTableName { get; set; }
    
    public string Description { get; private set; }
    public string ParentColumnName
    {
      get { return _parentField.ColumnName; }
    }
    public string ChildColumnName
    {
      get { return _childField.ColumnName; }
    }
    /// <summary>
    /// Taken from the parent field, so it is the table of the dimension that owns the self
    /// reference.
    /// </summary>
    public string DimensionTableName
    {
      get { return _parentField.TableName; }
    }

    public string AncestorExplanation { get; private set; }
    public string DescendantExplanation { get; private set; }

    public TreeSpecification(string treeTableName, FieldSpecification childField, SelfReferenceFieldSpecification parentField, string description, string ancestorExplanation, string descendantExplanation)
    {
      _parentField = parentField;
      _childField = childField;
      TreeTableName = treeTableName;
      Description = description;
      AncestorExplanation = ancestorExplanation;
      DescendantExplanation = descendantExplanation;
    }

    public void HideInAdHoc()
    {
      this.Hidden = true;
    }

    public bool Hidden { get; private set; }

    private readonly SelfReferenceFieldSpecification _parentField;
    private readonly FieldSpecification _childField;
  }
}
