/*
 * Describes one dimension table: its name, source tables, field specifications, trees, foreign
 * keys, filter SQL and post commands. The constructor seeds the Key and BusinessKey fields and
 * builds six audit fields, which are kept in their own list and appended after the regular fields
 * in Fields. Every Add helper funnels into AddField, which rejects a repeated column name and
 * gathers foreign keys from the fields that have one. AddTree adds a parent-key field plus a
 * TreeSpecification. AddCustomFields expands custom configuration entries for the given asset
 * types into further fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
  public class DimensionSpecification
  {
    /// <summary>
    /// The surrogate key field. CreateCustomRelation compares a related field against its
    /// dimension's Key to decide what kind of relation to build.
    /// </summary>
    internal readonly DimensionKeyFieldSpecification Key;
    internal readonly BusinessKeyFieldSpecification BusinessKey;

    /// <summary>
    /// Supplies a description of the spaced name plus " Details". The Description fallback is
    /// therefore reached only through the protected constructor with a null description.
    /// </summary>
    public DimensionSpecification(String name)
      : this(name, name.Spaced() + " Details")
    {
    }

    protected DimensionSpecification(string name, string description)
    {
      this.DimensionName = name;
      _description = description;
      this.Key = new DimensionKeyFieldSpecification(this);
      this.BusinessKey = new BusinessKeyFieldSpecification(this);
      // Key and BusinessKey are always the first two regular fields. The audit fields live in a
      // separate list, so AddField's duplicate check and the name indexer never see them.
      _fields = new List<FieldSpecification> {Key, BusinessKey};
      // Audit values come from the FirstAudit and LastAudit aliases, which the dimension's query
      // is expected to provide. Their column names still get the dimension prefix, so the create
      // date column is DimensionName followed by "CreateDateUTC".
      CreateDate = new NativeFieldSpecification(this, "CreateDateUTC", "FirstAudit.ChangeDateUTC", SqlDbType.DateTime, 0, "Create Date", null);
      ModifiedDate = new NativeFieldSpecification(this, "LastModifiedDateUTC", "LastAudit.ChangeDateUTC", SqlDbType.DateTime, 0, "Last Modified Date", null);
      CreateDateKey = new DateKeyFieldSpecification(this, "CreateDateKey", "FirstAudit.ChangeDateUTC", null);
      ModifiedDateKey = new DateKeyFieldSpecification(this, "LastModifiedDateKey", "LastAudit.ChangeDateUTC", null);
      // The date-key copies stay in the table but are hidden from ad hoc use, while the DateTime
      // columns stay visible.
      CreateDateKey.HideInAdHoc();
      ModifiedDateKey.HideInAdHoc();

      CreatedByKey = new RelatedKeySpecification(this, "CreatedByKey", "FirstAudit.ChangedByID", null, "Created By Key") { ExcludedFromAdHoc = true };
      ModifiedByKey = new RelatedKeySpecification(this, "LastModifiedByKey", "LastAudit.ChangedByID", null, "Last Modified By Key") { ExcludedFromAdHoc = true };
      // This order is the order the audit columns follow the regular fields in Fields.
      _auditFields = new List<FieldSpecification> {CreateDate, ModifiedDate, CreatedByKey, ModifiedByKey, CreateDateKey, ModifiedDateKey};
    }

    /// <summary>
    /// SourceID uses only the first entry, so this must hold at least one table before SourceID is
    /// read.
    /// </summary>
    public string[] SourceTables { get; set; }
    public string DimensionName { get; private set; }
    private readonly IList<ForeignKeySpecification> _foreignKeys = new List<ForeignKeySpecification>();
    public string[] OptionalTables = new string[] { };

    public string Description
    {
      // Used only when the constructor received a null description. It then falls back to the
      // spaced runtime type name plus " Dimension".
      get { return _description ?? GetType().Name.Spaced() + " Dimension"; }
    }

    public string TableName
    {
      // A dimension named "Story" maps to "Dim.Story".
      get { return "Dim." + DimensionName; }
    }

    public IEnumerable<FieldSpecification> Fields
    {
      // The concatenation is evaluated on each enumeration, so fields added after this is read
      // still show up.
      get { return _fields.Concat(_auditFields); }
    }

    public IEnumerable<TreeSpecification> Trees
    {
      get { return _trees; }
    }

    /// <summary>
    /// Duplicates are judged by ColumnName, which is the dimension prefix plus the field name. Two
    /// fields with the same name on one dimension therefore collide and throw ArgumentException
    /// before anything is added. The field itself is returned so callers can keep configuring it.
    /// </summary>
    protected FieldSpecification AddField(FieldSpecification field)
    {
      if (_fields.Any(f => f.ColumnName == field.ColumnName))
      {
        throw new ArgumentException("Column is duplicated: " + this.TableName + "." + field.ColumnName);
      }
      _fields.Add(field);
      // ForeignKey is read once, when the field is added. A foreign key that a field would only
      // report later is not collected.
      var foreignKeySpecification = field.ForeignKey;
      if (foreignKeySpecification != null)
      {
        _foreignKeys.Add(foreignKeySpecification);
      }
      return field;
    }

    public StringFieldSpecification AddStringField(string name, string sourceColumn)
    {
      return AddStringField(name, sourceColumn, null);
    }
    public StringFieldSpecification AddStringField(string name, string sourceColumn, string description)
    {
      return AddStringField(name, sourceColumn, description, null);
    }
    public StringFieldSpecification AddStringField(string name, string sourceColumn, string description, string explanation)
    {
      var field = new StringFieldSpecification(this, name, sourceColumn, description, explanation);
      AddField(field);
      return field;
    }

    protected void AddNativeField(string name, string sourceColumn, SqlDbType columnType, int columnSize)
    {
      AddNativeField(name, sourceColumn, columnType, columnSize, null, null);
    }

    protected void AddNativeField(string name, string sourceColumn, SqlDbType columnType, int columnSize, string explanation)
    {
      AddNativeField(name, sourceColumn, columnType, columnSize, null, explanation);
    }

    protected void AddNativeField(string name, string sourceColumn, SqlDbType columnType, int columnSize, string description, string explanation)
    {
      AddField(new NativeFieldSpecification(this, name, sourceColumn, columnType, columnSize, description, explanation));
    }

    protected void AddDateField(string name, string sourceColumn)
    {
      AddField(new NativeFieldSpecification(this, name, sourceColumn, SqlDbType.DateTime, 0, null));
    }
    protected void AddDateField(string name, string sourceColumn, string description)
    {
      AddField(new NativeFieldSpecification(this, name, sourceColumn, SqlDbType.DateTime, 0, description, null));
    }

    protected FieldSpecification AddDateKeyField(string name, string sourceColumn)
    {
      return AddDateKeyField(name, sourceColumn, null);
    }
    protected FieldSpecification AddDateKeyField(string name, string sourceColumn, string explanation)
    {
      return AddField(new DateKeyFieldSpecification(this, name, sourceColumn, explanation));
    }


    protected void AddDisplayIdField(string name, string tableAlias)
    {
      AddField(new DisplayIdFieldSpecification(this, name, tableAlias));
    }

    protected AssetStateFieldSpecification AddAssetState()
    {
      var assetStateField = new AssetStateFieldSpecification(this, "AssetState");
      AddField(assetStateField);
      return assetStateField;
    }

    protected FieldSpecification AddRelatedKey(string name, string sourceColumn)
    {
      return AddRelatedKey(name, sourceColumn, null);
    }
    protected FieldSpecification AddRelatedKey(string name, string sourceColumn, DimensionSpecification relatedDimension)
    {
      return AddRelatedKey(name, sourceColumn, relatedDimension, null);
    }
    protected FieldSpecification AddRelatedKey(string name, string sourceColumn, DimensionSpecification relatedDimension, string explanation)
    {
      return AddField(new RelatedKeySpecification(this, name, sourceColumn, relatedDimension, explanation));
    }

    public FieldSpecification AddRelatedField(string name, string sourceColumn, FieldSpecification relatedField)
    {
      return AddRelatedField(name, sourceColumn, relatedField, null);
    }

    public FieldSpecification AddRelatedField(string name, string sourceColumn, FieldSpecification relatedField, string explanation)
    {
      return AddRelatedField(name, sourceColumn, relatedField, null, explanation);
    }
    public FieldSpecification AddRelatedField(string name, string sourceColumn, FieldSpecification relatedField, string description, string explanation)
    {
      return AddField(new RelatedFieldSpecification(this, name, sourceColumn, relatedField, description, explanation));
    }

    public void AddNotDeadRelatedField(string name, string sourceColumn, FieldSpecification relatedField)
    {
      AddNotDeadRelatedField(name, sourceColumn, relatedField, null);
    }

    public void AddNotDeadRelatedField(string name, string sourceColumn, FieldSpecification relatedField, string explanation)
    {
      AddNotDeadRelatedField(name, sourceColumn, relatedField, null, explanation);
    }

    public void AddNotDeadRelatedField(string name, string sourceColumn, FieldSpecification relatedField, string description, string explanation)
    {
      AddField(new NotDeadRelatedFieldSpecification(this, name, sourceColumn, relatedField, description, explanation));
    }

    public void AddCustomRelation(string name, string attributeDefinition, FieldSpecification relatedField)
    {
      AddCustomRelation(name, attributeDefinition, relatedField, null, null);
    }

    public void AddCustomRelation(string name, string attributeDefinition, FieldSpecification relatedField, string description)
    {
      AddCustomRelation(name, attributeDefinition, relatedField, description, null);
    }

    public void AddCustomRelation(string name, string attributeDefinition, FieldSpecification relatedField, string description, string explanation)
    {
      FieldSpecification field = CreateCustomRelation(name, attributeDefinition, relatedField, description, explanation);
      AddField(field);
    }

    private CustomRelatedFieldSpecification CreateCustomRelation(string name, string attributeDefinition, FieldSpecification relatedField,
      string description, string explanation)
    {
      const bool some_custom_dims_are_excluded = true;
      // A relation to another dimension's Key becomes a custom related key, flagged as excluded
      // from ad hoc through the always-true constant. A relation to any other field becomes a
      // plain custom related field.
      if (relatedField.Dimension.Key != relatedField)
      {
        return new CustomRelatedFieldSpecification(this, name, attributeDefinition, relatedField, description, explanation);
      }
      return new CustomRelatedKeySpecification(this, name, attributeDefinition, relatedField.Dimension, description, explanation)
      {
          ExcludedFromAdHoc = some_custom_dims_are_excluded
      };
    }

    protected void AddCustomNumericField(string name, string attributeDefinition)
    {
      AddCustomNumericField(name, attributeDefinition, null, null);
    }
    protected void AddCustomNumericField(string name, string attributeDefinition, string explanation)
    {
      AddCustomNumericField(name, attributeDefinition, null, explanation);
    }
    protected void AddCustomNumericField(string name, string attributeDefinition, string description, string explanation)
    {
      AddField(new CustomNumericFieldSpecification(this, name, attributeDefinition, description, explanation));
    }

    protected void AddCustomStringField(string name, string attributeDefinition)
    {
      AddCustomStringField(name, attributeDefinition, null, null);
    }
    protected void AddCustomStringField(string name, string attributeDefinition, string explanation)
    {
      AddCustomStringField(name, attributeDefinition, null, explanation);
    }
    protected void AddCustomStringField(string name, string attributeDefinition, string description, string explanation)
    {
      AddField(new CustomStringFieldSpecification(this, name, attributeDefinition, description, explanation));
    }

    public TreeSpecification AddTree(string name, string sourceColumn)
    {
      return AddTree(name, sourceColumn, null, null, null);
    }

    public TreeSpecification AddTree(string name, string sourceColumn, string description, string ancestorExplanation, string descendantExplanation)
    {
      // The parent column's name is the tree name plus "Key" and it is hidden in ad hoc. For
      // dimension "Epic" and tree "Parent", the column is "EpicParentKey".
      var parentField = new SelfReferenceFieldSpecification(this, name + "Key", sourceColumn) {HideAdHocColumn = 1};
      AddField(parentField);
      // The tree table is named "Tree." plus the dimension name plus the tree name, for example
      // "Tree.EpicParent". The dimension's own Key serves as the child column.
      var tree = new TreeSpecification("Tree." + this.DimensionName + name,
        this.Key, parentField, description, ancestorExplanation, descendantExplanation);
      _trees.Add(tree);
      return tree;
    }

    /// <summary>
    /// Matches on Name, not ColumnName, and searches only the regular fields, so audit fields are
    /// not found here. First throws InvalidOperationException when nothing matches, and that is
    /// rethrown as KeyNotFoundException naming the table.
    /// </summary>
    public FieldSpecification this[string name]
    {
      get
      {
        try
        {
          return _fields.First(field => field.Name == name);
        }
        catch (InvalidOperationException e)
        {
          throw new KeyNotFoundException("No such field: " + this.TableName + "." + name, e);
        }
      }
    }

    public string SourceID
    {
      // With SourceTables set to {"Story", "Audit"}, this gives "Story.ID". A null or empty array
      // throws here instead.
      get { return SourceTables[0] + ".ID"; }
    }

    public ParameterizedSql WhereClause
    {
      get { return whereClause; }
      set { whereClause = value; }
    }

    public readonly IList<ParameterizedSql> PostCommands = new List<ParameterizedSql>();

    #region Empty fields

    protected void AddEmptyField(string name, SqlDbType type, int size)
    {
      AddEmptyField(name, type, size, null, null);
    }
    protected void AddEmptyField(string name, SqlDbType type)
    {
      AddEmptyField(name, type, null, null);
    }
    protected void AddEmptyField(string name, SqlDbType type, int size, string description)
    {
      AddEmptyField(name, type, size, description, null);
    }
    /// <summary>
    /// This overload passes a size to the field. The overload below omits it entirely.
    /// </summary>
    protected void AddEmptyField(string name, SqlDbType type, int size, string description, string explanation)
    {
      AddField(new EmptyFieldSpecification(this, name, type, size, description, explanation));
    }
    protected void AddEmptyField(string name, SqlDbType type, string description, string explanation)
    {
      AddField(new EmptyFieldSpecification(this, name, type, description, explanation));
    }

    #endregion

    protected readonly FieldSpecification CreateDate;
    protected readonly FieldSpecification CreateDateKey;
    protected readonly FieldSpecification ModifiedDate;
    protected readonly FieldSpecification ModifiedDateKey;
    protected readonly FieldSpecification CreatedByKey;
    protected readonly FieldSpecification ModifiedByKey;

    protected void ExcludeFromAdHoc()
    {
      this.ExcludedFromAdHoc = true;
    }

    public bool ExcludedFromAdHoc { get; private set; }
    /// <summary>
    /// Starts as the empty string, converted to ParameterizedSql, so an unfiltered dimension needs
    /// no setup.
    /// </summary>
    private ParameterizedSql whereClause = "";
    private readonly List<TreeSpecification> _trees = new List<TreeSpecification>();
    private readonly string _description;
    private readonly List<FieldSpecification> _fields;
    private readonly List<FieldSpecification> _auditFields;
    public IEnumerable<ForeignKeySpecification> ForeignKeys
    {
      get { return _foreignKeys; }
    }

    /// <summary>
    /// Each configuration collection is filtered to the given asset types. A list slice must name a
    /// dimension present in customListDimensions and having a "Name" field, or First or the indexer
    /// throws. Each list slice adds a key relation and a name relation: a slice "Priority" adds
    /// "PriorityKey" and "PriorityName", because the referenced fields are named "Key" and "Name".
    /// A repeated slice name throws in AddField.
    /// </summary>
    protected void AddCustomFields(ICustomConfiguration customConfig, IEnumerable<DimensionSpecification> customListDimensions, params string[] assetTypes)
    {
      foreach (var slice in customConfig.CustomListSlices.Where(slice => assetTypes.Contains(slice.AssetType)))
      {
        var dim = customListDimensions.First(d => d.DimensionName == slice.ReferenceDimension);
        var dimKey = dim.Key;
        var dimName = dim["Name"];

        this.AddField(this.CreateCustomRelation(
          slice.SliceName + dimKey.Name,
          slice.AttributeDefinition,
          dimKey,
          slice.AnalyticsLabel + " Key",
          slice.AnalyticsDescription + " Key"
          ).Prefix(this.DimensionName)
          );
        this.AddField(this.CreateCustomRelation(
          slice.SliceName + dimName.Name,
          slice.AttributeDefinition,
          dimName,
          slice.AnalyticsLabel + " Name",
          slice.AnalyticsDescription + " Name").Prefix(this.DimensionName)
          );
      }
      foreach (var slice in customConfig.CustomBooleanSlices.Where(slice => assetTypes.Contains(slice.AssetType)))
      {
        this.AddField(new CustomBooleanFieldSpecification(this, slice).Prefix(this.DimensionName));
      }
      foreach (var slice in customConfig.CustomDateSlices.Where(slice => assetTypes.Contains(slice.AssetType)))
      {
        // A single extractor instance is shared by the date field and its date-key field.
        var dateExtractor = new CustomDateFieldValueExtractor(this, slice);
        this.AddField(new CustomDateFieldSpecification(this, slice, dateExtractor).Prefix(this.DimensionName));
        this.AddField(new CustomDateKeyFieldSpecification(this, slice, dateExtractor) { ExcludedFromAdHoc = true }.Prefix(this.DimensionName));
      }
      foreach (var measure in customConfig.CustomNumericMeasures.Where(measure => assetTypes.Contains(measure.AssetType)))
      {
        // The source attribute is the asset type and attribute name joined by a dot, for example
        // "Story.Estimate".
        AddField(new CustomNumericFieldSpecification(this,
                                                measure.AttributeName,
                                                measure.AssetType + "." + measure.AttributeName,
                                                measure.AnalyticsLabel,
                                                measure.AnalyticsDescription).Prefix(this.DimensionName));
      }
      foreach (var attribute in customConfig.CustomTextValues.Where(attribute => assetTypes.Contains(attribute.AssetType)))
      {
        AddField(new CustomStringFieldSpecification(this,
          attribute.AttributeName, attribute.AttributeDefinition,
          attribute.AnalyticsLabel, attribute.AnalyticsDescription).Prefix(this.DimensionName));
      }
    }

    /// <summary>
    /// Reads the same audit ChangedByID columns as CreatedByKey and ModifiedByKey, but resolves
    /// them through memberName, the member's name field, rather than producing keys.
    /// </summary>
    protected void AddInstigatorNames(FieldSpecification memberName)
    {
      this.AddRelatedField("CreatedByName", "FirstAudit.ChangedByID", memberName);
      this.AddRelatedField("LastModifiedByName", "LastAudit.ChangedByID", memberName);
    }
    protected BooleanFieldSpecification AddBooleanField(string name, string sourceColumn)
    {
      return AddBooleanField(name, sourceColumn, null);
    }
    protected BooleanFieldSpecification AddBooleanField(string name, string sourceColumn, string description)
    {
      return AddBooleanField(name, sourceColumn, description, null);
    }
    protected BooleanFieldSpecification AddBooleanField(string name, string sourceColumn, string description, string explanation)
    {
      var field = new BooleanFieldSpecification(this, name, sourceColumn, description, explanation);
      AddField(field);
      return field;
    }
  }
}
