/*
 * Defines the datamart's views and the registry that drops and creates them. Views builds a fixed
 * list of View objects, looking up the Epic, Theme and Project specifications in the table
 * registry, and executes each view's DropSql or CreateSql through the datamart connection in list
 * order. View supplies the name, the AdHoc flags and a drop statement that checks for existence
 * first. DimensionView assembles its CREATE statement from a dimension's fields between a subclass
 * prefix and suffix. FactView offers column and join building blocks, and the tag list views carry
 * fixed SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using ElviRa.Morpheus.Analytics;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public class Views : IViewRegistry
    {
        private readonly DatamartConnection _datamartConnection;
        private ILog _log;
        private readonly IEnumerable<View> _views;

        /// <summary>
        /// Each First call throws if the registry has no view specification with that
        /// DimensionName, and each cast throws if the specification found is of another type. The
        /// Epic specification is looked up twice, once for EpicView and once for TrackedEpicView.
        /// </summary>
        public Views(DatamartConnection datamartConnection, ITableRegistry tableRegistry, ICustomConfiguration customConfiguration, ILog log)
        {
            _log = log;
            _datamartConnection = datamartConnection;
            _views = new List<View> 
            {
                new PrimaryWorkitemTagListView(),
                new SecondaryWorkitemTagListView(),
                new EpicTagListView(),
                new IssueTagListView(),
                new RequestTagListView(),
                new RegressionTestTagListView(),
                new EpicView((Dim.Epic)tableRegistry.ViewSpecifications().First(spec => spec.DimensionName == "Epic")),
                new ThemeView((Dim.Theme)tableRegistry.ViewSpecifications().First(spec => spec.DimensionName == "Theme")),
                new MyProjects((Dim.Project)tableRegistry.ViewSpecifications().First(spec=>spec.DimensionName == "Project")),
                new Fact.PrimaryWorkitemView("Fact.PrimaryWorkitemView", "Primary Workitem View", "PrimaryWorkitem", customConfiguration),
                new Fact.StoryView(customConfiguration),
                new Fact.DefectView(customConfiguration),
                new Fact.TestSetView(customConfiguration),
                new Fact.TaskView(customConfiguration),
                new Fact.TestView(customConfiguration),
                new Fact.EffortView(),
                new TrackedEpicView((Dim.Epic)tableRegistry.ViewSpecifications().First(spec => spec.DimensionName == "Epic")),
                new Fact.EpicView(customConfiguration),
                new Fact.PrimaryWorkitemDaysInView(),
                new Fact.EpicDaysInView()
            };
        }

        public void DropViews()
        {
            foreach (var view in _views)
            {
                _log.InfoFormat("Drop View {0}", view.Name);
                // Each DropSql checks sys.views first, so a view that does not exist is skipped
                // instead of failing the run.
                _datamartConnection.Execute(view.DropSql);
            }
        }

        public void CreateViews()
        {
            foreach (View view in _views)
            {
                _log.InfoFormat("Create View {0}", view.Name);
                
                // The full CREATE text is logged only at debug level.
                if (_log.IsDebugEnabled)
                {
                    _log.DebugFormat("{0}", view.CreateSql);
                }

                _datamartConnection.Execute(view.CreateSql);
            }
        }

        public IEnumerable<TableInfo> AllViews()
        {
            return _views.Cast<TableInfo>();
        }
    }

    /// <summary>
    /// Base of every registered view: it fixes the name and description at construction and reports
    /// its type as a view, leaving the AdHoc flags, schema and CREATE text to subclasses.
    /// </summary>
    public abstract class View : TableInfo
    {
        protected View(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }

        public TableType Type
        {
            get { return TableType.View; }
        }

        public abstract bool ExcludedFromAdHoc { get; }
        public abstract bool HiddenInAdHoc { get; }

        public abstract TableSchema DesiredSchema { get; }

        /// <summary>
        /// Name must be schema-qualified with a dot. Example: "Dim.EpicView" splits into 'Dim' and
        /// 'EpicView', which gives a check of sys.views joined to sys.schemas for that pair,
        /// followed by DROP VIEW Dim.EpicView. A name without a dot makes parts[1] throw
        /// IndexOutOfRangeException, and any parts after the second are ignored in the check.
        /// </summary>
        public string DropSql
        {
            get
            {
                var parts = Name.Split('.');
                return
                    string.Format(
                        "IF EXISTS ( SELECT  1 FROM sys.views V join sys.schemas S on V.schema_id=S.schema_id WHERE S.name='{0}' and V.name = '{1}' )  DROP VIEW {2}",
                        parts[0], parts[1], Name);
            }
        }

        public abstract string CreateSql { get; }
    }

    /// <summary>
    /// View over one dimension table whose columns are the dimension's fields that are not excluded
    /// from AdHoc, plus columns each subclass adds; it is visible in AdHoc.
    /// </summary>
    public abstract class DimensionView : View
    {
        private readonly DimensionSpecification _dimension;

        protected DimensionView(string name, string description, DimensionSpecification dimension)
            : base(name, description)
        {
            _dimension = dimension;
        }

        public override bool ExcludedFromAdHoc
        {
            get { return false; }
        }

        public override bool HiddenInAdHoc
        {
            get { return false; }
        }

        /// <summary>
        /// Turns DesiredSchema into AdHoc descriptors, dropping any column flagged
        /// ExcludedFromAdHoc and numbering the rest 0, 1, 2 and so on in schema order as the
        /// sequence is enumerated.
        /// </summary>
        public IEnumerable<ColumnDescriptor> Columns
        {
            get
            {
                int ordinal = 0;
               return DesiredSchema
                   .Where(column => !column.ExcludedFromAdHoc)
                    .Select(column =>
                    {
                        
                        var descriptor = new AdHocColumnDescriptor(column);
                        descriptor.OrdinalPosition = ordinal++;
                        return descriptor;
                    }).Cast<ColumnDescriptor>();
            }
        }

        /// <summary>
        /// Text placed verbatim before every field name in the SELECT list, such as "P." or an
        /// empty string.
        /// </summary>
        protected abstract string DimensionColumnAlias { get; }

        /// <summary>
        /// Built anew on each read: the included dimension fields in their order, followed by
        /// whatever AddViewSpecificColumns appends.
        /// </summary>
        public override TableSchema DesiredSchema
        {
            get
            {
                var schema = new TableSchema();
                foreach (var field in _dimension.Fields.Where(field => !field.ExcludedFromAdHoc))
                {
                   schema.Add(field.GetColumn());
                }

                AddViewSpecificColumns(schema);
                return schema;
            }
        }

        protected abstract string CreatePrefix { get; }
        protected abstract string CreateSuffix { get; }

        protected abstract void AddViewSpecificColumns(TableSchema schema);

        /// <summary>
        /// Emits the prefix, then the alias, column name and a comma for each included field, then
        /// the suffix. The last field's trailing comma is closed by the suffix, which in each
        /// subclass here starts with another column expression. Example for EpicView with fields
        /// EpicKey and EpicName: the prefix line, then "EpicKey,EpicName," followed by "
        /// EpicNameHierarchy = ..." and its FROM clause. If every field is excluded, the SELECT
        /// list holds only the suffix's columns.
        /// </summary>
        public override string CreateSql
        {
            get
            {
                var sql = new System.Text.StringBuilder();
                sql.AppendLine(CreatePrefix);
                foreach (var field in _dimension.Fields)
                {
                    // Uses the same ExcludedFromAdHoc test as DesiredSchema, so both list the same
                    // dimension fields in the same order.
                    if(!field.ExcludedFromAdHoc)
                        sql.Append(DimensionColumnAlias + field.ColumnName).Append(",");
                }
                sql.AppendLine(CreateSuffix);
                return sql.ToString();
            }
        }
    }

    /// <summary>
    /// Base for views over fact tables, which are excluded from and hidden in AdHoc. It holds three
    /// lists that start empty for subclasses to fill: Slices and CustomSlices of dimension columns,
    /// each bringing its own join, and CustomMeasures of fact-table columns.
    /// </summary>
    public abstract class FactView : View
    {
        /// <summary>
        /// Pairs a table column with the name it takes in the view. Example: ("Estimate", "Effort
        /// Estimate") with alias "F" gives F.Estimate as [Effort Estimate], and the form without an
        /// alias gives Estimate as [Effort Estimate].
        /// </summary>
        protected class ColumnName
        {
            public ColumnName(string tableColumnName, string viewColumnName)
            {
                TableColumnName = tableColumnName;
                ViewColumnName = viewColumnName;
            }

            protected string TableColumnName { get; set; }

            public string ViewColumnName { get; private set; }

            public virtual string SelectClause(string alias)
            {
                return string.Format("{0}.{1} as [{2}]", alias, TableColumnName, ViewColumnName);
            }

            internal string SelectClause()
            {
                return string.Format("{0} as [{1}]", TableColumnName, ViewColumnName);
            }
        }

        /// <summary>
        /// Cleans text values in the aliased select: character codes 9 through 13 (tab, line feed,
        /// vertical tab, form feed, carriage return) each become a space, and then leading and
        /// trailing spaces are trimmed. Example: two spaces, "Fix", a tab, "bug" and a line feed
        /// become "Fix bug".
        /// </summary>
        protected class TitleColumnName : ColumnName
        {
            public TitleColumnName(string tableColumnName, string viewColumnName)
                : base(tableColumnName, viewColumnName)
            {
            }

            public override string SelectClause(string alias)
            {
                return string.Format(@"[{0}] = LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE({1}.{2}, CHAR(9), ' '), CHAR(10), ' '), CHAR(11), ' '), CHAR(12), ' '), CHAR(13), ' ')))", ViewColumnName, alias, TableColumnName);
            }
        }

        /// <summary>
        /// Holds the view column names that a definition contributes. The two-argument constructor
        /// seeds one name, the parameterless one starts empty, and further names can be added
        /// through the mutable ColumnNames list.
        /// </summary>
        protected abstract class ViewColumnDefinition
        {
            private readonly List<ColumnName> _columnNames = new List<ColumnName>();

            protected ViewColumnDefinition()
            {
            }

            protected ViewColumnDefinition(string tableColumnName, string viewColumnName)
            {
                _columnNames.Add(new ColumnName(tableColumnName, viewColumnName));
            }

            public IList<ColumnName> ColumnNames
            {
                get { return _columnNames; }
            }

            public abstract string SelectStatement { get; }
        }

        protected class ViewMeasureColumn : ViewColumnDefinition
        {
            public ViewMeasureColumn(string tableColumnName, string viewColumnName)
                : base(tableColumnName, viewColumnName)
            {
            }

            public override string SelectStatement
            {
                get
                {
                    // measures may have only one name
                    // the alias for the fact table can be omitted because there will be no ambiguity in the join only fact table will have these columns
                    var stringBuilder = new System.Text.StringBuilder();
                    // Clauses are separated by commas; the length check keeps a comma from
                    // preceding the first clause.
                    foreach (var columnName in ColumnNames)
                    {
                        if (0 < stringBuilder.Length)
                        {
                            stringBuilder.Append(",");
                        }
                        stringBuilder.Append(columnName.SelectClause());
                    }
                    return stringBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Dimension column that brings in a join: its select clauses are qualified with the join's
        /// alias, and JoinStatement supplies the matching join.
        /// </summary>
        protected class ViewDimensionColumn : ViewColumnDefinition
        {
            private readonly JoinSpecification _join;

            public ViewDimensionColumn(string tableColumnName, string viewColumnName, JoinSpecification join)
                : base(tableColumnName, viewColumnName)
            {
                _join = join;
            }

            public ViewDimensionColumn(JoinSpecification join)
            {
                _join = join;
            }

            public override string SelectStatement
            {
                get
                {
                    var stringBuilder = new System.Text.StringBuilder();
                    foreach (var columnName in ColumnNames)
                    {
                        if (0 < stringBuilder.Length)
                        {
                            stringBuilder.Append(",");
                        }
                        stringBuilder.Append(columnName.SelectClause(_join.Alias));
                    }
                    return stringBuilder.ToString();
                }
            }

            /// <summary>
            /// Example: Table Dim.Status, Alias S, PKColumn StatusKey and FKColumn Fact.StatusKey
            /// give " Inner Join Dim.Status S on S.StatusKey = Fact.StatusKey". FKColumn is
            /// inserted as given, with no alias added. The leading space lets the text be appended
            /// directly, and because it is an inner join, fact rows with no matching dimension row
            /// drop out.
            /// </summary>
            public string JoinStatement
            {
                get
                {
                    return string.Format(" Inner Join {0} {1} on {1}.{2} = {3}", _join.Table, _join.Alias, _join.PKColumn, _join.FKColumn);
                }
            }
        }

        private readonly List<ViewDimensionColumn> _slices = new List<ViewDimensionColumn>();
        private readonly List<ViewDimensionColumn> _customSlices = new List<ViewDimensionColumn>();
        private readonly List<ViewMeasureColumn> _customMeasures = new List<ViewMeasureColumn>();

        protected FactView(string name, string description)
            : base(name, description)
        {
        }

        public override bool ExcludedFromAdHoc
        {
            get { return true; }
        }

        public override bool HiddenInAdHoc
        {
            get { return true; }
        }

        /// <summary>
        /// Reading the schema of a fact view always throws.
        /// </summary>
        public override TableSchema DesiredSchema
        {
            get { throw new Exception("Implement this method when this view is added to AdHoc"); }
        }

        protected List<ViewDimensionColumn> Slices
        {
            get { return _slices; }
        }

        protected List<ViewDimensionColumn> CustomSlices
        {
            get { return _customSlices; }
        }

        protected List<ViewMeasureColumn> CustomMeasures
        {
            get { return _customMeasures; }
        }

        /// <summary>
        /// A new list on every read, with Slices first and then CustomSlices.
        /// </summary>
        protected List<ViewDimensionColumn> AllSlices
        {
            get { return Slices.Concat(CustomSlices).ToList(); }
        }

        /// <summary>
        /// Exact, case-sensitive match over Slices only; names in CustomSlices and CustomMeasures
        /// are not searched.
        /// </summary>
        protected bool ViewColumnNameExists(string viewColumnName)
        {
            return Slices.Any(viewDimensionColumn => viewDimensionColumn.ColumnNames.Any(columnName => columnName.ViewColumnName == viewColumnName));
        }
    }

    /// <summary>
    /// Epic details with all included Epic columns unaliased, plus an indented hierarchy name;
    /// deleted epics are left out, while epics with a null asset state are kept.
    /// </summary>
    public class EpicView : DimensionView
    {
        public EpicView(Dim.Epic dimension)
            : base("Dim.EpicView", "Epic Details", dimension)
        {
        }

        protected override string DimensionColumnAlias
        {
            get { return ""; }
        }

        protected override string CreatePrefix
        {
            get
            {
                return @"CREATE View [Dim].[EpicView] as
					SELECT";
            }
        }

        protected override string CreateSuffix
        {
            get
            {
                // The indent is four CHAR(160) per level, where the level is the largest Distance
                // recorded for this epic as a descendant in Tree.EpicParent. Example: a maximum
                // Distance of 2 gives 8 of them before EpicName; an epic with no parent row gets
                // depth 0 and no indent.
                return @" EpicNameHierarchy =  REPLICATE(CHAR(160),(4*isnull(X.ApparentDepth,0)))+EpicName
				FROM Dim.Epic
				LEFT JOIN (SELECT MAX(Distance) AS ApparentDepth, DescendantKey EpicKeyD FROM Tree.EpicParent GROUP BY DescendantKey) X on Epic.EpicKey=X.EpicKeyD
					WHERE (Dim.Epic.EpicAssetState is null OR Dim.Epic.EpicAssetState != 'Deleted')";
            }
        }

        protected override void AddViewSpecificColumns(TableSchema schema)
        {
            schema.Add(new NullableColumn("EpicNameHierarchy", SqlDbType.NVarChar, 4000));
        }
    }

    /// <summary>
    /// Like EpicView, but with one row per epic for each project that Tree.ProjectParent lists as
    /// an ancestor of the epic's project, exposed as ProjectFilter and ProjectFilterName.
    /// </summary>
    public class TrackedEpicView : DimensionView
    {
        public TrackedEpicView(Dim.Epic dimension)
            : base("Dim.TrackedEpicView", "Tracked Epic Details", dimension)
        {
        }

        protected override string DimensionColumnAlias
        {
            get { return ""; }
        }

        protected override string CreatePrefix
        {
            get
            {
                return @"CREATE View [Dim].[TrackedEpicView] as
					SELECT";
            }
        }

        protected override string CreateSuffix
        {
            get
            {
                // X pairs every epic with each project it falls under. The view joins X on the
                // epic's parent and the same project and keeps rows where X.EK is null, so an epic
                // is dropped whenever its parent is also under that project. Example: epic B has
                // parent A and both are under project P; the row for B and P finds a match and is
                // removed, while A's row for P stays if A has no parent under P.
                return @" EpicNameHierarchy =  REPLICATE(CHAR(160),(4*isnull(D.ApparentDepth,0)))+EpicName
                         ,P.ProjectKey as ProjectFilter
                         ,P.ProjectName as ProjectFilterName
				FROM Dim.Epic
				    LEFT JOIN (SELECT MAX(Distance) AS ApparentDepth, DescendantKey EpicKeyD FROM Tree.EpicParent GROUP BY DescendantKey) D on Epic.EpicKey=D.EpicKeyD
                    join Tree.ProjectParent PP on Dim.Epic.EpicProjectKey = PP.DescendantKey
                    join Dim.Project P on PP.AncestorKey=P.ProjectKey
                    left JOIN (
	                    select E.EpicKey as EK, P.ProjectKey as PK
	                    from Dim.Epic E
	                    join Tree.ProjectParent PP on E.EpicProjectKey = PP.DescendantKey
	                    join Dim.Project P on PP.AncestorKey=P.ProjectKey
                    )X on Dim.Epic.EpicParentKey=X.EK and P.ProjectKey = X.PK
                WHERE X.EK is null 
			    and (Dim.Epic.EpicAssetState is null OR Dim.Epic.EpicAssetState != 'Deleted')";
            }
        }

        protected override void AddViewSpecificColumns(TableSchema schema)
        {
            schema.Add(new NullableColumn("EpicNameHierarchy", SqlDbType.NVarChar, 4000));
            schema.Add(new Column("ProjectFilter", SqlDbType.Int) { Explanation = "Filter attribute." });
        }
    }

    /// <summary>
    /// Feature group details over Dim.Theme, built the same way as EpicView, with Tree.ThemeParent
    /// giving the depth and deleted themes left out.
    /// </summary>
    public class ThemeView : DimensionView
    {
        public ThemeView(Dim.Theme dimension) : base("Dim.ThemeView", "Feature Group Details", dimension)
        {
        }

        protected override string DimensionColumnAlias
        {
            get { return ""; }
        }

        protected override string CreatePrefix
        {
            get
            {
                return @"Create View [Dim].[ThemeView] as
				SELECT ";
            }
        }

        protected override string CreateSuffix
        {
            get
            {
                return @" ThemeNameHierarchy = REPLICATE(CHAR(160),(4*isnull(X.ApparentDepth,0)))+ThemeName
				FROM Dim.Theme
				LEFT JOIN (SELECT MAX(Distance) AS ApparentDepth, DescendantKey as ThemeKeyD FROM Tree.ThemeParent GROUP BY DescendantKey) X on Theme.ThemeKey = X.ThemeKeyD
					WHERE (Dim.Theme.ThemeAssetState is null OR Dim.Theme.ThemeAssetState != 'Deleted')";
            }
        }

        protected override void AddViewSpecificColumns(TableSchema schema)
        {
            schema.Add(new NullableColumn("ThemeNameHierarchy", SqlDbType.NVarChar, 4000)
            {  
                Description  = "Feature Group Hierarchy"
            });
        }
    }

    /// <summary>
    /// Dim.Project aliased P and joined to Bridge.ProjectMember, so a project appears once for each
    /// of its member rows, with MemberKey exposed alongside the project fields.
    /// </summary>
    public class MyProjects : DimensionView
    {
        public MyProjects(Dim.Project dimension) : base("Dim.MyProjects", "Project Details", dimension)
        {
        }

        /// <summary>
        /// Field names are prefixed with P. because the joined S and X sources also have a
        /// ProjectKey column.
        /// </summary>
        protected override string DimensionColumnAlias
        {
            get { return "P."; }
        }

        protected override string CreatePrefix
        {
            get { return @"create view Dim.MyProjects as
				Select "; }
        }

        protected override string CreateSuffix
        {
            get
            {
                // WITH CHECK OPTION makes SQL Server reject inserts or updates through this view
                // that would produce rows the WHERE clause filters out.
                return @"	ProjectNameHierarchy = REPLICATE(CHAR(160),(4*isnull(X.ApparentDepth,0)))+ProjectName,
						S.MemberKey 
					from Dim.Project as P join Bridge.ProjectMember as S on S.ProjectKey = P.ProjectKey
					LEFT JOIN (SELECT MAX(Distance) AS ApparentDepth, DescendantKey as ProjectKey FROM Tree.ProjectParent GROUP BY DescendantKey) X on P.ProjectKey = X.ProjectKey
					WHERE (P.ProjectAssetState is null OR P.ProjectAssetState != 'Deleted')
					WITH CHECK OPTION";
            }
        }

        protected override void AddViewSpecificColumns(TableSchema schema)
        {
            schema.Add(new Column("MemberKey", SqlDbType.Int));
            schema.Add(new NullableColumn("ProjectNameHierarchy", SqlDbType.NVarChar, 4000)
            {
                Description = "ProjectNameHierarchy"
            });
        }
    }

    /// <summary>
    /// One row per Dim.PrimaryWorkitem key, with its Bridge.Tags values joined into one
    /// comma-separated string; visible in AdHoc.
    /// </summary>
    public class PrimaryWorkitemTagListView : View
    {
        public PrimaryWorkitemTagListView() : base("Dim.PrimaryWorkitemTagListView", "Workitem Tag List")
        {
        }

        public override TableSchema DesiredSchema
        {
            get
            {
                // Column names and order match the SELECT in CreateSql; the tag list is nullable
                // because an untagged item yields NULL.
                return new TableSchema
                {
                    new Column("PrimaryWorkitemKey", SqlDbType.Int),
                    new NullableColumn("PrimaryWorkitemTagList", SqlDbType.NVarChar, 4000)
                    {
                        Description = "Tags",
                        Explanation = "Tag values as a comma separated list."
                    },
                };
            }
        }

        public override string CreateSql
        {
            get
            {
                // FOR XML PATH('') concatenates ',' + Value for each of the item's tags, TYPE with
                // .value returns the result as plain text so characters such as & are not escaped,
                // and STUFF removes the leading comma. Example: tags a and b give ",a,b" and then
                // "a,b". An item with no tags gets NULL, and tag order is unspecified because
                // there is no ORDER BY.
                return @"create view [Dim].[PrimaryWorkitemTagListView] as 
								SELECT PrimaryWorkitemKey
								, STUFF( (SELECT ',' + Value FROM Bridge.Tags t WHERE t.AssetKey = d.PrimaryWorkitemKey FOR XML PATH(''), TYPE).value('.', 'varchar(max)'),1,1,'') AS PrimaryWorkitemTagList 
								FROM Dim.PrimaryWorkitem d";
            }
        }

        public override bool ExcludedFromAdHoc
        {
            get { return false; }
        }

        public override bool HiddenInAdHoc
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Same tag list pattern as for primary workitems, keyed by Dim.SecondaryWorkitem.
    /// </summary>
    public class SecondaryWorkitemTagListView : View
    {
        public SecondaryWorkitemTagListView() : base("Dim.SecondaryWorkitemTagListView", "Task and Test Tag List")
        {
        }

        public override TableSchema DesiredSchema
        {
            get
            {
                return new TableSchema
                {
                    new Column("SecondaryWorkitemKey", SqlDbType.Int),
                    new NullableColumn("SecondaryWorkitemTagList", SqlDbType.NVarChar, 4000)
                    {
                        Description = "Tags",
                        Explanation = "Tag values as a comma separated list."
                    }
                };
            }
        }

        public override string CreateSql
        {
            get
            {
                return @"create view [Dim].[SecondaryWorkitemTagListView] as 
								SELECT SecondaryWorkitemKey
								, STUFF( (SELECT ',' + Value FROM Bridge.Tags t WHERE t.AssetKey = d.SecondaryWorkitemKey FOR XML PATH(''), TYPE).value('.', 'varchar(max)'),1,1,'') AS SecondaryWorkitemTagList 
								FROM Dim.SecondaryWorkitem d";
            }
        }

        public override bool ExcludedFromAdHoc
        {
            get { return false; }
        }

        public override bool HiddenInAdHoc
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Same tag list pattern, keyed by Dim.Epic.
    /// </summary>
    public class EpicTagListView : View
    {
        public EpicTagListView() : base("Dim.EpicTagListView", "Epic Tag List")
        {
        }

        public override TableSchema DesiredSchema
        {
            get
            {
                return new TableSchema
                {
                    new Column("EpicKey", SqlDbType.Int),
                    new NullableColumn("EpicTagList", SqlDbType.NVarChar, 4000)
                    {
                        Description = "Tags",
                        Explanation = "Tag values as a comma separated list."
                    }
                };
            }
        }

        public override string CreateSql
        {
            get
            {
                return @"create view [Dim].[EpicTagListView] as 
								SELECT EpicKey
								, STUFF( (SELECT ',' + Value FROM Bridge.Tags t WHERE t.AssetKey = d.EpicKey FOR XML PATH(''), TYPE).value('.', 'varchar(max)'),1,1,'') AS EpicTagList 
								FROM Dim.Epic d";
            }
        }

        public override bool ExcludedFromAdHoc
        {
            get { return false; }
        }

        public override bool HiddenInAdHoc
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Same tag list pattern, keyed by Dim.Issue.
    /// </summary>
    public class IssueTagListView : View
    {
        public IssueTagListView() : base("Dim.IssueTagListView", "Issue Tag List")
        {
        }

        public override TableSchema DesiredSchema
        {
            get
            {
                return new TableSchema
                {
                    new Column("IssueKey", SqlDbType.Int),
                    new NullableColumn("IssueTagList", SqlDbType.NVarChar, 4000)
                    {
                        Description = "Tags",
                        Explanation = "Tag values as a comma separated list."
                    }
                };
            }
        }

        public override string CreateSql
        {
            get
            {
                return @"create view [Dim].[IssueTagListView] as 
								SELECT IssueKey
								, STUFF( (SELECT ',' + Value FROM Bridge.Tags t WHERE t.AssetKey = d.IssueKey FOR XML PATH(''), TYPE).value('.', 'varchar(max)'),1,1,'') AS IssueTagList 
								FROM Dim.Issue d";
            }
        }

        public override bool ExcludedFromAdHoc
        {
            get { return false; }
        }

        public override bool HiddenInAdHoc
        {
            get { return false; }
        }
    }
}
