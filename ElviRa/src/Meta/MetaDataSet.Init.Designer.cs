namespace ElviRa.Meta {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MetaDataSet : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitClass() {
            this.DataSetName = "MetaDataSet";
            this.Prefix = "";
            this.Namespace = "http://resource.example/ElviRa.Meta.MetaDataSet.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableAssetType = new AssetTypeDataTable();
            base.Tables.Add(this.tableAssetType);
            this.tableAttributeDefinition = new AttributeDefinitionDataTable();
            base.Tables.Add(this.tableAttributeDefinition);
            this.tableCredentialsAttributeDefinition = new CredentialsAttributeDefinitionDataTable();
            base.Tables.Add(this.tableCredentialsAttributeDefinition);
            this.tablePrincipalAttributeDefinition = new PrincipalAttributeDefinitionDataTable();
            base.Tables.Add(this.tablePrincipalAttributeDefinition);
            this.tablePasswordAttributeDefinition = new PasswordAttributeDefinitionDataTable();
            base.Tables.Add(this.tablePasswordAttributeDefinition);
            this.tableOneToMany = new OneToManyDataTable();
            base.Tables.Add(this.tableOneToMany);
            this.tableManyToMany = new ManyToManyDataTable();
            base.Tables.Add(this.tableManyToMany);
            this.tableHierarchy = new HierarchyDataTable();
            base.Tables.Add(this.tableHierarchy);
            this.tableOverride = new OverrideDataTable();
            base.Tables.Add(this.tableOverride);
            this.tableSyntheticAttributeDefinition = new SyntheticAttributeDefinitionDataTable();
            base.Tables.Add(this.tableSyntheticAttributeDefinition);
            this.tableAssetNumberAttributeDefinition = new AssetNumberAttributeDefinitionDataTable();
            base.Tables.Add(this.tableAssetNumberAttributeDefinition);
            this.tableUpdateSecurityCheckAttributeDefinition = new UpdateSecurityCheckAttributeDefinitionDataTable();
            base.Tables.Add(this.tableUpdateSecurityCheckAttributeDefinition);
            this.tableExecuteSecurityCheckAttributeDefinition = new ExecuteSecurityCheckAttributeDefinitionDataTable();
            base.Tables.Add(this.tableExecuteSecurityCheckAttributeDefinition);
            this.tableDefaultRule = new DefaultRuleDataTable();
            base.Tables.Add(this.tableDefaultRule);
            this.tableBusinessRule = new BusinessRuleDataTable();
            base.Tables.Add(this.tableBusinessRule);
            this.tableEventTrigger = new EventTriggerDataTable();
            base.Tables.Add(this.tableEventTrigger);
            this.tableOperation = new OperationDataTable();
            base.Tables.Add(this.tableOperation);
            this.tablePrimaryRelation = new PrimaryRelationDataTable();
            base.Tables.Add(this.tablePrimaryRelation);
            this.tableRight = new RightDataTable();
            base.Tables.Add(this.tableRight);
            this.tablePrivilege = new PrivilegeDataTable();
            base.Tables.Add(this.tablePrivilege);
            this.tableAssetChangedEventDefinition = new AssetChangedEventDefinitionDataTable();
            base.Tables.Add(this.tableAssetChangedEventDefinition);
            this.tableAssetCreatedEventDefinition = new AssetCreatedEventDefinitionDataTable();
            base.Tables.Add(this.tableAssetCreatedEventDefinition);
            this.tableAttributeChangedEventDefinition = new AttributeChangedEventDefinitionDataTable();
            base.Tables.Add(this.tableAttributeChangedEventDefinition);
            this.tableAttributeAddedEventDefinition = new AttributeAddedEventDefinitionDataTable();
            base.Tables.Add(this.tableAttributeAddedEventDefinition);
            this.tableAttributeRemovedEventDefinition = new AttributeRemovedEventDefinitionDataTable();
            base.Tables.Add(this.tableAttributeRemovedEventDefinition);
            this.tableOperationExecutedEventDefinition = new OperationExecutedEventDefinitionDataTable();
            base.Tables.Add(this.tableOperationExecutedEventDefinition);
            global::System.Data.ForeignKeyConstraint fkc1;
            global::System.Data.ForeignKeyConstraint fkc2;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_AttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableAttributeDefinition.AssetColumn});
            this.tableAttributeDefinition.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc2 = new global::System.Data.ForeignKeyConstraint("FK_CredentialsAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableCredentialsAttributeDefinition.AssetColumn});
            this.tableCredentialsAttributeDefinition.Constraints.Add(fkc2);
            fkc2.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc2.DeleteRule = global::System.Data.Rule.Cascade;
            fkc2.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_PrincipalAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePrincipalAttributeDefinition.AssetColumn});
            this.tablePrincipalAttributeDefinition.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc2 = new global::System.Data.ForeignKeyConstraint("FK_PasswordAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePasswordAttributeDefinition.AssetColumn});
            this.tablePasswordAttributeDefinition.Constraints.Add(fkc2);
            fkc2.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc2.DeleteRule = global::System.Data.Rule.Cascade;
            fkc2.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_OneToMany_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOneToMany.AssetColumn});
            this.tableOneToMany.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc2 = new global::System.Data.ForeignKeyConstraint("FK_OneToMany_ParentAsset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOneToMany.ParentAssetColumn});
            this.tableOneToMany.Constraints.Add(fkc2);
            fkc2.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc2.DeleteRule = global::System.Data.Rule.Cascade;
            fkc2.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_ManyToMany_Asset1", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableManyToMany.Asset1Column});
            this.tableManyToMany.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc2 = new global::System.Data.ForeignKeyConstraint("FK_ManyToMany_Asset2", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableManyToMany.Asset2Column});
            this.tableManyToMany.Constraints.Add(fkc2);
            fkc2.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc2.DeleteRule = global::System.Data.Rule.Cascade;
            fkc2.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_Hierarchy_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableHierarchy.AssetColumn});
            this.tableHierarchy.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_Override_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOverride.AssetColumn});
            this.tableOverride.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_SyntheticAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableSyntheticAttributeDefinition.AssetColumn});
            this.tableSyntheticAttributeDefinition.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_AssetNumberAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableAssetNumberAttributeDefinition.AssetColumn});
            this.tableAssetNumberAttributeDefinition.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_UpdateSecurityCheckAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableUpdateSecurityCheckAttributeDefinition.AssetColumn});
            this.tableUpdateSecurityCheckAttributeDefinition.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_ExecuteSecurityCheckAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableExecuteSecurityCheckAttributeDefinition.AssetColumn});
            this.tableExecuteSecurityCheckAttributeDefinition.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_Operation_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOperation.AssetColumn});
            this.tableOperation.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            fkc2 = new global::System.Data.ForeignKeyConstraint("FK_PrimaryRelation_From", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePrimaryRelation.FromColumn});
            this.tablePrimaryRelation.Constraints.Add(fkc2);
            fkc2.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc2.DeleteRule = global::System.Data.Rule.Cascade;
            fkc2.UpdateRule = global::System.Data.Rule.Cascade;
            fkc1 = new global::System.Data.ForeignKeyConstraint("FK_PrimaryRelation_To", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePrimaryRelation.ToColumn});
            this.tablePrimaryRelation.Constraints.Add(fkc1);
            fkc1.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc1.DeleteRule = global::System.Data.Rule.Cascade;
            fkc1.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationFK_AttributeDefinition_Asset = new global::System.Data.DataRelation("FK_AttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_AttributeDefinition_Asset);
            this.relationFK_CredentialsAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_CredentialsAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableCredentialsAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_CredentialsAttributeDefinition_Asset);
            this.relationFK_PrincipalAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_PrincipalAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePrincipalAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_PrincipalAttributeDefinition_Asset);
            this.relationFK_PasswordAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_PasswordAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePasswordAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_PasswordAttributeDefinition_Asset);
            this.relationFK_OneToMany_Asset = new global::System.Data.DataRelation("FK_OneToMany_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOneToMany.AssetColumn}, false);
            base.Relations.Add(this.relationFK_OneToMany_Asset);
            this.relationFK_OneToMany_ParentAsset = new global::System.Data.DataRelation("FK_OneToMany_ParentAsset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOneToMany.ParentAssetColumn}, false);
            base.Relations.Add(this.relationFK_OneToMany_ParentAsset);
            this.relationFK_ManyToMany_Asset1 = new global::System.Data.DataRelation("FK_ManyToMany_Asset1", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableManyToMany.Asset1Column}, false);
            base.Relations.Add(this.relationFK_ManyToMany_Asset1);
            this.relationFK_ManyToMany_Asset2 = new global::System.Data.DataRelation("FK_ManyToMany_Asset2", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableManyToMany.Asset2Column}, false);
            base.Relations.Add(this.relationFK_ManyToMany_Asset2);
            this.relationFK_Hierarchy_Asset = new global::System.Data.DataRelation("FK_Hierarchy_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableHierarchy.AssetColumn}, false);
            base.Relations.Add(this.relationFK_Hierarchy_Asset);
            this.relationFK_Override_Asset = new global::System.Data.DataRelation("FK_Override_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOverride.AssetColumn}, false);
            base.Relations.Add(this.relationFK_Override_Asset);
            this.relationFK_SyntheticAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_SyntheticAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableSyntheticAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_SyntheticAttributeDefinition_Asset);
            this.relationFK_AssetNumberAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_AssetNumberAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableAssetNumberAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_AssetNumberAttributeDefinition_Asset);
            this.relationFK_UpdateSecurityCheckAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_UpdateSecurityCheckAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableUpdateSecurityCheckAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_UpdateSecurityCheckAttributeDefinition_Asset);
            this.relationFK_ExecuteSecurityCheckAttributeDefinition_Asset = new global::System.Data.DataRelation("FK_ExecuteSecurityCheckAttributeDefinition_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableExecuteSecurityCheckAttributeDefinition.AssetColumn}, false);
            base.Relations.Add(this.relationFK_ExecuteSecurityCheckAttributeDefinition_Asset);
            this.relationFK_Operation_Asset = new global::System.Data.DataRelation("FK_Operation_Asset", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tableOperation.AssetColumn}, false);
            base.Relations.Add(this.relationFK_Operation_Asset);
            this.relationFK_PrimaryRelation_From = new global::System.Data.DataRelation("FK_PrimaryRelation_From", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePrimaryRelation.FromColumn}, false);
            base.Relations.Add(this.relationFK_PrimaryRelation_From);
            this.relationFK_PrimaryRelation_To = new global::System.Data.DataRelation("FK_PrimaryRelation_To", new global::System.Data.DataColumn[] { this.tableAssetType.NameColumn}, new global::System.Data.DataColumn[] { this.tablePrimaryRelation.ToColumn}, false);
            base.Relations.Add(this.relationFK_PrimaryRelation_To);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAssetType() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeCredentialsAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializePrincipalAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializePasswordAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeOneToMany() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeManyToMany() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeHierarchy() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeOverride() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeSyntheticAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAssetNumberAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeUpdateSecurityCheckAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeExecuteSecurityCheckAttributeDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeDefaultRule() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeBusinessRule() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeEventTrigger() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeOperation() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializePrimaryRelation() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeRight() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializePrivilege() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAssetChangedEventDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAssetCreatedEventDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAttributeChangedEventDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAttributeAddedEventDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeAttributeRemovedEventDefinition() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private bool ShouldSerializeOperationExecutedEventDefinition() {
            return false;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            MetaDataSet ds = new MetaDataSet();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        s2.SetLength(0);
                        schema.Write(s2);
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            xs.Add(dsSchema);
            return type;
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AssetTypeDataTable : global::System.Data.TypedTableBase<AssetTypeRow> {
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnBase;
            
            private global::System.Data.DataColumn columnShortNameAttribute;
            
            private global::System.Data.DataColumn columnInitializer;
            
            private global::System.Data.DataColumn columnViewRights;
            
            private global::System.Data.DataColumn columnUpdateRights;
            
            private global::System.Data.DataColumn columnSecurityScopeRelation;
            
            private global::System.Data.DataColumn columnNewSecurityScopeRelation;
            
            private global::System.Data.DataColumn columnUpdatePrivileges;
            
            private global::System.Data.DataColumn columnDefaultOrderByAttribute;
            
            private global::System.Data.DataColumn columnDefaultHierarchyAttribute;
            
            private global::System.Data.DataColumn columnNameResolutionAttributes;
            
            private global::System.Data.DataColumn columnResolver;
            
            private global::System.Data.DataColumn columnNumberPattern;
            
            private global::System.Data.DataColumn columnOrder;

            private global::System.Data.DataColumn columnIsCustom;

			private global::System.Data.DataColumn columnVisibleToInstigator;

			private global::System.Data.DataColumn columnVisibleToCollaborator;

			private global::System.Data.DataColumn columnSecureViaRelation;
            
            private global::System.Data.DataColumn columnUseViewRightsForUpdate;
            
            private global::System.Data.DataColumn columnListValidValuesFilter;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public AssetTypeDataTable() {
                this.TableName = "AssetType";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
        }
    }
}
