// Completes the typed DataSet whose generated parts are MetaDataSet.Designer.cs and MetaDataSet.2.Designer.cs:
// the tables, rows and row members that MetaModel reads, in the style of the generated code.
namespace ElviRa.Meta {
    public partial class MetaDataSet : global::System.Data.DataSet {
        
        private AssetTypeDataTable tableAssetType;
        private AttributeDefinitionDataTable tableAttributeDefinition;
        private CredentialsAttributeDefinitionDataTable tableCredentialsAttributeDefinition;
        private PrincipalAttributeDefinitionDataTable tablePrincipalAttributeDefinition;
        private PasswordAttributeDefinitionDataTable tablePasswordAttributeDefinition;
        private OneToManyDataTable tableOneToMany;
        private ManyToManyDataTable tableManyToMany;
        private HierarchyDataTable tableHierarchy;
        private OverrideDataTable tableOverride;
        private SyntheticAttributeDefinitionDataTable tableSyntheticAttributeDefinition;
        private AssetNumberAttributeDefinitionDataTable tableAssetNumberAttributeDefinition;
        private UpdateSecurityCheckAttributeDefinitionDataTable tableUpdateSecurityCheckAttributeDefinition;
        private ExecuteSecurityCheckAttributeDefinitionDataTable tableExecuteSecurityCheckAttributeDefinition;
        private DefaultRuleDataTable tableDefaultRule;
        private BusinessRuleDataTable tableBusinessRule;
        private EventTriggerDataTable tableEventTrigger;
        private OperationDataTable tableOperation;
        private PrimaryRelationDataTable tablePrimaryRelation;
        private RightDataTable tableRight;
        private PrivilegeDataTable tablePrivilege;
        private AssetChangedEventDefinitionDataTable tableAssetChangedEventDefinition;
        private AssetCreatedEventDefinitionDataTable tableAssetCreatedEventDefinition;
        private AttributeChangedEventDefinitionDataTable tableAttributeChangedEventDefinition;
        private AttributeAddedEventDefinitionDataTable tableAttributeAddedEventDefinition;
        private AttributeRemovedEventDefinitionDataTable tableAttributeRemovedEventDefinition;
        private OperationExecutedEventDefinitionDataTable tableOperationExecutedEventDefinition;
        
        private global::System.Data.DataRelation relationFK_AttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_CredentialsAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_PrincipalAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_PasswordAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_OneToMany_Asset;
        private global::System.Data.DataRelation relationFK_OneToMany_ParentAsset;
        private global::System.Data.DataRelation relationFK_ManyToMany_Asset1;
        private global::System.Data.DataRelation relationFK_ManyToMany_Asset2;
        private global::System.Data.DataRelation relationFK_Hierarchy_Asset;
        private global::System.Data.DataRelation relationFK_Override_Asset;
        private global::System.Data.DataRelation relationFK_SyntheticAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_AssetNumberAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_UpdateSecurityCheckAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_ExecuteSecurityCheckAttributeDefinition_Asset;
        private global::System.Data.DataRelation relationFK_Operation_Asset;
        private global::System.Data.DataRelation relationFK_PrimaryRelation_From;
        private global::System.Data.DataRelation relationFK_PrimaryRelation_To;
        
        public MetaDataSet() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }
        
        public AssetTypeDataTable AssetType {
            get {
                return this.tableAssetType;
            }
        }
        
        public AttributeDefinitionDataTable AttributeDefinition {
            get {
                return this.tableAttributeDefinition;
            }
        }
        
        public CredentialsAttributeDefinitionDataTable CredentialsAttributeDefinition {
            get {
                return this.tableCredentialsAttributeDefinition;
            }
        }
        
        public PrincipalAttributeDefinitionDataTable PrincipalAttributeDefinition {
            get {
                return this.tablePrincipalAttributeDefinition;
            }
        }
        
        public PasswordAttributeDefinitionDataTable PasswordAttributeDefinition {
            get {
                return this.tablePasswordAttributeDefinition;
            }
        }
        
        public OneToManyDataTable OneToMany {
            get {
                return this.tableOneToMany;
            }
        }
        
        public ManyToManyDataTable ManyToMany {
            get {
                return this.tableManyToMany;
            }
        }
        
        public HierarchyDataTable Hierarchy {
            get {
                return this.tableHierarchy;
            }
        }
        
        public OverrideDataTable Override {
            get {
                return this.tableOverride;
            }
        }
        
        public SyntheticAttributeDefinitionDataTable SyntheticAttributeDefinition {
            get {
                return this.tableSyntheticAttributeDefinition;
            }
        }
        
        public AssetNumberAttributeDefinitionDataTable AssetNumberAttributeDefinition {
            get {
                return this.tableAssetNumberAttributeDefinition;
            }
        }
        
        public UpdateSecurityCheckAttributeDefinitionDataTable UpdateSecurityCheckAttributeDefinition {
            get {
                return this.tableUpdateSecurityCheckAttributeDefinition;
            }
        }
        
        public ExecuteSecurityCheckAttributeDefinitionDataTable ExecuteSecurityCheckAttributeDefinition {
            get {
                return this.tableExecuteSecurityCheckAttributeDefinition;
            }
        }
        
        public DefaultRuleDataTable DefaultRule {
            get {
                return this.tableDefaultRule;
            }
        }
        
        public BusinessRuleDataTable BusinessRule {
            get {
                return this.tableBusinessRule;
            }
        }
        
        public OperationDataTable Operation {
            get {
                return this.tableOperation;
            }
        }
        
        public PrimaryRelationDataTable PrimaryRelation {
            get {
                return this.tablePrimaryRelation;
            }
        }
        
        public RightDataTable Right {
            get {
                return this.tableRight;
            }
        }
        
        public PrivilegeDataTable Privilege {
            get {
                return this.tablePrivilege;
            }
        }
        
        public AssetCreatedEventDefinitionDataTable AssetCreatedEventDefinition {
            get {
                return this.tableAssetCreatedEventDefinition;
            }
        }
        
        public AttributeChangedEventDefinitionDataTable AttributeChangedEventDefinition {
            get {
                return this.tableAttributeChangedEventDefinition;
            }
        }
        
        public AttributeAddedEventDefinitionDataTable AttributeAddedEventDefinition {
            get {
                return this.tableAttributeAddedEventDefinition;
            }
        }
        
        public AttributeRemovedEventDefinitionDataTable AttributeRemovedEventDefinition {
            get {
                return this.tableAttributeRemovedEventDefinition;
            }
        }
        
        public OperationExecutedEventDefinitionDataTable OperationExecutedEventDefinition {
            get {
                return this.tableOperationExecutedEventDefinition;
            }
        }
        
        /// <summary>
        /// Adds the rows of an XML document to the rows already held and accepts them.
        /// </summary>
        public void LoadData(global::System.IO.Stream stream, global::System.Data.XmlReadMode readMode) {
            global::System.Data.DataSetBuilder.LoadData(this, stream, readMode);
        }
        
        public partial class AssetTypeDataTable : global::System.Data.TypedTableBase<AssetTypeRow> {
            
            internal AssetTypeDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn BaseColumn {
                get {
                    return this.columnBase;
                }
            }
            
            public global::System.Data.DataColumn ShortNameAttributeColumn {
                get {
                    return this.columnShortNameAttribute;
                }
            }
            
            public global::System.Data.DataColumn InitializerColumn {
                get {
                    return this.columnInitializer;
                }
            }
            
            public global::System.Data.DataColumn ViewRightsColumn {
                get {
                    return this.columnViewRights;
                }
            }
            
            public global::System.Data.DataColumn UpdateRightsColumn {
                get {
                    return this.columnUpdateRights;
                }
            }
            
            public global::System.Data.DataColumn SecurityScopeRelationColumn {
                get {
                    return this.columnSecurityScopeRelation;
                }
            }
            
            public global::System.Data.DataColumn NewSecurityScopeRelationColumn {
                get {
                    return this.columnNewSecurityScopeRelation;
                }
            }
            
            public global::System.Data.DataColumn UpdatePrivilegesColumn {
                get {
                    return this.columnUpdatePrivileges;
                }
            }
            
            public global::System.Data.DataColumn DefaultOrderByAttributeColumn {
                get {
                    return this.columnDefaultOrderByAttribute;
                }
            }
            
            public global::System.Data.DataColumn DefaultHierarchyAttributeColumn {
                get {
                    return this.columnDefaultHierarchyAttribute;
                }
            }
            
            public global::System.Data.DataColumn NameResolutionAttributesColumn {
                get {
                    return this.columnNameResolutionAttributes;
                }
            }
            
            public global::System.Data.DataColumn ResolverColumn {
                get {
                    return this.columnResolver;
                }
            }
            
            public global::System.Data.DataColumn IsCustomColumn {
                get {
                    return this.columnIsCustom;
                }
            }
            
            public global::System.Data.DataColumn VisibleToInstigatorColumn {
                get {
                    return this.columnVisibleToInstigator;
                }
            }
            
            public global::System.Data.DataColumn VisibleToCollaboratorColumn {
                get {
                    return this.columnVisibleToCollaborator;
                }
            }
            
            public global::System.Data.DataColumn SecureViaRelationColumn {
                get {
                    return this.columnSecureViaRelation;
                }
            }
            
            public global::System.Data.DataColumn UseViewRightsForUpdateColumn {
                get {
                    return this.columnUseViewRightsForUpdate;
                }
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnBase = base.Columns["Base"];
                this.columnShortNameAttribute = base.Columns["ShortNameAttribute"];
                this.columnInitializer = base.Columns["Initializer"];
                this.columnViewRights = base.Columns["ViewRights"];
                this.columnUpdateRights = base.Columns["UpdateRights"];
                this.columnSecurityScopeRelation = base.Columns["SecurityScopeRelation"];
                this.columnNewSecurityScopeRelation = base.Columns["NewSecurityScopeRelation"];
                this.columnUpdatePrivileges = base.Columns["UpdatePrivileges"];
                this.columnDefaultOrderByAttribute = base.Columns["DefaultOrderByAttribute"];
                this.columnDefaultHierarchyAttribute = base.Columns["DefaultHierarchyAttribute"];
                this.columnNameResolutionAttributes = base.Columns["NameResolutionAttributes"];
                this.columnResolver = base.Columns["Resolver"];
                this.columnNumberPattern = base.Columns["NumberPattern"];
                this.columnOrder = base.Columns["Order"];
                this.columnIsCustom = base.Columns["IsCustom"];
                this.columnVisibleToInstigator = base.Columns["VisibleToInstigator"];
                this.columnVisibleToCollaborator = base.Columns["VisibleToCollaborator"];
                this.columnSecureViaRelation = base.Columns["SecureViaRelation"];
                this.columnUseViewRightsForUpdate = base.Columns["UseViewRightsForUpdate"];
                this.columnListValidValuesFilter = base.Columns["ListValidValuesFilter"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnBase = new global::System.Data.DataColumn("Base", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBase);
                this.columnShortNameAttribute = new global::System.Data.DataColumn("ShortNameAttribute", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShortNameAttribute);
                this.columnInitializer = new global::System.Data.DataColumn("Initializer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInitializer);
                this.columnViewRights = new global::System.Data.DataColumn("ViewRights", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnViewRights);
                this.columnUpdateRights = new global::System.Data.DataColumn("UpdateRights", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUpdateRights);
                this.columnSecurityScopeRelation = new global::System.Data.DataColumn("SecurityScopeRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecurityScopeRelation);
                this.columnNewSecurityScopeRelation = new global::System.Data.DataColumn("NewSecurityScopeRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewSecurityScopeRelation);
                this.columnUpdatePrivileges = new global::System.Data.DataColumn("UpdatePrivileges", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUpdatePrivileges);
                this.columnDefaultOrderByAttribute = new global::System.Data.DataColumn("DefaultOrderByAttribute", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultOrderByAttribute);
                this.columnDefaultHierarchyAttribute = new global::System.Data.DataColumn("DefaultHierarchyAttribute", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultHierarchyAttribute);
                this.columnNameResolutionAttributes = new global::System.Data.DataColumn("NameResolutionAttributes", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNameResolutionAttributes);
                this.columnResolver = new global::System.Data.DataColumn("Resolver", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnResolver);
                this.columnNumberPattern = new global::System.Data.DataColumn("NumberPattern", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNumberPattern);
                this.columnOrder = new global::System.Data.DataColumn("Order", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrder);
                this.columnIsCustom = new global::System.Data.DataColumn("IsCustom", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsCustom);
                this.columnVisibleToInstigator = new global::System.Data.DataColumn("VisibleToInstigator", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVisibleToInstigator);
                this.columnVisibleToCollaborator = new global::System.Data.DataColumn("VisibleToCollaborator", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVisibleToCollaborator);
                this.columnSecureViaRelation = new global::System.Data.DataColumn("SecureViaRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecureViaRelation);
                this.columnUseViewRightsForUpdate = new global::System.Data.DataColumn("UseViewRightsForUpdate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseViewRightsForUpdate);
                this.columnListValidValuesFilter = new global::System.Data.DataColumn("ListValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListValidValuesFilter);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("AssetTypeKey", new global::System.Data.DataColumn[] {
                                this.columnName}, true));
                this.columnName.AllowDBNull = false;
                this.columnName.Unique = true;
                this.columnIsCustom.DefaultValue = ((bool)(false));
                this.columnUseViewRightsForUpdate.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AssetTypeRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AssetTypeRow);
            }
        }
        
        public partial class AttributeDefinitionDataTable : global::System.Data.TypedTableBase<AttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnAttributeType;
            private global::System.Data.DataColumn columnIsRequired;
            private global::System.Data.DataColumn columnIsReadOnly;
            private global::System.Data.DataColumn columnIsBasic;
            private global::System.Data.DataColumn columnIsCustom;
            private global::System.Data.DataColumn columnIsMultivalue;
            private global::System.Data.DataColumn columnNativeValue;
            
            public AttributeDefinitionDataTable() {
                this.TableName = "AttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn AttributeTypeColumn {
                get {
                    return this.columnAttributeType;
                }
            }
            
            public global::System.Data.DataColumn IsRequiredColumn {
                get {
                    return this.columnIsRequired;
                }
            }
            
            public global::System.Data.DataColumn IsReadOnlyColumn {
                get {
                    return this.columnIsReadOnly;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            public global::System.Data.DataColumn IsCustomColumn {
                get {
                    return this.columnIsCustom;
                }
            }
            
            public global::System.Data.DataColumn IsMultivalueColumn {
                get {
                    return this.columnIsMultivalue;
                }
            }
            
            public global::System.Data.DataColumn NativeValueColumn {
                get {
                    return this.columnNativeValue;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnAttributeType = base.Columns["AttributeType"];
                this.columnIsRequired = base.Columns["IsRequired"];
                this.columnIsReadOnly = base.Columns["IsReadOnly"];
                this.columnIsBasic = base.Columns["IsBasic"];
                this.columnIsCustom = base.Columns["IsCustom"];
                this.columnIsMultivalue = base.Columns["IsMultivalue"];
                this.columnNativeValue = base.Columns["NativeValue"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAttributeType = new global::System.Data.DataColumn("AttributeType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeType);
                this.columnIsRequired = new global::System.Data.DataColumn("IsRequired", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRequired);
                this.columnIsReadOnly = new global::System.Data.DataColumn("IsReadOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReadOnly);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnIsCustom = new global::System.Data.DataColumn("IsCustom", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsCustom);
                this.columnIsMultivalue = new global::System.Data.DataColumn("IsMultivalue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMultivalue);
                this.columnNativeValue = new global::System.Data.DataColumn("NativeValue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNativeValue);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnAttributeType.AllowDBNull = false;
                this.columnIsRequired.DefaultValue = ((bool)(false));
                this.columnIsReadOnly.DefaultValue = ((bool)(false));
                this.columnIsBasic.DefaultValue = ((bool)(false));
                this.columnIsCustom.DefaultValue = ((bool)(false));
                this.columnIsMultivalue.DefaultValue = ((bool)(false));
                this.columnNativeValue.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AttributeDefinitionRow);
            }
        }
        
        public partial class CredentialsAttributeDefinitionDataTable : global::System.Data.TypedTableBase<CredentialsAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnAttributeType;
            private global::System.Data.DataColumn columnIsReadOnly;
            private global::System.Data.DataColumn columnIsBasic;
            
            public CredentialsAttributeDefinitionDataTable() {
                this.TableName = "CredentialsAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal CredentialsAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn AttributeTypeColumn {
                get {
                    return this.columnAttributeType;
                }
            }
            
            public global::System.Data.DataColumn IsReadOnlyColumn {
                get {
                    return this.columnIsReadOnly;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnAttributeType = base.Columns["AttributeType"];
                this.columnIsReadOnly = base.Columns["IsReadOnly"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAttributeType = new global::System.Data.DataColumn("AttributeType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeType);
                this.columnIsReadOnly = new global::System.Data.DataColumn("IsReadOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReadOnly);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnAttributeType.AllowDBNull = false;
                this.columnIsReadOnly.DefaultValue = ((bool)(false));
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CredentialsAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(CredentialsAttributeDefinitionRow);
            }
        }
        
        public partial class PrincipalAttributeDefinitionDataTable : global::System.Data.TypedTableBase<PrincipalAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnIsBasic;
            
            public PrincipalAttributeDefinitionDataTable() {
                this.TableName = "PrincipalAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal PrincipalAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PrincipalAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PrincipalAttributeDefinitionRow);
            }
        }
        
        public partial class PasswordAttributeDefinitionDataTable : global::System.Data.TypedTableBase<PasswordAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnIsBasic;
            
            public PasswordAttributeDefinitionDataTable() {
                this.TableName = "PasswordAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal PasswordAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PasswordAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PasswordAttributeDefinitionRow);
            }
        }
        
        public partial class OneToManyDataTable : global::System.Data.TypedTableBase<OneToManyRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnParentAsset;
            private global::System.Data.DataColumn columnReverseRelation;
            private global::System.Data.DataColumn columnIsRequired;
            private global::System.Data.DataColumn columnIsReadOnly;
            private global::System.Data.DataColumn columnIsCustom;
            private global::System.Data.DataColumn columnIsBasic;
            private global::System.Data.DataColumn columnReverseIsBasic;
            private global::System.Data.DataColumn columnValidValuesFilter;
            private global::System.Data.DataColumn columnReverseValidValuesFilter;
            private global::System.Data.DataColumn columnNewValidValuesFilter;
            private global::System.Data.DataColumn columnNewReverseValidValuesFilter;
            private global::System.Data.DataColumn columnQuickValuesFilter;
            private global::System.Data.DataColumn columnReverseQuickValuesFilter;
            private global::System.Data.DataColumn columnNewQuickValuesFilter;
            private global::System.Data.DataColumn columnReverseNewQuickValuesFilter;
            
            public OneToManyDataTable() {
                this.TableName = "OneToMany";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal OneToManyDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn ParentAssetColumn {
                get {
                    return this.columnParentAsset;
                }
            }
            
            public global::System.Data.DataColumn ReverseRelationColumn {
                get {
                    return this.columnReverseRelation;
                }
            }
            
            public global::System.Data.DataColumn IsRequiredColumn {
                get {
                    return this.columnIsRequired;
                }
            }
            
            public global::System.Data.DataColumn IsReadOnlyColumn {
                get {
                    return this.columnIsReadOnly;
                }
            }
            
            public global::System.Data.DataColumn IsCustomColumn {
                get {
                    return this.columnIsCustom;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            public global::System.Data.DataColumn ReverseIsBasicColumn {
                get {
                    return this.columnReverseIsBasic;
                }
            }
            
            public global::System.Data.DataColumn ValidValuesFilterColumn {
                get {
                    return this.columnValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ReverseValidValuesFilterColumn {
                get {
                    return this.columnReverseValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewValidValuesFilterColumn {
                get {
                    return this.columnNewValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewReverseValidValuesFilterColumn {
                get {
                    return this.columnNewReverseValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn QuickValuesFilterColumn {
                get {
                    return this.columnQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ReverseQuickValuesFilterColumn {
                get {
                    return this.columnReverseQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewQuickValuesFilterColumn {
                get {
                    return this.columnNewQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ReverseNewQuickValuesFilterColumn {
                get {
                    return this.columnReverseNewQuickValuesFilter;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnParentAsset = base.Columns["ParentAsset"];
                this.columnReverseRelation = base.Columns["ReverseRelation"];
                this.columnIsRequired = base.Columns["IsRequired"];
                this.columnIsReadOnly = base.Columns["IsReadOnly"];
                this.columnIsCustom = base.Columns["IsCustom"];
                this.columnIsBasic = base.Columns["IsBasic"];
                this.columnReverseIsBasic = base.Columns["ReverseIsBasic"];
                this.columnValidValuesFilter = base.Columns["ValidValuesFilter"];
                this.columnReverseValidValuesFilter = base.Columns["ReverseValidValuesFilter"];
                this.columnNewValidValuesFilter = base.Columns["NewValidValuesFilter"];
                this.columnNewReverseValidValuesFilter = base.Columns["NewReverseValidValuesFilter"];
                this.columnQuickValuesFilter = base.Columns["QuickValuesFilter"];
                this.columnReverseQuickValuesFilter = base.Columns["ReverseQuickValuesFilter"];
                this.columnNewQuickValuesFilter = base.Columns["NewQuickValuesFilter"];
                this.columnReverseNewQuickValuesFilter = base.Columns["ReverseNewQuickValuesFilter"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnParentAsset = new global::System.Data.DataColumn("ParentAsset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentAsset);
                this.columnReverseRelation = new global::System.Data.DataColumn("ReverseRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseRelation);
                this.columnIsRequired = new global::System.Data.DataColumn("IsRequired", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRequired);
                this.columnIsReadOnly = new global::System.Data.DataColumn("IsReadOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReadOnly);
                this.columnIsCustom = new global::System.Data.DataColumn("IsCustom", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsCustom);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnReverseIsBasic = new global::System.Data.DataColumn("ReverseIsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseIsBasic);
                this.columnValidValuesFilter = new global::System.Data.DataColumn("ValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValidValuesFilter);
                this.columnReverseValidValuesFilter = new global::System.Data.DataColumn("ReverseValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseValidValuesFilter);
                this.columnNewValidValuesFilter = new global::System.Data.DataColumn("NewValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewValidValuesFilter);
                this.columnNewReverseValidValuesFilter = new global::System.Data.DataColumn("NewReverseValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewReverseValidValuesFilter);
                this.columnQuickValuesFilter = new global::System.Data.DataColumn("QuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuickValuesFilter);
                this.columnReverseQuickValuesFilter = new global::System.Data.DataColumn("ReverseQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseQuickValuesFilter);
                this.columnNewQuickValuesFilter = new global::System.Data.DataColumn("NewQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewQuickValuesFilter);
                this.columnReverseNewQuickValuesFilter = new global::System.Data.DataColumn("ReverseNewQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseNewQuickValuesFilter);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnParentAsset.AllowDBNull = false;
                this.columnIsRequired.DefaultValue = ((bool)(false));
                this.columnIsReadOnly.DefaultValue = ((bool)(false));
                this.columnIsCustom.DefaultValue = ((bool)(false));
                this.columnIsBasic.DefaultValue = ((bool)(false));
                this.columnReverseIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OneToManyRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OneToManyRow);
            }
        }
        
        public partial class ManyToManyDataTable : global::System.Data.TypedTableBase<ManyToManyRow> {
            
            private global::System.Data.DataColumn columnAsset1;
            private global::System.Data.DataColumn columnRelation1;
            private global::System.Data.DataColumn columnAsset2;
            private global::System.Data.DataColumn columnRelation2;
            private global::System.Data.DataColumn columnIsCustom;
            private global::System.Data.DataColumn columnACLMask;
            private global::System.Data.DataColumn columnIsBasic;
            private global::System.Data.DataColumn columnIsBasic2;
            private global::System.Data.DataColumn columnIsAssetHistory;
            private global::System.Data.DataColumn columnIsAssetHistory2;
            private global::System.Data.DataColumn columnIsActivityStream;
            private global::System.Data.DataColumn columnIsActivityStream2;
            private global::System.Data.DataColumn columnValidValuesFilter;
            private global::System.Data.DataColumn columnReverseValidValuesFilter;
            private global::System.Data.DataColumn columnNewValidValuesFilter;
            private global::System.Data.DataColumn columnNewReverseValidValuesFilter;
            private global::System.Data.DataColumn columnQuickValuesFilter;
            private global::System.Data.DataColumn columnReverseQuickValuesFilter;
            private global::System.Data.DataColumn columnNewQuickValuesFilter;
            private global::System.Data.DataColumn columnReverseNewQuickValuesFilter;
            
            public ManyToManyDataTable() {
                this.TableName = "ManyToMany";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal ManyToManyDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn Asset1Column {
                get {
                    return this.columnAsset1;
                }
            }
            
            public global::System.Data.DataColumn Relation1Column {
                get {
                    return this.columnRelation1;
                }
            }
            
            public global::System.Data.DataColumn Asset2Column {
                get {
                    return this.columnAsset2;
                }
            }
            
            public global::System.Data.DataColumn Relation2Column {
                get {
                    return this.columnRelation2;
                }
            }
            
            public global::System.Data.DataColumn IsCustomColumn {
                get {
                    return this.columnIsCustom;
                }
            }
            
            public global::System.Data.DataColumn ACLMaskColumn {
                get {
                    return this.columnACLMask;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            public global::System.Data.DataColumn IsBasic2Column {
                get {
                    return this.columnIsBasic2;
                }
            }
            
            public global::System.Data.DataColumn IsAssetHistoryColumn {
                get {
                    return this.columnIsAssetHistory;
                }
            }
            
            public global::System.Data.DataColumn IsAssetHistory2Column {
                get {
                    return this.columnIsAssetHistory2;
                }
            }
            
            public global::System.Data.DataColumn IsActivityStreamColumn {
                get {
                    return this.columnIsActivityStream;
                }
            }
            
            public global::System.Data.DataColumn IsActivityStream2Column {
                get {
                    return this.columnIsActivityStream2;
                }
            }
            
            public global::System.Data.DataColumn ValidValuesFilterColumn {
                get {
                    return this.columnValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ReverseValidValuesFilterColumn {
                get {
                    return this.columnReverseValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewValidValuesFilterColumn {
                get {
                    return this.columnNewValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewReverseValidValuesFilterColumn {
                get {
                    return this.columnNewReverseValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn QuickValuesFilterColumn {
                get {
                    return this.columnQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ReverseQuickValuesFilterColumn {
                get {
                    return this.columnReverseQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewQuickValuesFilterColumn {
                get {
                    return this.columnNewQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ReverseNewQuickValuesFilterColumn {
                get {
                    return this.columnReverseNewQuickValuesFilter;
                }
            }
            
            internal void InitVars() {
                this.columnAsset1 = base.Columns["Asset1"];
                this.columnRelation1 = base.Columns["Relation1"];
                this.columnAsset2 = base.Columns["Asset2"];
                this.columnRelation2 = base.Columns["Relation2"];
                this.columnIsCustom = base.Columns["IsCustom"];
                this.columnACLMask = base.Columns["ACLMask"];
                this.columnIsBasic = base.Columns["IsBasic"];
                this.columnIsBasic2 = base.Columns["IsBasic2"];
                this.columnIsAssetHistory = base.Columns["IsAssetHistory"];
                this.columnIsAssetHistory2 = base.Columns["IsAssetHistory2"];
                this.columnIsActivityStream = base.Columns["IsActivityStream"];
                this.columnIsActivityStream2 = base.Columns["IsActivityStream2"];
                this.columnValidValuesFilter = base.Columns["ValidValuesFilter"];
                this.columnReverseValidValuesFilter = base.Columns["ReverseValidValuesFilter"];
                this.columnNewValidValuesFilter = base.Columns["NewValidValuesFilter"];
                this.columnNewReverseValidValuesFilter = base.Columns["NewReverseValidValuesFilter"];
                this.columnQuickValuesFilter = base.Columns["QuickValuesFilter"];
                this.columnReverseQuickValuesFilter = base.Columns["ReverseQuickValuesFilter"];
                this.columnNewQuickValuesFilter = base.Columns["NewQuickValuesFilter"];
                this.columnReverseNewQuickValuesFilter = base.Columns["ReverseNewQuickValuesFilter"];
            }
            
            private void InitClass() {
                this.columnAsset1 = new global::System.Data.DataColumn("Asset1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset1);
                this.columnRelation1 = new global::System.Data.DataColumn("Relation1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelation1);
                this.columnAsset2 = new global::System.Data.DataColumn("Asset2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset2);
                this.columnRelation2 = new global::System.Data.DataColumn("Relation2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelation2);
                this.columnIsCustom = new global::System.Data.DataColumn("IsCustom", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsCustom);
                this.columnACLMask = new global::System.Data.DataColumn("ACLMask", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnACLMask);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnIsBasic2 = new global::System.Data.DataColumn("IsBasic2", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic2);
                this.columnIsAssetHistory = new global::System.Data.DataColumn("IsAssetHistory", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAssetHistory);
                this.columnIsAssetHistory2 = new global::System.Data.DataColumn("IsAssetHistory2", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAssetHistory2);
                this.columnIsActivityStream = new global::System.Data.DataColumn("IsActivityStream", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsActivityStream);
                this.columnIsActivityStream2 = new global::System.Data.DataColumn("IsActivityStream2", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsActivityStream2);
                this.columnValidValuesFilter = new global::System.Data.DataColumn("ValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValidValuesFilter);
                this.columnReverseValidValuesFilter = new global::System.Data.DataColumn("ReverseValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseValidValuesFilter);
                this.columnNewValidValuesFilter = new global::System.Data.DataColumn("NewValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewValidValuesFilter);
                this.columnNewReverseValidValuesFilter = new global::System.Data.DataColumn("NewReverseValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewReverseValidValuesFilter);
                this.columnQuickValuesFilter = new global::System.Data.DataColumn("QuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuickValuesFilter);
                this.columnReverseQuickValuesFilter = new global::System.Data.DataColumn("ReverseQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseQuickValuesFilter);
                this.columnNewQuickValuesFilter = new global::System.Data.DataColumn("NewQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewQuickValuesFilter);
                this.columnReverseNewQuickValuesFilter = new global::System.Data.DataColumn("ReverseNewQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReverseNewQuickValuesFilter);
                this.columnAsset1.AllowDBNull = false;
                this.columnRelation1.AllowDBNull = false;
                this.columnAsset2.AllowDBNull = false;
                this.columnIsCustom.DefaultValue = ((bool)(false));
                this.columnIsBasic.DefaultValue = ((bool)(false));
                this.columnIsBasic2.DefaultValue = ((bool)(false));
                this.columnIsAssetHistory.DefaultValue = ((bool)(false));
                this.columnIsAssetHistory2.DefaultValue = ((bool)(false));
                this.columnIsActivityStream.DefaultValue = ((bool)(false));
                this.columnIsActivityStream2.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ManyToManyRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ManyToManyRow);
            }
        }
        
        public partial class HierarchyDataTable : global::System.Data.TypedTableBase<HierarchyRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnParentRelation;
            private global::System.Data.DataColumn columnChildRelation;
            private global::System.Data.DataColumn columnIsRequired;
            private global::System.Data.DataColumn columnIsReadOnly;
            private global::System.Data.DataColumn columnParentIsBasic;
            private global::System.Data.DataColumn columnChildIsBasic;
            private global::System.Data.DataColumn columnParentValidValuesFilter;
            private global::System.Data.DataColumn columnChildValidValuesFilter;
            private global::System.Data.DataColumn columnNewParentValidValuesFilter;
            private global::System.Data.DataColumn columnNewChildValidValuesFilter;
            private global::System.Data.DataColumn columnParentQuickValuesFilter;
            private global::System.Data.DataColumn columnChildQuickValuesFilter;
            private global::System.Data.DataColumn columnNewParentQuickValuesFilter;
            private global::System.Data.DataColumn columnNewChildQuickValuesFilter;
            
            public HierarchyDataTable() {
                this.TableName = "Hierarchy";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal HierarchyDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn ParentRelationColumn {
                get {
                    return this.columnParentRelation;
                }
            }
            
            public global::System.Data.DataColumn ChildRelationColumn {
                get {
                    return this.columnChildRelation;
                }
            }
            
            public global::System.Data.DataColumn IsRequiredColumn {
                get {
                    return this.columnIsRequired;
                }
            }
            
            public global::System.Data.DataColumn IsReadOnlyColumn {
                get {
                    return this.columnIsReadOnly;
                }
            }
            
            public global::System.Data.DataColumn ParentIsBasicColumn {
                get {
                    return this.columnParentIsBasic;
                }
            }
            
            public global::System.Data.DataColumn ChildIsBasicColumn {
                get {
                    return this.columnChildIsBasic;
                }
            }
            
            public global::System.Data.DataColumn ParentValidValuesFilterColumn {
                get {
                    return this.columnParentValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ChildValidValuesFilterColumn {
                get {
                    return this.columnChildValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewParentValidValuesFilterColumn {
                get {
                    return this.columnNewParentValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewChildValidValuesFilterColumn {
                get {
                    return this.columnNewChildValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ParentQuickValuesFilterColumn {
                get {
                    return this.columnParentQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn ChildQuickValuesFilterColumn {
                get {
                    return this.columnChildQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewParentQuickValuesFilterColumn {
                get {
                    return this.columnNewParentQuickValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn NewChildQuickValuesFilterColumn {
                get {
                    return this.columnNewChildQuickValuesFilter;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnParentRelation = base.Columns["ParentRelation"];
                this.columnChildRelation = base.Columns["ChildRelation"];
                this.columnIsRequired = base.Columns["IsRequired"];
                this.columnIsReadOnly = base.Columns["IsReadOnly"];
                this.columnParentIsBasic = base.Columns["ParentIsBasic"];
                this.columnChildIsBasic = base.Columns["ChildIsBasic"];
                this.columnParentValidValuesFilter = base.Columns["ParentValidValuesFilter"];
                this.columnChildValidValuesFilter = base.Columns["ChildValidValuesFilter"];
                this.columnNewParentValidValuesFilter = base.Columns["NewParentValidValuesFilter"];
                this.columnNewChildValidValuesFilter = base.Columns["NewChildValidValuesFilter"];
                this.columnParentQuickValuesFilter = base.Columns["ParentQuickValuesFilter"];
                this.columnChildQuickValuesFilter = base.Columns["ChildQuickValuesFilter"];
                this.columnNewParentQuickValuesFilter = base.Columns["NewParentQuickValuesFilter"];
                this.columnNewChildQuickValuesFilter = base.Columns["NewChildQuickValuesFilter"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnParentRelation = new global::System.Data.DataColumn("ParentRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentRelation);
                this.columnChildRelation = new global::System.Data.DataColumn("ChildRelation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChildRelation);
                this.columnIsRequired = new global::System.Data.DataColumn("IsRequired", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRequired);
                this.columnIsReadOnly = new global::System.Data.DataColumn("IsReadOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReadOnly);
                this.columnParentIsBasic = new global::System.Data.DataColumn("ParentIsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentIsBasic);
                this.columnChildIsBasic = new global::System.Data.DataColumn("ChildIsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChildIsBasic);
                this.columnParentValidValuesFilter = new global::System.Data.DataColumn("ParentValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentValidValuesFilter);
                this.columnChildValidValuesFilter = new global::System.Data.DataColumn("ChildValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChildValidValuesFilter);
                this.columnNewParentValidValuesFilter = new global::System.Data.DataColumn("NewParentValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewParentValidValuesFilter);
                this.columnNewChildValidValuesFilter = new global::System.Data.DataColumn("NewChildValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewChildValidValuesFilter);
                this.columnParentQuickValuesFilter = new global::System.Data.DataColumn("ParentQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentQuickValuesFilter);
                this.columnChildQuickValuesFilter = new global::System.Data.DataColumn("ChildQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChildQuickValuesFilter);
                this.columnNewParentQuickValuesFilter = new global::System.Data.DataColumn("NewParentQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewParentQuickValuesFilter);
                this.columnNewChildQuickValuesFilter = new global::System.Data.DataColumn("NewChildQuickValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewChildQuickValuesFilter);
                this.columnAsset.AllowDBNull = false;
                this.columnParentRelation.AllowDBNull = false;
                this.columnChildRelation.AllowDBNull = false;
                this.columnIsRequired.DefaultValue = ((bool)(false));
                this.columnIsReadOnly.DefaultValue = ((bool)(false));
                this.columnParentIsBasic.DefaultValue = ((bool)(false));
                this.columnChildIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HierarchyRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(HierarchyRow);
            }
        }
        
        public partial class OverrideDataTable : global::System.Data.TypedTableBase<OverrideRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnAttributeDefinition;
            private global::System.Data.DataColumn columnIsRequired;
            private global::System.Data.DataColumn columnIsReadOnly;
            private global::System.Data.DataColumn columnValidValuesFilter;
            private global::System.Data.DataColumn columnCalculation;
            private global::System.Data.DataColumn columnParameter;
            private global::System.Data.DataColumn columnRelatedAsset;
            private global::System.Data.DataColumn columnOrderByAttribute;
            private global::System.Data.DataColumn columnIsBasic;
            
            public OverrideDataTable() {
                this.TableName = "Override";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal OverrideDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn AttributeDefinitionColumn {
                get {
                    return this.columnAttributeDefinition;
                }
            }
            
            public global::System.Data.DataColumn IsRequiredColumn {
                get {
                    return this.columnIsRequired;
                }
            }
            
            public global::System.Data.DataColumn IsReadOnlyColumn {
                get {
                    return this.columnIsReadOnly;
                }
            }
            
            public global::System.Data.DataColumn ValidValuesFilterColumn {
                get {
                    return this.columnValidValuesFilter;
                }
            }
            
            public global::System.Data.DataColumn CalculationColumn {
                get {
                    return this.columnCalculation;
                }
            }
            
            public global::System.Data.DataColumn ParameterColumn {
                get {
                    return this.columnParameter;
                }
            }
            
            public global::System.Data.DataColumn RelatedAssetColumn {
                get {
                    return this.columnRelatedAsset;
                }
            }
            
            public global::System.Data.DataColumn OrderByAttributeColumn {
                get {
                    return this.columnOrderByAttribute;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnAttributeDefinition = base.Columns["AttributeDefinition"];
                this.columnIsRequired = base.Columns["IsRequired"];
                this.columnIsReadOnly = base.Columns["IsReadOnly"];
                this.columnValidValuesFilter = base.Columns["ValidValuesFilter"];
                this.columnCalculation = base.Columns["Calculation"];
                this.columnParameter = base.Columns["Parameter"];
                this.columnRelatedAsset = base.Columns["RelatedAsset"];
                this.columnOrderByAttribute = base.Columns["OrderByAttribute"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnAttributeDefinition = new global::System.Data.DataColumn("AttributeDefinition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeDefinition);
                this.columnIsRequired = new global::System.Data.DataColumn("IsRequired", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsRequired);
                this.columnIsReadOnly = new global::System.Data.DataColumn("IsReadOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsReadOnly);
                this.columnValidValuesFilter = new global::System.Data.DataColumn("ValidValuesFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValidValuesFilter);
                this.columnCalculation = new global::System.Data.DataColumn("Calculation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCalculation);
                this.columnParameter = new global::System.Data.DataColumn("Parameter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParameter);
                this.columnRelatedAsset = new global::System.Data.DataColumn("RelatedAsset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelatedAsset);
                this.columnOrderByAttribute = new global::System.Data.DataColumn("OrderByAttribute", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOrderByAttribute);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnAttributeDefinition.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OverrideRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OverrideRow);
            }
        }
        
        public partial class SyntheticAttributeDefinitionDataTable : global::System.Data.TypedTableBase<SyntheticAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnCalculation;
            private global::System.Data.DataColumn columnParameter;
            private global::System.Data.DataColumn columnIsBasic;
            
            public SyntheticAttributeDefinitionDataTable() {
                this.TableName = "SyntheticAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal SyntheticAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn CalculationColumn {
                get {
                    return this.columnCalculation;
                }
            }
            
            public global::System.Data.DataColumn ParameterColumn {
                get {
                    return this.columnParameter;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnCalculation = base.Columns["Calculation"];
                this.columnParameter = base.Columns["Parameter"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnCalculation = new global::System.Data.DataColumn("Calculation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCalculation);
                this.columnParameter = new global::System.Data.DataColumn("Parameter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParameter);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnCalculation.AllowDBNull = false;
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SyntheticAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SyntheticAttributeDefinitionRow);
            }
        }
        
        public partial class AssetNumberAttributeDefinitionDataTable : global::System.Data.TypedTableBase<AssetNumberAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnIsBasic;
            
            public AssetNumberAttributeDefinitionDataTable() {
                this.TableName = "AssetNumberAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AssetNumberAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AssetNumberAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AssetNumberAttributeDefinitionRow);
            }
        }
        
        public partial class UpdateSecurityCheckAttributeDefinitionDataTable : global::System.Data.TypedTableBase<UpdateSecurityCheckAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnIsBasic;
            
            public UpdateSecurityCheckAttributeDefinitionDataTable() {
                this.TableName = "UpdateSecurityCheckAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal UpdateSecurityCheckAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UpdateSecurityCheckAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UpdateSecurityCheckAttributeDefinitionRow);
            }
        }
        
        public partial class ExecuteSecurityCheckAttributeDefinitionDataTable : global::System.Data.TypedTableBase<ExecuteSecurityCheckAttributeDefinitionRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnOperationName;
            private global::System.Data.DataColumn columnCalculation;
            private global::System.Data.DataColumn columnParameter;
            private global::System.Data.DataColumn columnIsBasic;
            
            public ExecuteSecurityCheckAttributeDefinitionDataTable() {
                this.TableName = "ExecuteSecurityCheckAttributeDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal ExecuteSecurityCheckAttributeDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn OperationNameColumn {
                get {
                    return this.columnOperationName;
                }
            }
            
            public global::System.Data.DataColumn CalculationColumn {
                get {
                    return this.columnCalculation;
                }
            }
            
            public global::System.Data.DataColumn ParameterColumn {
                get {
                    return this.columnParameter;
                }
            }
            
            public global::System.Data.DataColumn IsBasicColumn {
                get {
                    return this.columnIsBasic;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnOperationName = base.Columns["OperationName"];
                this.columnCalculation = base.Columns["Calculation"];
                this.columnParameter = base.Columns["Parameter"];
                this.columnIsBasic = base.Columns["IsBasic"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnOperationName = new global::System.Data.DataColumn("OperationName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOperationName);
                this.columnCalculation = new global::System.Data.DataColumn("Calculation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCalculation);
                this.columnParameter = new global::System.Data.DataColumn("Parameter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParameter);
                this.columnIsBasic = new global::System.Data.DataColumn("IsBasic", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBasic);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnOperationName.AllowDBNull = false;
                this.columnCalculation.AllowDBNull = false;
                this.columnIsBasic.DefaultValue = ((bool)(false));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ExecuteSecurityCheckAttributeDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ExecuteSecurityCheckAttributeDefinitionRow);
            }
        }
        
        public partial class DefaultRuleDataTable : global::System.Data.TypedTableBase<DefaultRuleRow> {
            
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnClass;
            private global::System.Data.DataColumn columnInitializer;
            private global::System.Data.DataColumn columnAttributeDefinition;
            
            public DefaultRuleDataTable() {
                this.TableName = "DefaultRule";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal DefaultRuleDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn ClassColumn {
                get {
                    return this.columnClass;
                }
            }
            
            public global::System.Data.DataColumn InitializerColumn {
                get {
                    return this.columnInitializer;
                }
            }
            
            public global::System.Data.DataColumn AttributeDefinitionColumn {
                get {
                    return this.columnAttributeDefinition;
                }
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnClass = base.Columns["Class"];
                this.columnInitializer = base.Columns["Initializer"];
                this.columnAttributeDefinition = base.Columns["AttributeDefinition"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnClass = new global::System.Data.DataColumn("Class", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClass);
                this.columnInitializer = new global::System.Data.DataColumn("Initializer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInitializer);
                this.columnAttributeDefinition = new global::System.Data.DataColumn("AttributeDefinition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAttributeDefinition);
                this.columnClass.AllowDBNull = false;
                this.columnAttributeDefinition.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DefaultRuleRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DefaultRuleRow);
            }
        }
        
        public partial class BusinessRuleDataTable : global::System.Data.TypedTableBase<BusinessRuleRow> {
            
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnClass;
            private global::System.Data.DataColumn columnInitializer;
            private global::System.Data.DataColumn columnOnInsert;
            private global::System.Data.DataColumn columnOnUpdate;
            
            public BusinessRuleDataTable() {
                this.TableName = "BusinessRule";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal BusinessRuleDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn ClassColumn {
                get {
                    return this.columnClass;
                }
            }
            
            public global::System.Data.DataColumn InitializerColumn {
                get {
                    return this.columnInitializer;
                }
            }
            
            public global::System.Data.DataColumn OnInsertColumn {
                get {
                    return this.columnOnInsert;
                }
            }
            
            public global::System.Data.DataColumn OnUpdateColumn {
                get {
                    return this.columnOnUpdate;
                }
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnClass = base.Columns["Class"];
                this.columnInitializer = base.Columns["Initializer"];
                this.columnOnInsert = base.Columns["OnInsert"];
                this.columnOnUpdate = base.Columns["OnUpdate"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnClass = new global::System.Data.DataColumn("Class", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClass);
                this.columnInitializer = new global::System.Data.DataColumn("Initializer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInitializer);
                this.columnOnInsert = new global::System.Data.DataColumn("OnInsert", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOnInsert);
                this.columnOnUpdate = new global::System.Data.DataColumn("OnUpdate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOnUpdate);
                this.columnClass.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BusinessRuleRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(BusinessRuleRow);
            }
        }
        
        public partial class EventTriggerDataTable : global::System.Data.TypedTableBase<EventTriggerRow> {
            
            
            public EventTriggerDataTable() {
                this.TableName = "EventTrigger";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal EventTriggerDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            internal void InitVars() {
            }
            
            private void InitClass() {
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EventTriggerRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(EventTriggerRow);
            }
        }
        
        public partial class OperationDataTable : global::System.Data.TypedTableBase<OperationRow> {
            
            private global::System.Data.DataColumn columnAsset;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnImplementation;
            private global::System.Data.DataColumn columnValidator;
            private global::System.Data.DataColumn columnExecuteRights;
            private global::System.Data.DataColumn columnExecutePrivileges;
            
            public OperationDataTable() {
                this.TableName = "Operation";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal OperationDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetColumn {
                get {
                    return this.columnAsset;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn ImplementationColumn {
                get {
                    return this.columnImplementation;
                }
            }
            
            public global::System.Data.DataColumn ValidatorColumn {
                get {
                    return this.columnValidator;
                }
            }
            
            public global::System.Data.DataColumn ExecuteRightsColumn {
                get {
                    return this.columnExecuteRights;
                }
            }
            
            public global::System.Data.DataColumn ExecutePrivilegesColumn {
                get {
                    return this.columnExecutePrivileges;
                }
            }
            
            internal void InitVars() {
                this.columnAsset = base.Columns["Asset"];
                this.columnName = base.Columns["Name"];
                this.columnImplementation = base.Columns["Implementation"];
                this.columnValidator = base.Columns["Validator"];
                this.columnExecuteRights = base.Columns["ExecuteRights"];
                this.columnExecutePrivileges = base.Columns["ExecutePrivileges"];
            }
            
            private void InitClass() {
                this.columnAsset = new global::System.Data.DataColumn("Asset", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAsset);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnImplementation = new global::System.Data.DataColumn("Implementation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImplementation);
                this.columnValidator = new global::System.Data.DataColumn("Validator", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValidator);
                this.columnExecuteRights = new global::System.Data.DataColumn("ExecuteRights", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecuteRights);
                this.columnExecutePrivileges = new global::System.Data.DataColumn("ExecutePrivileges", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutePrivileges);
                this.columnAsset.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnImplementation.AllowDBNull = false;
                this.columnValidator.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OperationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OperationRow);
            }
        }
        
        public partial class PrimaryRelationDataTable : global::System.Data.TypedTableBase<PrimaryRelationRow> {
            
            private global::System.Data.DataColumn columnFrom;
            private global::System.Data.DataColumn columnTo;
            private global::System.Data.DataColumn columnRelation;
            
            public PrimaryRelationDataTable() {
                this.TableName = "PrimaryRelation";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal PrimaryRelationDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn FromColumn {
                get {
                    return this.columnFrom;
                }
            }
            
            public global::System.Data.DataColumn ToColumn {
                get {
                    return this.columnTo;
                }
            }
            
            public global::System.Data.DataColumn RelationColumn {
                get {
                    return this.columnRelation;
                }
            }
            
            internal void InitVars() {
                this.columnFrom = base.Columns["From"];
                this.columnTo = base.Columns["To"];
                this.columnRelation = base.Columns["Relation"];
            }
            
            private void InitClass() {
                this.columnFrom = new global::System.Data.DataColumn("From", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFrom);
                this.columnTo = new global::System.Data.DataColumn("To", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTo);
                this.columnRelation = new global::System.Data.DataColumn("Relation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelation);
                this.columnFrom.AllowDBNull = false;
                this.columnTo.AllowDBNull = false;
                this.columnRelation.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PrimaryRelationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PrimaryRelationRow);
            }
        }
        
        public partial class RightDataTable : global::System.Data.TypedTableBase<RightRow> {
            
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnBit;
            
            public RightDataTable() {
                this.TableName = "Right";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal RightDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn BitColumn {
                get {
                    return this.columnBit;
                }
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnBit = base.Columns["Bit"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnBit = new global::System.Data.DataColumn("Bit", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBit);
                this.columnName.AllowDBNull = false;
                this.columnBit.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RightRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(RightRow);
            }
        }
        
        public partial class PrivilegeDataTable : global::System.Data.TypedTableBase<PrivilegeRow> {
            
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnBit;
            
            public PrivilegeDataTable() {
                this.TableName = "Privilege";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal PrivilegeDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn BitColumn {
                get {
                    return this.columnBit;
                }
            }
            
            internal void InitVars() {
                this.columnName = base.Columns["Name"];
                this.columnBit = base.Columns["Bit"];
            }
            
            private void InitClass() {
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnBit = new global::System.Data.DataColumn("Bit", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBit);
                this.columnName.AllowDBNull = false;
                this.columnBit.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PrivilegeRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PrivilegeRow);
            }
        }
        
        public partial class AssetChangedEventDefinitionDataTable : global::System.Data.TypedTableBase<AssetChangedEventDefinitionRow> {
            
            private global::System.Data.DataColumn columnAssetType;
            private global::System.Data.DataColumn columnName;
            
            public AssetChangedEventDefinitionDataTable() {
                this.TableName = "AssetChangedEventDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AssetChangedEventDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            internal void InitVars() {
                this.columnAssetType = base.Columns["AssetType"];
                this.columnName = base.Columns["Name"];
            }
            
            private void InitClass() {
                this.columnAssetType = new global::System.Data.DataColumn("AssetType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssetType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AssetChangedEventDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AssetChangedEventDefinitionRow);
            }
        }
        
        public partial class AssetCreatedEventDefinitionDataTable : global::System.Data.TypedTableBase<AssetCreatedEventDefinitionRow> {
            
            private global::System.Data.DataColumn columnAssetType;
            private global::System.Data.DataColumn columnName;
            
            public AssetCreatedEventDefinitionDataTable() {
                this.TableName = "AssetCreatedEventDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AssetCreatedEventDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetTypeColumn {
                get {
                    return this.columnAssetType;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            internal void InitVars() {
                this.columnAssetType = base.Columns["AssetType"];
                this.columnName = base.Columns["Name"];
            }
            
            private void InitClass() {
                this.columnAssetType = new global::System.Data.DataColumn("AssetType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssetType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAssetType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AssetCreatedEventDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AssetCreatedEventDefinitionRow);
            }
        }
        
        public partial class AttributeChangedEventDefinitionDataTable : global::System.Data.TypedTableBase<AttributeChangedEventDefinitionRow> {
            
            private global::System.Data.DataColumn columnAssetType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnTrigger;
            
            public AttributeChangedEventDefinitionDataTable() {
                this.TableName = "AttributeChangedEventDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AttributeChangedEventDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetTypeColumn {
                get {
                    return this.columnAssetType;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn TriggerColumn {
                get {
                    return this.columnTrigger;
                }
            }
            
            internal void InitVars() {
                this.columnAssetType = base.Columns["AssetType"];
                this.columnName = base.Columns["Name"];
                this.columnTrigger = base.Columns["Trigger"];
            }
            
            private void InitClass() {
                this.columnAssetType = new global::System.Data.DataColumn("AssetType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssetType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnTrigger = new global::System.Data.DataColumn("Trigger", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrigger);
                this.columnAssetType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnTrigger.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AttributeChangedEventDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AttributeChangedEventDefinitionRow);
            }
        }
        
        public partial class AttributeAddedEventDefinitionDataTable : global::System.Data.TypedTableBase<AttributeAddedEventDefinitionRow> {
            
            private global::System.Data.DataColumn columnAssetType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnTrigger;
            
            public AttributeAddedEventDefinitionDataTable() {
                this.TableName = "AttributeAddedEventDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AttributeAddedEventDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetTypeColumn {
                get {
                    return this.columnAssetType;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn TriggerColumn {
                get {
                    return this.columnTrigger;
                }
            }
            
            internal void InitVars() {
                this.columnAssetType = base.Columns["AssetType"];
                this.columnName = base.Columns["Name"];
                this.columnTrigger = base.Columns["Trigger"];
            }
            
            private void InitClass() {
                this.columnAssetType = new global::System.Data.DataColumn("AssetType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssetType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnTrigger = new global::System.Data.DataColumn("Trigger", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrigger);
                this.columnAssetType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnTrigger.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AttributeAddedEventDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AttributeAddedEventDefinitionRow);
            }
        }
        
        public partial class AttributeRemovedEventDefinitionDataTable : global::System.Data.TypedTableBase<AttributeRemovedEventDefinitionRow> {
            
            private global::System.Data.DataColumn columnAssetType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnTrigger;
            
            public AttributeRemovedEventDefinitionDataTable() {
                this.TableName = "AttributeRemovedEventDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal AttributeRemovedEventDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetTypeColumn {
                get {
                    return this.columnAssetType;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn TriggerColumn {
                get {
                    return this.columnTrigger;
                }
            }
            
            internal void InitVars() {
                this.columnAssetType = base.Columns["AssetType"];
                this.columnName = base.Columns["Name"];
                this.columnTrigger = base.Columns["Trigger"];
            }
            
            private void InitClass() {
                this.columnAssetType = new global::System.Data.DataColumn("AssetType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssetType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnTrigger = new global::System.Data.DataColumn("Trigger", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrigger);
                this.columnAssetType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnTrigger.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AttributeRemovedEventDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AttributeRemovedEventDefinitionRow);
            }
        }
        
        public partial class OperationExecutedEventDefinitionDataTable : global::System.Data.TypedTableBase<OperationExecutedEventDefinitionRow> {
            
            private global::System.Data.DataColumn columnAssetType;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnTrigger;
            
            public OperationExecutedEventDefinitionDataTable() {
                this.TableName = "OperationExecutedEventDefinition";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            internal OperationExecutedEventDefinitionDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            public global::System.Data.DataColumn AssetTypeColumn {
                get {
                    return this.columnAssetType;
                }
            }
            
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            public global::System.Data.DataColumn TriggerColumn {
                get {
                    return this.columnTrigger;
                }
            }
            
            internal void InitVars() {
                this.columnAssetType = base.Columns["AssetType"];
                this.columnName = base.Columns["Name"];
                this.columnTrigger = base.Columns["Trigger"];
            }
            
            private void InitClass() {
                this.columnAssetType = new global::System.Data.DataColumn("AssetType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssetType);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnTrigger = new global::System.Data.DataColumn("Trigger", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrigger);
                this.columnAssetType.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnTrigger.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OperationExecutedEventDefinitionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OperationExecutedEventDefinitionRow);
            }
        }
        
        public partial class AssetTypeRow : global::System.Data.DataRow {
            
            private AssetTypeDataTable tableAssetType;
            
            internal AssetTypeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAssetType = ((AssetTypeDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableAssetType.NameColumn]));
                }
            }
            
            public string Base {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.BaseColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Base\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string ShortNameAttribute {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.ShortNameAttributeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ShortNameAttribute\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string Initializer {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.InitializerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Initializer\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string ViewRights {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.ViewRightsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ViewRights\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string UpdateRights {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.UpdateRightsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UpdateRights\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string SecurityScopeRelation {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.SecurityScopeRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SecurityScopeRelation\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string NewSecurityScopeRelation {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.NewSecurityScopeRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewSecurityScopeRelation\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string UpdatePrivileges {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.UpdatePrivilegesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UpdatePrivileges\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string DefaultOrderByAttribute {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.DefaultOrderByAttributeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultOrderByAttribute\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string DefaultHierarchyAttribute {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.DefaultHierarchyAttributeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DefaultHierarchyAttribute\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string NameResolutionAttributes {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.NameResolutionAttributesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NameResolutionAttributes\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string Resolver {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.ResolverColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Resolver\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsCustom {
                get {
                    if (this.IsNull(this.tableAssetType.IsCustomColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAssetType.IsCustomColumn]));
                    }
                }
            }
            
            public string VisibleToInstigator {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.VisibleToInstigatorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VisibleToInstigator\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string VisibleToCollaborator {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.VisibleToCollaboratorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VisibleToCollaborator\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public string SecureViaRelation {
                get {
                    try {
                        return ((string)(this[this.tableAssetType.SecureViaRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SecureViaRelation\' in table \'AssetType\' is DBNull.", e);
                    }
                }
            }
            
            public bool UseViewRightsForUpdate {
                get {
                    if (this.IsNull(this.tableAssetType.UseViewRightsForUpdateColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAssetType.UseViewRightsForUpdateColumn]));
                    }
                }
            }
            
            public bool IsBaseNull() {
                return this.IsNull(this.tableAssetType.BaseColumn);
            }
            
            public bool IsShortNameAttributeNull() {
                return this.IsNull(this.tableAssetType.ShortNameAttributeColumn);
            }
            
            public bool IsInitializerNull() {
                return this.IsNull(this.tableAssetType.InitializerColumn);
            }
            
            public bool IsViewRightsNull() {
                return this.IsNull(this.tableAssetType.ViewRightsColumn);
            }
            
            public bool IsUpdateRightsNull() {
                return this.IsNull(this.tableAssetType.UpdateRightsColumn);
            }
            
            public bool IsSecurityScopeRelationNull() {
                return this.IsNull(this.tableAssetType.SecurityScopeRelationColumn);
            }
            
            public bool IsNewSecurityScopeRelationNull() {
                return this.IsNull(this.tableAssetType.NewSecurityScopeRelationColumn);
            }
            
            public bool IsUpdatePrivilegesNull() {
                return this.IsNull(this.tableAssetType.UpdatePrivilegesColumn);
            }
            
            public bool IsDefaultOrderByAttributeNull() {
                return this.IsNull(this.tableAssetType.DefaultOrderByAttributeColumn);
            }
            
            public bool IsDefaultHierarchyAttributeNull() {
                return this.IsNull(this.tableAssetType.DefaultHierarchyAttributeColumn);
            }
            
            public bool IsNameResolutionAttributesNull() {
                return this.IsNull(this.tableAssetType.NameResolutionAttributesColumn);
            }
            
            public bool IsResolverNull() {
                return this.IsNull(this.tableAssetType.ResolverColumn);
            }
            
            public bool IsVisibleToInstigatorNull() {
                return this.IsNull(this.tableAssetType.VisibleToInstigatorColumn);
            }
            
            public bool IsVisibleToCollaboratorNull() {
                return this.IsNull(this.tableAssetType.VisibleToCollaboratorColumn);
            }
            
            public bool IsSecureViaRelationNull() {
                return this.IsNull(this.tableAssetType.SecureViaRelationColumn);
            }
        }
        
        public partial class AttributeDefinitionRow : global::System.Data.DataRow {
            
            private AttributeDefinitionDataTable tableAttributeDefinition;
            
            internal AttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttributeDefinition = ((AttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableAttributeDefinition.NameColumn]));
                }
            }
            
            public string AttributeType {
                get {
                    return ((string)(this[this.tableAttributeDefinition.AttributeTypeColumn]));
                }
            }
            
            public bool IsRequired {
                get {
                    if (this.IsNull(this.tableAttributeDefinition.IsRequiredColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAttributeDefinition.IsRequiredColumn]));
                    }
                }
            }
            
            public bool IsReadOnly {
                get {
                    if (this.IsNull(this.tableAttributeDefinition.IsReadOnlyColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAttributeDefinition.IsReadOnlyColumn]));
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
            
            public bool IsCustom {
                get {
                    if (this.IsNull(this.tableAttributeDefinition.IsCustomColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAttributeDefinition.IsCustomColumn]));
                    }
                }
            }
            
            public bool IsMultivalue {
                get {
                    if (this.IsNull(this.tableAttributeDefinition.IsMultivalueColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAttributeDefinition.IsMultivalueColumn]));
                    }
                }
            }
            
            public bool NativeValue {
                get {
                    if (this.IsNull(this.tableAttributeDefinition.NativeValueColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAttributeDefinition.NativeValueColumn]));
                    }
                }
            }
        }
        
        public partial class CredentialsAttributeDefinitionRow : global::System.Data.DataRow {
            
            private CredentialsAttributeDefinitionDataTable tableCredentialsAttributeDefinition;
            
            internal CredentialsAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCredentialsAttributeDefinition = ((CredentialsAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableCredentialsAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableCredentialsAttributeDefinition.NameColumn]));
                }
            }
            
            public string AttributeType {
                get {
                    return ((string)(this[this.tableCredentialsAttributeDefinition.AttributeTypeColumn]));
                }
            }
            
            public bool IsReadOnly {
                get {
                    if (this.IsNull(this.tableCredentialsAttributeDefinition.IsReadOnlyColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableCredentialsAttributeDefinition.IsReadOnlyColumn]));
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableCredentialsAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableCredentialsAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
        }
        
        public partial class PrincipalAttributeDefinitionRow : global::System.Data.DataRow {
            
            private PrincipalAttributeDefinitionDataTable tablePrincipalAttributeDefinition;
            
            internal PrincipalAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePrincipalAttributeDefinition = ((PrincipalAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tablePrincipalAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tablePrincipalAttributeDefinition.NameColumn]));
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tablePrincipalAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tablePrincipalAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
        }
        
        public partial class PasswordAttributeDefinitionRow : global::System.Data.DataRow {
            
            private PasswordAttributeDefinitionDataTable tablePasswordAttributeDefinition;
            
            internal PasswordAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePasswordAttributeDefinition = ((PasswordAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tablePasswordAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tablePasswordAttributeDefinition.NameColumn]));
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tablePasswordAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tablePasswordAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
        }
        
        public partial class OneToManyRow : global::System.Data.DataRow {
            
            private OneToManyDataTable tableOneToMany;
            
            internal OneToManyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOneToMany = ((OneToManyDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableOneToMany.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableOneToMany.NameColumn]));
                }
            }
            
            public string ParentAsset {
                get {
                    return ((string)(this[this.tableOneToMany.ParentAssetColumn]));
                }
            }
            
            public string ReverseRelation {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.ReverseRelationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseRelation\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsRequired {
                get {
                    if (this.IsNull(this.tableOneToMany.IsRequiredColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableOneToMany.IsRequiredColumn]));
                    }
                }
            }
            
            public bool IsReadOnly {
                get {
                    if (this.IsNull(this.tableOneToMany.IsReadOnlyColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableOneToMany.IsReadOnlyColumn]));
                    }
                }
            }
            
            public bool IsCustom {
                get {
                    if (this.IsNull(this.tableOneToMany.IsCustomColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableOneToMany.IsCustomColumn]));
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableOneToMany.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableOneToMany.IsBasicColumn]));
                    }
                }
            }
            
            public bool ReverseIsBasic {
                get {
                    if (this.IsNull(this.tableOneToMany.ReverseIsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableOneToMany.ReverseIsBasicColumn]));
                    }
                }
            }
            
            public string ValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.ValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValidValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string ReverseValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.ReverseValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseValidValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string NewValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.NewValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewValidValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string NewReverseValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.NewReverseValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewReverseValidValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string QuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.QuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'QuickValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string ReverseQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.ReverseQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseQuickValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string NewQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.NewQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewQuickValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string ReverseNewQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOneToMany.ReverseNewQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseNewQuickValuesFilter\' in table \'OneToMany\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsReverseRelationNull() {
                return this.IsNull(this.tableOneToMany.ReverseRelationColumn);
            }
            
            public bool IsValidValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.ValidValuesFilterColumn);
            }
            
            public bool IsReverseValidValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.ReverseValidValuesFilterColumn);
            }
            
            public bool IsNewValidValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.NewValidValuesFilterColumn);
            }
            
            public bool IsNewReverseValidValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.NewReverseValidValuesFilterColumn);
            }
            
            public bool IsQuickValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.QuickValuesFilterColumn);
            }
            
            public bool IsReverseQuickValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.ReverseQuickValuesFilterColumn);
            }
            
            public bool IsNewQuickValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.NewQuickValuesFilterColumn);
            }
            
            public bool IsReverseNewQuickValuesFilterNull() {
                return this.IsNull(this.tableOneToMany.ReverseNewQuickValuesFilterColumn);
            }
        }
        
        public partial class ManyToManyRow : global::System.Data.DataRow {
            
            private ManyToManyDataTable tableManyToMany;
            
            internal ManyToManyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableManyToMany = ((ManyToManyDataTable)(this.Table));
            }
            
            public string Asset1 {
                get {
                    return ((string)(this[this.tableManyToMany.Asset1Column]));
                }
            }
            
            public string Relation1 {
                get {
                    return ((string)(this[this.tableManyToMany.Relation1Column]));
                }
            }
            
            public string Asset2 {
                get {
                    return ((string)(this[this.tableManyToMany.Asset2Column]));
                }
            }
            
            public string Relation2 {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.Relation2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Relation2\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsCustom {
                get {
                    if (this.IsNull(this.tableManyToMany.IsCustomColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsCustomColumn]));
                    }
                }
            }
            
            public long ACLMask {
                get {
                    try {
                        return ((long)(this[this.tableManyToMany.ACLMaskColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ACLMask\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableManyToMany.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsBasicColumn]));
                    }
                }
            }
            
            public bool IsBasic2 {
                get {
                    if (this.IsNull(this.tableManyToMany.IsBasic2Column)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsBasic2Column]));
                    }
                }
            }
            
            public bool IsAssetHistory {
                get {
                    if (this.IsNull(this.tableManyToMany.IsAssetHistoryColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsAssetHistoryColumn]));
                    }
                }
            }
            
            public bool IsAssetHistory2 {
                get {
                    if (this.IsNull(this.tableManyToMany.IsAssetHistory2Column)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsAssetHistory2Column]));
                    }
                }
            }
            
            public bool IsActivityStream {
                get {
                    if (this.IsNull(this.tableManyToMany.IsActivityStreamColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsActivityStreamColumn]));
                    }
                }
            }
            
            public bool IsActivityStream2 {
                get {
                    if (this.IsNull(this.tableManyToMany.IsActivityStream2Column)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableManyToMany.IsActivityStream2Column]));
                    }
                }
            }
            
            public string ValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.ValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValidValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string ReverseValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.ReverseValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseValidValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string NewValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.NewValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewValidValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string NewReverseValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.NewReverseValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewReverseValidValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string QuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.QuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'QuickValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string ReverseQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.ReverseQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseQuickValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string NewQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.NewQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewQuickValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public string ReverseNewQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableManyToMany.ReverseNewQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ReverseNewQuickValuesFilter\' in table \'ManyToMany\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsRelation2Null() {
                return this.IsNull(this.tableManyToMany.Relation2Column);
            }
            
            public bool IsACLMaskNull() {
                return this.IsNull(this.tableManyToMany.ACLMaskColumn);
            }
            
            public bool IsValidValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.ValidValuesFilterColumn);
            }
            
            public bool IsReverseValidValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.ReverseValidValuesFilterColumn);
            }
            
            public bool IsNewValidValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.NewValidValuesFilterColumn);
            }
            
            public bool IsNewReverseValidValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.NewReverseValidValuesFilterColumn);
            }
            
            public bool IsQuickValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.QuickValuesFilterColumn);
            }
            
            public bool IsReverseQuickValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.ReverseQuickValuesFilterColumn);
            }
            
            public bool IsNewQuickValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.NewQuickValuesFilterColumn);
            }
            
            public bool IsReverseNewQuickValuesFilterNull() {
                return this.IsNull(this.tableManyToMany.ReverseNewQuickValuesFilterColumn);
            }
        }
        
        public partial class HierarchyRow : global::System.Data.DataRow {
            
            private HierarchyDataTable tableHierarchy;
            
            internal HierarchyRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableHierarchy = ((HierarchyDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableHierarchy.AssetColumn]));
                }
            }
            
            public string ParentRelation {
                get {
                    return ((string)(this[this.tableHierarchy.ParentRelationColumn]));
                }
            }
            
            public string ChildRelation {
                get {
                    return ((string)(this[this.tableHierarchy.ChildRelationColumn]));
                }
            }
            
            public bool IsRequired {
                get {
                    if (this.IsNull(this.tableHierarchy.IsRequiredColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableHierarchy.IsRequiredColumn]));
                    }
                }
            }
            
            public bool IsReadOnly {
                get {
                    if (this.IsNull(this.tableHierarchy.IsReadOnlyColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableHierarchy.IsReadOnlyColumn]));
                    }
                }
            }
            
            public bool ParentIsBasic {
                get {
                    if (this.IsNull(this.tableHierarchy.ParentIsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableHierarchy.ParentIsBasicColumn]));
                    }
                }
            }
            
            public bool ChildIsBasic {
                get {
                    if (this.IsNull(this.tableHierarchy.ChildIsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableHierarchy.ChildIsBasicColumn]));
                    }
                }
            }
            
            public string ParentValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.ParentValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentValidValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string ChildValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.ChildValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ChildValidValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string NewParentValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.NewParentValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewParentValidValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string NewChildValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.NewChildValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewChildValidValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string ParentQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.ParentQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentQuickValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string ChildQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.ChildQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ChildQuickValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string NewParentQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.NewParentQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewParentQuickValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public string NewChildQuickValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableHierarchy.NewChildQuickValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewChildQuickValuesFilter\' in table \'Hierarchy\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsParentValidValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.ParentValidValuesFilterColumn);
            }
            
            public bool IsChildValidValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.ChildValidValuesFilterColumn);
            }
            
            public bool IsNewParentValidValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.NewParentValidValuesFilterColumn);
            }
            
            public bool IsNewChildValidValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.NewChildValidValuesFilterColumn);
            }
            
            public bool IsParentQuickValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.ParentQuickValuesFilterColumn);
            }
            
            public bool IsChildQuickValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.ChildQuickValuesFilterColumn);
            }
            
            public bool IsNewParentQuickValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.NewParentQuickValuesFilterColumn);
            }
            
            public bool IsNewChildQuickValuesFilterNull() {
                return this.IsNull(this.tableHierarchy.NewChildQuickValuesFilterColumn);
            }
        }
        
        public partial class OverrideRow : global::System.Data.DataRow {
            
            private OverrideDataTable tableOverride;
            
            internal OverrideRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOverride = ((OverrideDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableOverride.AssetColumn]));
                }
            }
            
            public string AttributeDefinition {
                get {
                    return ((string)(this[this.tableOverride.AttributeDefinitionColumn]));
                }
            }
            
            public bool IsRequired {
                get {
                    try {
                        return ((bool)(this[this.tableOverride.IsRequiredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsRequired\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsReadOnly {
                get {
                    try {
                        return ((bool)(this[this.tableOverride.IsReadOnlyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsReadOnly\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public string ValidValuesFilter {
                get {
                    try {
                        return ((string)(this[this.tableOverride.ValidValuesFilterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValidValuesFilter\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public string Calculation {
                get {
                    try {
                        return ((string)(this[this.tableOverride.CalculationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Calculation\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public string Parameter {
                get {
                    try {
                        return ((string)(this[this.tableOverride.ParameterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Parameter\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public string RelatedAsset {
                get {
                    try {
                        return ((string)(this[this.tableOverride.RelatedAssetColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RelatedAsset\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public string OrderByAttribute {
                get {
                    try {
                        return ((string)(this[this.tableOverride.OrderByAttributeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OrderByAttribute\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    try {
                        return ((bool)(this[this.tableOverride.IsBasicColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsBasic\' in table \'Override\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsIsRequiredNull() {
                return this.IsNull(this.tableOverride.IsRequiredColumn);
            }
            
            public bool IsIsReadOnlyNull() {
                return this.IsNull(this.tableOverride.IsReadOnlyColumn);
            }
            
            public bool IsValidValuesFilterNull() {
                return this.IsNull(this.tableOverride.ValidValuesFilterColumn);
            }
            
            public bool IsCalculationNull() {
                return this.IsNull(this.tableOverride.CalculationColumn);
            }
            
            public bool IsParameterNull() {
                return this.IsNull(this.tableOverride.ParameterColumn);
            }
            
            public bool IsRelatedAssetNull() {
                return this.IsNull(this.tableOverride.RelatedAssetColumn);
            }
            
            public bool IsOrderByAttributeNull() {
                return this.IsNull(this.tableOverride.OrderByAttributeColumn);
            }
            
            public bool IsIsBasicNull() {
                return this.IsNull(this.tableOverride.IsBasicColumn);
            }
        }
        
        public partial class SyntheticAttributeDefinitionRow : global::System.Data.DataRow {
            
            private SyntheticAttributeDefinitionDataTable tableSyntheticAttributeDefinition;
            
            internal SyntheticAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSyntheticAttributeDefinition = ((SyntheticAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableSyntheticAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableSyntheticAttributeDefinition.NameColumn]));
                }
            }
            
            public string Calculation {
                get {
                    return ((string)(this[this.tableSyntheticAttributeDefinition.CalculationColumn]));
                }
            }
            
            public string Parameter {
                get {
                    try {
                        return ((string)(this[this.tableSyntheticAttributeDefinition.ParameterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Parameter\' in table \'SyntheticAttributeDefinition\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableSyntheticAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableSyntheticAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
            
            public bool IsParameterNull() {
                return this.IsNull(this.tableSyntheticAttributeDefinition.ParameterColumn);
            }
        }
        
        public partial class AssetNumberAttributeDefinitionRow : global::System.Data.DataRow {
            
            private AssetNumberAttributeDefinitionDataTable tableAssetNumberAttributeDefinition;
            
            internal AssetNumberAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAssetNumberAttributeDefinition = ((AssetNumberAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableAssetNumberAttributeDefinition.AssetColumn]));
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableAssetNumberAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableAssetNumberAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
        }
        
        public partial class UpdateSecurityCheckAttributeDefinitionRow : global::System.Data.DataRow {
            
            private UpdateSecurityCheckAttributeDefinitionDataTable tableUpdateSecurityCheckAttributeDefinition;
            
            internal UpdateSecurityCheckAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUpdateSecurityCheckAttributeDefinition = ((UpdateSecurityCheckAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableUpdateSecurityCheckAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableUpdateSecurityCheckAttributeDefinition.NameColumn]));
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableUpdateSecurityCheckAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableUpdateSecurityCheckAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
        }
        
        public partial class ExecuteSecurityCheckAttributeDefinitionRow : global::System.Data.DataRow {
            
            private ExecuteSecurityCheckAttributeDefinitionDataTable tableExecuteSecurityCheckAttributeDefinition;
            
            internal ExecuteSecurityCheckAttributeDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableExecuteSecurityCheckAttributeDefinition = ((ExecuteSecurityCheckAttributeDefinitionDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableExecuteSecurityCheckAttributeDefinition.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableExecuteSecurityCheckAttributeDefinition.NameColumn]));
                }
            }
            
            public string OperationName {
                get {
                    return ((string)(this[this.tableExecuteSecurityCheckAttributeDefinition.OperationNameColumn]));
                }
            }
            
            public string Calculation {
                get {
                    return ((string)(this[this.tableExecuteSecurityCheckAttributeDefinition.CalculationColumn]));
                }
            }
            
            public string Parameter {
                get {
                    try {
                        return ((string)(this[this.tableExecuteSecurityCheckAttributeDefinition.ParameterColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Parameter\' in table \'ExecuteSecurityCheckAttributeDefinition\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsBasic {
                get {
                    if (this.IsNull(this.tableExecuteSecurityCheckAttributeDefinition.IsBasicColumn)) {
                        return false;
                    }
                    else {
                        return ((bool)(this[this.tableExecuteSecurityCheckAttributeDefinition.IsBasicColumn]));
                    }
                }
            }
            
            public bool IsParameterNull() {
                return this.IsNull(this.tableExecuteSecurityCheckAttributeDefinition.ParameterColumn);
            }
        }
        
        public partial class DefaultRuleRow : global::System.Data.DataRow {
            
            private DefaultRuleDataTable tableDefaultRule;
            
            internal DefaultRuleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDefaultRule = ((DefaultRuleDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableDefaultRule.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'DefaultRule\' is DBNull.", e);
                    }
                }
            }
            
            public string Class {
                get {
                    return ((string)(this[this.tableDefaultRule.ClassColumn]));
                }
            }
            
            public string Initializer {
                get {
                    try {
                        return ((string)(this[this.tableDefaultRule.InitializerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Initializer\' in table \'DefaultRule\' is DBNull.", e);
                    }
                }
            }
            
            public string AttributeDefinition {
                get {
                    return ((string)(this[this.tableDefaultRule.AttributeDefinitionColumn]));
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableDefaultRule.NameColumn);
            }
            
            public bool IsInitializerNull() {
                return this.IsNull(this.tableDefaultRule.InitializerColumn);
            }
        }
        
        public partial class BusinessRuleRow : global::System.Data.DataRow {
            
            private BusinessRuleDataTable tableBusinessRule;
            
            internal BusinessRuleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBusinessRule = ((BusinessRuleDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableBusinessRule.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'BusinessRule\' is DBNull.", e);
                    }
                }
            }
            
            public string Class {
                get {
                    return ((string)(this[this.tableBusinessRule.ClassColumn]));
                }
            }
            
            public string Initializer {
                get {
                    try {
                        return ((string)(this[this.tableBusinessRule.InitializerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Initializer\' in table \'BusinessRule\' is DBNull.", e);
                    }
                }
            }
            
            public string OnInsert {
                get {
                    try {
                        return ((string)(this[this.tableBusinessRule.OnInsertColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OnInsert\' in table \'BusinessRule\' is DBNull.", e);
                    }
                }
            }
            
            public string OnUpdate {
                get {
                    try {
                        return ((string)(this[this.tableBusinessRule.OnUpdateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OnUpdate\' in table \'BusinessRule\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsNameNull() {
                return this.IsNull(this.tableBusinessRule.NameColumn);
            }
            
            public bool IsInitializerNull() {
                return this.IsNull(this.tableBusinessRule.InitializerColumn);
            }
            
            public bool IsOnInsertNull() {
                return this.IsNull(this.tableBusinessRule.OnInsertColumn);
            }
            
            public bool IsOnUpdateNull() {
                return this.IsNull(this.tableBusinessRule.OnUpdateColumn);
            }
        }
        
        public partial class EventTriggerRow : global::System.Data.DataRow {
            
            private EventTriggerDataTable tableEventTrigger;
            
            internal EventTriggerRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEventTrigger = ((EventTriggerDataTable)(this.Table));
            }
        }
        
        public partial class OperationRow : global::System.Data.DataRow {
            
            private OperationDataTable tableOperation;
            
            internal OperationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOperation = ((OperationDataTable)(this.Table));
            }
            
            public string Asset {
                get {
                    return ((string)(this[this.tableOperation.AssetColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableOperation.NameColumn]));
                }
            }
            
            public string Implementation {
                get {
                    return ((string)(this[this.tableOperation.ImplementationColumn]));
                }
            }
            
            public string Validator {
                get {
                    return ((string)(this[this.tableOperation.ValidatorColumn]));
                }
            }
            
            public string ExecuteRights {
                get {
                    try {
                        return ((string)(this[this.tableOperation.ExecuteRightsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecuteRights\' in table \'Operation\' is DBNull.", e);
                    }
                }
            }
            
            public string ExecutePrivileges {
                get {
                    try {
                        return ((string)(this[this.tableOperation.ExecutePrivilegesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutePrivileges\' in table \'Operation\' is DBNull.", e);
                    }
                }
            }
            
            public bool IsExecuteRightsNull() {
                return this.IsNull(this.tableOperation.ExecuteRightsColumn);
            }
            
            public bool IsExecutePrivilegesNull() {
                return this.IsNull(this.tableOperation.ExecutePrivilegesColumn);
            }
        }
        
        public partial class PrimaryRelationRow : global::System.Data.DataRow {
            
            private PrimaryRelationDataTable tablePrimaryRelation;
            
            internal PrimaryRelationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePrimaryRelation = ((PrimaryRelationDataTable)(this.Table));
            }
            
            public string From {
                get {
                    return ((string)(this[this.tablePrimaryRelation.FromColumn]));
                }
            }
            
            public string To {
                get {
                    return ((string)(this[this.tablePrimaryRelation.ToColumn]));
                }
            }
            
            public string Relation {
                get {
                    return ((string)(this[this.tablePrimaryRelation.RelationColumn]));
                }
            }
        }
        
        public partial class RightRow : global::System.Data.DataRow {
            
            private RightDataTable tableRight;
            
            internal RightRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRight = ((RightDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableRight.NameColumn]));
                }
            }
            
            public byte Bit {
                get {
                    return ((byte)(this[this.tableRight.BitColumn]));
                }
            }
        }
        
        public partial class PrivilegeRow : global::System.Data.DataRow {
            
            private PrivilegeDataTable tablePrivilege;
            
            internal PrivilegeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePrivilege = ((PrivilegeDataTable)(this.Table));
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tablePrivilege.NameColumn]));
                }
            }
            
            public byte Bit {
                get {
                    return ((byte)(this[this.tablePrivilege.BitColumn]));
                }
            }
        }
        
        public partial class AssetChangedEventDefinitionRow : global::System.Data.DataRow {
            
            private AssetChangedEventDefinitionDataTable tableAssetChangedEventDefinition;
            
            internal AssetChangedEventDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAssetChangedEventDefinition = ((AssetChangedEventDefinitionDataTable)(this.Table));
            }
        }
        
        public partial class AssetCreatedEventDefinitionRow : global::System.Data.DataRow {
            
            private AssetCreatedEventDefinitionDataTable tableAssetCreatedEventDefinition;
            
            internal AssetCreatedEventDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAssetCreatedEventDefinition = ((AssetCreatedEventDefinitionDataTable)(this.Table));
            }
            
            public string AssetType {
                get {
                    return ((string)(this[this.tableAssetCreatedEventDefinition.AssetTypeColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableAssetCreatedEventDefinition.NameColumn]));
                }
            }
        }
        
        public partial class AttributeChangedEventDefinitionRow : global::System.Data.DataRow {
            
            private AttributeChangedEventDefinitionDataTable tableAttributeChangedEventDefinition;
            
            internal AttributeChangedEventDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttributeChangedEventDefinition = ((AttributeChangedEventDefinitionDataTable)(this.Table));
            }
            
            public string AssetType {
                get {
                    return ((string)(this[this.tableAttributeChangedEventDefinition.AssetTypeColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableAttributeChangedEventDefinition.NameColumn]));
                }
            }
            
            public string Trigger {
                get {
                    return ((string)(this[this.tableAttributeChangedEventDefinition.TriggerColumn]));
                }
            }
        }
        
        public partial class AttributeAddedEventDefinitionRow : global::System.Data.DataRow {
            
            private AttributeAddedEventDefinitionDataTable tableAttributeAddedEventDefinition;
            
            internal AttributeAddedEventDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttributeAddedEventDefinition = ((AttributeAddedEventDefinitionDataTable)(this.Table));
            }
            
            public string AssetType {
                get {
                    return ((string)(this[this.tableAttributeAddedEventDefinition.AssetTypeColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableAttributeAddedEventDefinition.NameColumn]));
                }
            }
            
            public string Trigger {
                get {
                    return ((string)(this[this.tableAttributeAddedEventDefinition.TriggerColumn]));
                }
            }
        }
        
        public partial class AttributeRemovedEventDefinitionRow : global::System.Data.DataRow {
            
            private AttributeRemovedEventDefinitionDataTable tableAttributeRemovedEventDefinition;
            
            internal AttributeRemovedEventDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAttributeRemovedEventDefinition = ((AttributeRemovedEventDefinitionDataTable)(this.Table));
            }
            
            public string AssetType {
                get {
                    return ((string)(this[this.tableAttributeRemovedEventDefinition.AssetTypeColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableAttributeRemovedEventDefinition.NameColumn]));
                }
            }
            
            public string Trigger {
                get {
                    return ((string)(this[this.tableAttributeRemovedEventDefinition.TriggerColumn]));
                }
            }
        }
        
        public partial class OperationExecutedEventDefinitionRow : global::System.Data.DataRow {
            
            private OperationExecutedEventDefinitionDataTable tableOperationExecutedEventDefinition;
            
            internal OperationExecutedEventDefinitionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOperationExecutedEventDefinition = ((OperationExecutedEventDefinitionDataTable)(this.Table));
            }
            
            public string AssetType {
                get {
                    return ((string)(this[this.tableOperationExecutedEventDefinition.AssetTypeColumn]));
                }
            }
            
            public string Name {
                get {
                    return ((string)(this[this.tableOperationExecutedEventDefinition.NameColumn]));
                }
            }
            
            public string Trigger {
                get {
                    return ((string)(this[this.tableOperationExecutedEventDefinition.TriggerColumn]));
                }
            }
        }
    }
}
