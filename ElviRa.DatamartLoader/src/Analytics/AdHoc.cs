/*
 * Wraps two analytics metadata APIs so the loader can read and write the objects, columns,
 * relations, filters and users that belong to the source database described as V1Datamart. Lookups
 * return NameIDMap values that pair names with IDs. Writes send XML built from descriptors and
 * pass a message by reference, which VerifySuccess turns into an InvalidOperationException. The
 * database ID, the group ID and the role arrays are looked up once and then cached on the AdHoc
 * instance. AdHocDescriptorRegistry builds AdHocTableDescriptor and AdHocColumnDescriptor objects
 * from the table and view registries, and AdHocRelationDescriptor pairs the columns that join two
 * objects.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Xml;
using ahInterface;
using ahService;
using log4net;
using ElviRa.Morpheus.Utility;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Analytics {
    /// <summary>
    /// Each instance keeps its own caches, so the database ID, group ID and V1Users role are
    /// fetched at most once for each instance.
    /// </summary>
    public class AdHoc {
        private readonly ahInterface.ahInterface _adHocApi;
        private readonly ahService.ahMetadata _adHocService;
        private readonly ILog _log;
        private int? _sourceDatabaseId;
        private int? _defaultGroupId;
        private string[] _v1UsersRole;
        private string[] _v1AdminRole;

        public AdHoc(ahInterface.ahInterface adHocApi, ahService.ahMetadata adHocService, ILog log) {
            _adHocApi = adHocApi;
            _adHocService = adHocService;
            _log = log;
        }

        public int SourceDatabaseId {
            get {
                if (!_sourceDatabaseId.HasValue) {
                    // Resolved on first read from the database list row whose Description is
                    // V1Datamart and kept in the field, so every later object, relation and filter
                    // call reuses the same ID without another list call.
                    _sourceDatabaseId = _adHocApi.GetDatabaseList()
                        .Find("Description", "V1Datamart")
                        .Get<int>("DatabaseID");
                }
                return _sourceDatabaseId.Value;
            }
        }


        public int DefaultGroupId {
            get {
                if (!_defaultGroupId.HasValue) {
                    // Always resolves to 1, so users are created in group 1 and roles are looked
                    // up in group 1.
                    _defaultGroupId = 1;
                }
                return _defaultGroupId.Value;
            }
        }

        /// <summary>
        /// Queries the objects again on each call and caches nothing; InsertRelation and
        /// UpdateRelation call it once per relation.
        /// </summary>
        public NameIDMap GetExistingObjects() {
            return _adHocApi.GetObjects(SourceDatabaseId).MapNamesToIDs("ObjectName", "ObjectID");
        }

        public NameIDMap GetExistingColumns(int objectId) {
            // Maps the column names of one object to their IDs; RelationshipColumnHack uses it to
            // turn relation column names into IDs.
            return _adHocService.GetObjectColumns(objectId, false).MapNamesToIDs("ColumnName", "ColumnID");
        }

        public NameIDMap GetExistingRelations() {
            // Keys are RelationName and values are JoinRelationID, for the source database only.
            return _adHocService.GetRelations(SourceDatabaseId).MapNamesToIDs("RelationName", "JoinRelationID");
        }

        public ColumnInfo GetColumnInfo(int columnId) {
            // The ColumnInfo constructor does the reading and casting of the detail row.
            return new ColumnInfo(_adHocApi.GetColumnDetails(columnId));
        }

        /// <summary>
        /// Builds the Object element from the table descriptor and stamps the source database ID on
        /// it. It then logs the element and inserts it through the metadata service. A reported
        /// message raises an exception; otherwise the new object ID is returned.
        /// </summary>
        public int InsertObject(TableDescriptor table) {
            string message = null;
            var tableElement = table.ToXml("Object").DatabaseID(SourceDatabaseId);
            _log.DebugFormat("\tInserting Object '{0}'", tableElement.OuterXml);
            var objectId = _adHocService.InsertObject(tableElement, ref message, false);
            VerifySuccess(message);
            return objectId;
        }

        /// <summary>
        /// Sends the Column element through _adHocApi, whereas InsertColumnRaw sends the same
        /// element through _adHocService; the two are otherwise identical.
        /// </summary>
        public int InsertColumn(int objectId, ColumnDescriptor column) {
            var columnElement = column.ToXml("Column").ObjectID(objectId);
            string message = null;
            var columnId = _adHocApi.InsertColumn(columnElement, ref message);
            try {
                VerifySuccess(message);
            } catch {
                _log.Error("Processing Column: " + column.ColumnName);
                throw;
            }

            return columnId;
        }

        public int InsertColumnRaw(int objectId, ColumnDescriptor column) {
            var columnElement = column.ToXml("Column").ObjectID(objectId);
            string message = null;
            var columnId = _adHocService.InsertColumn(columnElement, ref message);
            try {
                VerifySuccess(message);
            } catch {
                _log.Error("Processing Column: " + column.ColumnName);
                throw;
            }

            return columnId;
        }

        public void UpdateColumn(int columnId, ColumnDescriptor column) {
            // The wrapper exposes only Explanation, OrdinalPosition and Description of the
            // descriptor, and the element targets the existing column by its ID.
            XmlElement columnElement = new UpdateColumnDescriptor(column).ToXml("Column").ColumnID(columnId);
            string message = null;
            _adHocApi.UpdateColumn(columnElement, ref message);
            VerifySuccess(message);
        }

        /// <summary>
        /// Every checked write funnels its ref message here: when HasValue reports content, that
        /// text becomes the message of an InvalidOperationException.
        /// </summary>
        private void VerifySuccess(string message) {
            if (message.HasValue()) {
                throw new InvalidOperationException(message);
            }
        }

        public int CreateUser(V1User user) {
            string message = null;
            // Trunc limits user name and email to 50 characters and the first and last names to
            // 20, and Trim runs after the cut; the email is not trimmed. DefaultRoleId 1 selects
            // the V1Admin role, and any other value selects V1Users.
            var userId = _adHocApi.CreateUser(DefaultGroupId, user.UserName.Trunc(50).Trim(), user.FirstName.Trunc(20).Trim(), user.LastName.Trunc(20).Trim(),
                user.Email.Trunc(50), "",
                (user.DefaultRoleId == 1) ? V1AdminRole : V1UsersRole, user.IsLoginDisabled, false, ref message);
            VerifySuccess(message);
            return userId;
        }

        public void UpdateUser(V1User user) {
            // Unlike CreateUser, this trims nothing and checks no message. The two role arguments
            // come from opposite tests: for DefaultRoleId 1 the first is V1UsersRole and the
            // second is V1AdminRole, and for any other value the reverse.
            _adHocApi.UpdateUser(user.UserId, user.FirstName.Trunc(20), user.LastName.Trunc(20), user.Email.Trunc(50),
                                (user.DefaultRoleId != 1) ? V1AdminRole : V1UsersRole, (user.DefaultRoleId == 1) ? V1AdminRole : V1UsersRole,
                                null, true, user.IsLoginDisabled, user.UserName.Trunc(50), false);
        }

        public void RemoveUser(int userId) {
            _adHocApi.RemoveUser(userId, true);
        }

        protected string[] V1UsersRole {
            get {
                // Looks up the V1Users role in the default group once and caches it as a
                // one-element string array, the form in which CreateUser and UpdateUser pass
                // roles.
                if (_v1UsersRole == null) {
                    var roleId = _adHocApi.GetOrganizationRoles(DefaultGroupId).Find("RoleName", "V1Users").Get<int>("RoleID");
                    _v1UsersRole = new string[] {roleId.ToString()};
                }
                return _v1UsersRole;
            }
        }

        protected string[] V1AdminRole {
            get {
                if (_v1AdminRole == null) {
                    // The array is cached, but V1AdminRoleId itself queries the organization roles
                    // again on every read.
                    _v1AdminRole = new string[] {V1AdminRoleId.ToString()};
                }
                return _v1AdminRole;
            }
        }

        public int V1AdminRoleId {
            get { return _adHocApi.GetOrganizationRoles(DefaultGroupId).Find("RoleName", "V1Admin").Get<int>("RoleID"); }
        }

        public void InsertRelation(AdHocRelationDescriptor relation) {
            // Both tables are resolved against a fresh object map. If either table has no object
            // metadata, the call fails with the relation and table names, so objects must be
            // inserted before their relations.
            NameIDMap objectIDs = GetExistingObjects();
            var object1Id = objectIDs[relation.Table1Name];
            var object2Id = objectIDs[relation.Table2Name];

            if (!object1Id.HasValue) {
                throw new InvalidOperationException(string.Format("Cannot create Relation '{0}': No Object Metadata for '{1}'", relation.RelationName, relation.Table1Name));
            }
            if (!object2Id.HasValue) {
                throw new InvalidOperationException(string.Format("Cannot create Relation '{0}': No Object Metadata for '{1}'", relation.RelationName, relation.Table2Name));
            }

            string message = null;
            // Null or empty labels are sent as empty strings, and the column names of each side
            // are sent as that object's column IDs.
            _adHocApi.InsertRelationship(relation.RelationName, object1Id.Value, relation.RelationType, object2Id.Value, this.SourceDatabaseId,
                relation.AutoReverse, (relation.Object1Label.IsNullOrEmpty() ? "" : relation.Object1Label), (relation.Object2Label.IsNullOrEmpty() ? "" : relation.Object2Label),
            RelationshipColumnHack(object1Id.Value, relation.Object1Columns), RelationshipColumnHack(object2Id.Value, relation.Object2Columns) ,ref message);
            VerifySuccess(message);
        }

        public void UpdateRelation(int relationId, AdHocRelationDescriptor relation) {
            // Resolves and checks the tables as InsertRelation does, but rewrites the existing
            // relation with the given ID.
            NameIDMap objectIDs = GetExistingObjects();
            var object1Id = objectIDs[relation.Table1Name];
            var object2Id = objectIDs[relation.Table2Name];

            if (!object1Id.HasValue) {
                throw new InvalidOperationException(string.Format("Cannot update Relation '{0}': No Object Metadata for '{1}'", relation.RelationName, relation.Table1Name));
            }
            if (!object2Id.HasValue) {
                throw new InvalidOperationException(string.Format("Cannot update Relation '{0}': No Object Metadata for '{1}'", relation.RelationName, relation.Table2Name));
            }

            string message = null;
            _adHocApi.UpdateRelationship(relationId, relation.RelationName, object1Id.Value, relation.RelationType, object2Id.Value, this.SourceDatabaseId,
                relation.AutoReverse, (relation.Object1Label.IsNullOrEmpty() ? "" : relation.Object1Label), (relation.Object2Label.IsNullOrEmpty() ? "" : relation.Object2Label),
                RelationshipColumnHack(object1Id.Value, relation.Object1Columns), RelationshipColumnHack(object2Id.Value, relation.Object2Columns), ref message);
            VerifySuccess(message);
        }

        /// <summary>
        /// Translates column names into the object's column IDs as strings and keeps index order,
        /// so position i on one side joins position i on the other. Each call fetches that object's
        /// columns again. Example: names [Key, Name] with IDs 7 and 9 give ["7", "9"].
        /// </summary>
        string[] RelationshipColumnHack(int tableId, string[] tableColumnNames) {
            NameIDMap existingColumns = GetExistingColumns(tableId);
            string[] columnIds = new string[tableColumnNames.Length];
            for (int index = 0; index < tableColumnNames.Length; index++) {
                columnIds[index] = existingColumns[tableColumnNames[index]].ToString();
            }
            return columnIds;
        }

        public void RemoveRelation(int relationId) {
            string message = null;
            _adHocApi.RemoveRelationship(relationId, ref message);
            VerifySuccess(message);
        }

        public NameIDMap GetExistingCascadeFilters() {
            // Keys are FilterName and values are FilterID, for the source database only.
            return _adHocService.GetFilters(SourceDatabaseId).MapNamesToIDs("FilterName", "FilterID");
        }

        public void RemoveColumn(int columnId) {
            string message = null;
            _adHocApi.RemoveColumn(columnId, ref message);
            VerifySuccess(message);
        }

        /// <summary>
        /// Wraps a ColumnDescriptor and exposes only Explanation, OrdinalPosition and Description,
        /// each read straight from the wrapped descriptor.
        /// </summary>
        private class UpdateColumnDescriptor {
            private readonly ColumnDescriptor _descriptor;

            public UpdateColumnDescriptor(ColumnDescriptor descriptor) {
                _descriptor = descriptor;
            }

            public string Explanation {
                get { return _descriptor.Explanation; }
            }

            public int OrdinalPosition {
                get { return _descriptor.OrdinalPosition; }
            }

            public string Description {
                get { return _descriptor.Description; }
            }
        }
    }

    public class ColumnInfo {
        /// <summary>
        /// The direct casts throw InvalidCastException in the constructor if ObjectID or ColumnName
        /// is DBNull or of another type.
        /// </summary>
        public ColumnInfo(DataRow columnDetails) {
            ObjectId = (int)columnDetails["ObjectID"];
            ColumnName = (string)columnDetails["ColumnName"];
        }

        public int ObjectId { get; private set; }

        public string ColumnName { get; private set; }
    }


    //AdHoc column descriptor
    public class AdHocColumnDescriptor : ColumnDescriptor {
        /// <summary>
        /// _column supplies the names, flags and size; _typeDescriptor supplies the type defaults
        /// and the OLE DB mapping.
        /// </summary>
        private readonly Column _column;
        private readonly SqlTypeMeta _typeDescriptor;

        public AdHocColumnDescriptor(Column column) {
            _column = column;
            // Type metadata is resolved once here; a column type outside the entries of Sqltypes
            // makes the dictionary indexer throw KeyNotFoundException.
            _typeDescriptor = Sqltypes[column.Type];
        }

        public string ColumnName {
            get { return _column.Name; }
        }

        public string Description {
            get { return _column.Description; }
        }

        public int DataType {
            // Sent as the integer value of the OLE DB type mapped from the SQL type, for example
            // NVarChar maps to VarWChar.
            get { return (int)_typeDescriptor.OleDbType; }
        }

        public int Size {
            get { return _column.Size; }
        }

        public int CharacterMaxLen {
            // A positive column size wins, and zero or a negative size falls back to the type
            // default. For example, VarChar with Size 0 gives 100, and with Size 40 gives 40.
            get { return _column.Size <= 0 ? _typeDescriptor.CharacterMaxLen : _column.Size; }
        }

        public int NumericPrecision {
            get { return _typeDescriptor.NumericPrecision; }
        }

        public int NumericScale {
            get { return _typeDescriptor.NumericScale; }
        }

        public string Explanation {
            get { return _column.Explanation; }
        }

        /// <summary>
        /// GetColumns in AdHocTableDescriptor sets this to the running position among the included
        /// columns.
        /// </summary>
        public int OrdinalPosition { get; set; }

        public int HideColumn {
            get { return _column.HideInAdHoc; }
        }

        public string Definition {
            get { return _column.Definition; }
        }

        public string ColumnType {
            get { return _column.ColumnType; }
        }

        public int LinkRptID {
            get { return 0; }
        }

        /// <summary>
        /// Holds the defaults for one SQL Server type together with its OLE DB mapping.
        /// </summary>
        public class SqlTypeMeta {
            public SqlTypeMeta() {}

            public SqlTypeMeta(SqlDbType sqlDbType, int characterMaxLen, int numericPrecision, int numericScale) {
                SqlDbType = sqlDbType;
                CharacterMaxLen = characterMaxLen;
                NumericPrecision = numericPrecision;
                NumericScale = numericScale;
            }

            public SqlDbType SqlDbType { get; set; }

            public int CharacterMaxLen { get; set; }

            public int NumericPrecision { get; set; }

            public int NumericScale { get; set; }

            public OleDbType OleDbType {
                get {
                    // Several SQL types collapse into one OLE DB type; for example, DateTime,
                    // SmallDateTime and DateTime2 all give DBTimeStamp. DateTimeOffset and any
                    // unlisted type throw ArgumentOutOfRangeException.
                    switch (SqlDbType) {
                        case SqlDbType.BigInt:
                            return OleDbType.BigInt;
                        case SqlDbType.Binary:
                        case SqlDbType.Timestamp:
                            return OleDbType.Binary;
                        case SqlDbType.Bit:
                            return OleDbType.Boolean;
                        case SqlDbType.Char:
                            return OleDbType.Char;
                        case SqlDbType.DateTime:
                        case SqlDbType.SmallDateTime:
                        case SqlDbType.DateTime2:
                            return OleDbType.DBTimeStamp;
                        case SqlDbType.Decimal:
                            return OleDbType.Decimal;
                        case SqlDbType.Float:
                            return OleDbType.Double;
                        case SqlDbType.Image:
                            return OleDbType.LongVarBinary;
                        case SqlDbType.Int:
                            return OleDbType.Integer;
                        case SqlDbType.Money:
                        case SqlDbType.SmallMoney:
                            return OleDbType.Currency;
                        case SqlDbType.NChar:
                            return OleDbType.WChar;
                        case SqlDbType.NText:
                        case SqlDbType.Xml:
                            return OleDbType.LongVarWChar;
                        case SqlDbType.NVarChar:
                            return OleDbType.VarWChar;
                        case SqlDbType.Real:
                            return OleDbType.Single;
                        case SqlDbType.UniqueIdentifier:
                            return OleDbType.Guid;
                        case SqlDbType.SmallInt:
                            return OleDbType.SmallInt;
                        case SqlDbType.Text:
                            return OleDbType.LongVarChar;
                        case SqlDbType.TinyInt:
                            return OleDbType.TinyInt;
                        case SqlDbType.VarBinary:
                            return OleDbType.VarBinary;
                        case SqlDbType.VarChar:
                            return OleDbType.VarChar;
                        case SqlDbType.Variant:
                            return OleDbType.Variant;
                        case SqlDbType.Date:
                            return OleDbType.DBDate;
                        case SqlDbType.Time:
                            return OleDbType.DBTime;
                        case SqlDbType.DateTimeOffset:
                        default:
                            throw new ArgumentOutOfRangeException("type");
                    }
                }
            }
        }

        /// <summary>
        /// Entries are keyed by their SqlDbType through SqlTypeMetaCache.Add, and a repeated type
        /// would throw ArgumentException during type initialization. Only the types listed here can
        /// be described.
        /// </summary>
        private static readonly SqlTypeMetaCache Sqltypes = new SqlTypeMetaCache {
            new SqlTypeMeta(SqlDbType.Int,       4,   10, 255),
            new SqlTypeMeta(SqlDbType.Float,     8,   15, 255),
            new SqlTypeMeta(SqlDbType.Real,      4,    7, 255),
            new SqlTypeMeta(SqlDbType.DateTime,  16,  23,   3),
            new SqlTypeMeta(SqlDbType.VarChar,  100, 255, 255),
            new SqlTypeMeta(SqlDbType.NVarChar, 4000,255, 255)
        };

        public class SqlTypeMetaCache : System.Collections.Generic.Dictionary<SqlDbType, SqlTypeMeta> {
            /// <summary>
            /// This one-argument Add lets the collection initializer of Sqltypes list entries
            /// without repeating the key.
            /// </summary>
            public void Add(SqlTypeMeta entry) {
                Add(entry.SqlDbType, entry);
            }
        }
    }

    /// <summary>
    /// Produces the descriptors of every table and view that analytics should know about.
    /// </summary>
    public class AdHocDescriptorRegistry : DescriptorRegistry {
        private readonly ITableRegistry _tables;
        private readonly IViewRegistry _views;

        public AdHocDescriptorRegistry(ITableRegistry tables, IViewRegistry views) {
            _tables = tables;
            _views = views;
        }

        public System.Collections.Generic.IEnumerable<TableDescriptor> Descriptors() {
            // Lazy: each enumeration re-reads both registries, yielding tables first and then
            // views.
            return AllTables().Concat(AllViews());
        }

        private System.Collections.Generic.IEnumerable<TableDescriptor> AllTables() {
            // Categories are concatenated in this order before filtering. The Cast calls bring the
            // dimension, bridge and tree sequences to TableLoader so all parts share one element
            // type. Loaders with ExcludedFromAdHoc set are dropped.
            return _tables.NonSpecificationDimensions().Concat(_tables.Dimensions().Cast<TableLoader>())
                        .Concat(_tables.Bridges().Cast<TableLoader>()).Concat(_tables.Facts())
                        .Concat(_tables.NonSpecificationFacts()).Concat(_tables.CalculatedNonSpecificationFacts())
                        .Concat(_tables.Trees().Cast<TableLoader>())
                        .Where(tableLoader => (!tableLoader.ExcludedFromAdHoc))
                        .Select(table => Describe(table));
        }

        private static TableDescriptor Describe(TableInfo table) {
            return new AdHocTableDescriptor(table);
        }

        private System.Collections.Generic.IEnumerable<TableDescriptor> AllViews() {
            // Views whose HiddenInAdHoc is set are left out of the sequence.
            return _views.AllViews().Where(spec => !spec.HiddenInAdHoc)
                        .Select(view => Describe(view));
        }

        public TableDescriptor this[string tableName] {
            get {
                try {
                    // Builds the descriptors until one has a matching ObjectName and returns the
                    // first such match. With no match, First throws InvalidOperationException,
                    // which is rewrapped with the table name.
                    return Descriptors().Where(d => d.ObjectName == tableName).First();
                } catch (InvalidOperationException e) {
                    throw new Exception("Could not find descriptor for Table Named " + tableName, e);
                }
            }
        }
    }

    public class AdHocRelationDescriptor {
        /// <summary>
        /// The two lists stay parallel because Add appends to both, so Object1Columns[i] joins
        /// Object2Columns[i].
        /// </summary>
        readonly System.Collections.Generic.List<string> _object1Columns = new System.Collections.Generic.List<string>();
        readonly System.Collections.Generic.List<string> _object2Columns = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The name-only form sets ExcludeFromAdhoc, yet it still records null table names and one
        /// null column pair.
        /// </summary>
        public AdHocRelationDescriptor(string name) : this(name, null, null, null, null, null, null, "Inner Join") {
            ExcludeFromAdhoc = true;
        }

        public AdHocRelationDescriptor(string name, string table1Name, string column1Name, string object1Label, string table2Name, string column2Name, string object2Label, bool automatic)
            : this(name, table1Name, column1Name, object1Label, table2Name, column2Name, object2Label, "Inner Join") {
            Automatic = automatic;
        }

        public AdHocRelationDescriptor(string name, string table1Name, string column1Name, string object1Label, string table2Name, string column2Name, string object2Label, string relationType = "Inner Join") {
            // Names longer than 100 characters are cut to 100, and a null name throws
            // NullReferenceException here. The first column pair is added below, and further pairs
            // can follow through Add.
            RelationName = name.Length > 100 ? name.Substring(0, 100) : name;
            Table1Name = table1Name;
            Table2Name = table2Name;

            Add(column1Name, column2Name);

            Object1Label = object1Label;
            Object2Label = object2Label;

            RelationType = relationType;
            ExcludeFromAdhoc = false;
            AutoReverse = false;
        }

        public string RelationType { get; private set; }

        public string RelationName { get; private set; }

        public string Table1Name { get; private set; }

        public string Table2Name { get; private set; }

        public string Object1Label { get; private set; }

        public string Object2Label { get; private set; }

        public bool Automatic { get; set; }

        public void Add(string column1, string column2) {
            _object1Columns.Add(column1);
            _object2Columns.Add(column2);
        }

        public bool ExcludeFromAdhoc { get; private set; }

        public bool AutoReverse { get; set; }


        public string[] Object1Columns {
            // ToArray builds a new array on each read, so callers cannot change the stored list
            // through it.
            get { return _object1Columns.ToArray(); }
        }

        public string[] Object2Columns {
            get { return _object2Columns.ToArray(); }
        }
    }

    /// <summary>
    /// Describes one table loader or view to analytics, deriving each column list from the loader's
    /// desired schema.
    /// </summary>
    public class AdHocTableDescriptor : TableDescriptor {
        private readonly TableInfo _tableLoader;
        public AdHocTableDescriptor(TableInfo tableLoader) {
            _tableLoader = tableLoader;
        }

        public string ObjectName {
            get { return _tableLoader.Name; }
        }

        public string Description {
            get { return _tableLoader.Description; }
        }

        public System.Collections.Generic.IEnumerable<ColumnDescriptor> GetColumns() {
            // Iterator: the body runs only when the result is enumerated, and it runs again on
            // each enumeration.
            int ordinal = 0;
            System.Collections.Generic.List<Column> columnsWithRequiredColumns = SchemaColumns.ToList();

            //modify the columns of a bridge table
            if (IsBridge()) {
                // Bridge tables show only native columns: each native column gets HideInAdHoc 0
                // and every other column gets 1.
                foreach (Column col in columnsWithRequiredColumns) {
                    col.HideInAdHoc = (col.IsNative) ? 0 : 1;
                }

                // If a bridge has no native column, a visible Int column named Value with
                // definition 1 is appended.
                if (!columnsWithRequiredColumns.Any(a => a.IsNative)) {
                    columnsWithRequiredColumns = AddValueColumn(columnsWithRequiredColumns);
                }
            }
            
            foreach (var column in columnsWithRequiredColumns) {
                // Excluded columns are skipped before the counter advances, so ordinals have no
                // gaps. For example, columns A, B (excluded) and C give A 0 and C 1.
                if (column.ExcludedFromAdHoc) {
                    continue;
                }
                var desc = new AdHocColumnDescriptor(column);
                desc.OrdinalPosition = ordinal++;
                yield return desc;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply other columns; by default it returns the loader's
        /// DesiredSchema.
        /// </summary>
        protected virtual System.Collections.Generic.IEnumerable<Column> SchemaColumns {
            get {
                return _tableLoader.DesiredSchema;
            }
        }

        public string ObjectType {
            get { return ((ObjectType)_tableLoader.Type).ToString(); }
        }

        public int HideObject {
            // Gives 1 only when HiddenInAdHoc is true, and 0 otherwise.
            get { return (_tableLoader.HiddenInAdHoc == true) ? 1 : 0; }
        }

        public bool IsBridge() {
           // A bridge is recognized only by the case-sensitive name prefix "Bridge.".
           return _tableLoader.Name.StartsWith("Bridge.");
        }


        /// <summary>
        /// Returns a new list with the Value column appended and leaves the input list unchanged.
        /// </summary>
        public  System.Collections.Generic.List<Column> AddValueColumn(System.Collections.Generic.IList<Column> columns) {
            System.Collections.Generic.List<Column> columnList = columns.ToList();
            Column valueColumn = new Column("Value", SqlDbType.Int) { HideInAdHoc = 0, Definition = "1", ColumnType = "U" };
            columnList.Add(valueColumn);
            return columnList;
        }
    }
}
