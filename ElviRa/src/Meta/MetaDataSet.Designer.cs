namespace ElviRa.Meta {
    public partial class MetaDataSet : global::System.Data.DataSet {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["AssetType"] != null)) {
                    base.Tables.Add(new AssetTypeDataTable(ds.Tables["AssetType"]));
                }
                if ((ds.Tables["AttributeDefinition"] != null)) {
                    base.Tables.Add(new AttributeDefinitionDataTable(ds.Tables["AttributeDefinition"]));
                }
                if ((ds.Tables["CredentialsAttributeDefinition"] != null)) {
                    base.Tables.Add(new CredentialsAttributeDefinitionDataTable(ds.Tables["CredentialsAttributeDefinition"]));
                }
                if ((ds.Tables["PrincipalAttributeDefinition"] != null)) {
                    base.Tables.Add(new PrincipalAttributeDefinitionDataTable(ds.Tables["PrincipalAttributeDefinition"]));
                }
                if ((ds.Tables["PasswordAttributeDefinition"] != null)) {
                    base.Tables.Add(new PasswordAttributeDefinitionDataTable(ds.Tables["PasswordAttributeDefinition"]));
                }
                if ((ds.Tables["OneToMany"] != null)) {
                    base.Tables.Add(new OneToManyDataTable(ds.Tables["OneToMany"]));
                }
                if ((ds.Tables["ManyToMany"] != null)) {
                    base.Tables.Add(new ManyToManyDataTable(ds.Tables["ManyToMany"]));
                }
                if ((ds.Tables["Hierarchy"] != null)) {
                    base.Tables.Add(new HierarchyDataTable(ds.Tables["Hierarchy"]));
                }
                if ((ds.Tables["Override"] != null)) {
                    base.Tables.Add(new OverrideDataTable(ds.Tables["Override"]));
                }
                if ((ds.Tables["SyntheticAttributeDefinition"] != null)) {
                    base.Tables.Add(new SyntheticAttributeDefinitionDataTable(ds.Tables["SyntheticAttributeDefinition"]));
                }
                if ((ds.Tables["AssetNumberAttributeDefinition"] != null)) {
                    base.Tables.Add(new AssetNumberAttributeDefinitionDataTable(ds.Tables["AssetNumberAttributeDefinition"]));
                }
                if ((ds.Tables["UpdateSecurityCheckAttributeDefinition"] != null)) {
                    base.Tables.Add(new UpdateSecurityCheckAttributeDefinitionDataTable(ds.Tables["UpdateSecurityCheckAttributeDefinition"]));
                }
                if ((ds.Tables["ExecuteSecurityCheckAttributeDefinition"] != null)) {
                    base.Tables.Add(new ExecuteSecurityCheckAttributeDefinitionDataTable(ds.Tables["ExecuteSecurityCheckAttributeDefinition"]));
                }
                if ((ds.Tables["DefaultRule"] != null)) {
                    base.Tables.Add(new DefaultRuleDataTable(ds.Tables["DefaultRule"]));
                }
                if ((ds.Tables["BusinessRule"] != null)) {
                    base.Tables.Add(new BusinessRuleDataTable(ds.Tables["BusinessRule"]));
                }
                if ((ds.Tables["EventTrigger"] != null)) {
                    base.Tables.Add(new EventTriggerDataTable(ds.Tables["EventTrigger"]));
                }
                if ((ds.Tables["Operation"] != null)) {
                    base.Tables.Add(new OperationDataTable(ds.Tables["Operation"]));
                }
                if ((ds.Tables["PrimaryRelation"] != null)) {
                    base.Tables.Add(new PrimaryRelationDataTable(ds.Tables["PrimaryRelation"]));
                }
                if ((ds.Tables["Right"] != null)) {
                    base.Tables.Add(new RightDataTable(ds.Tables["Right"]));
                }
                if ((ds.Tables["Privilege"] != null)) {
                    base.Tables.Add(new PrivilegeDataTable(ds.Tables["Privilege"]));
                }
                if ((ds.Tables["AssetChangedEventDefinition"] != null)) {
                    base.Tables.Add(new AssetChangedEventDefinitionDataTable(ds.Tables["AssetChangedEventDefinition"]));
                }
                if ((ds.Tables["AssetCreatedEventDefinition"] != null)) {
                    base.Tables.Add(new AssetCreatedEventDefinitionDataTable(ds.Tables["AssetCreatedEventDefinition"]));
                }
                if ((ds.Tables["AttributeChangedEventDefinition"] != null)) {
                    base.Tables.Add(new AttributeChangedEventDefinitionDataTable(ds.Tables["AttributeChangedEventDefinition"]));
                }
                if ((ds.Tables["AttributeAddedEventDefinition"] != null)) {
                    base.Tables.Add(new AttributeAddedEventDefinitionDataTable(ds.Tables["AttributeAddedEventDefinition"]));
                }
                if ((ds.Tables["AttributeRemovedEventDefinition"] != null)) {
                    base.Tables.Add(new AttributeRemovedEventDefinitionDataTable(ds.Tables["AttributeRemovedEventDefinition"]));
                }
                if ((ds.Tables["OperationExecutedEventDefinition"] != null)) {
                    base.Tables.Add(new OperationExecutedEventDefinitionDataTable(ds.Tables["OperationExecutedEventDefinition"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars(bool initTable) {
            this.tableAssetType = ((AssetTypeDataTable)(base.Tables["AssetType"]));
            if ((initTable == true)) {
                if ((this.tableAssetType != null)) {
                    this.tableAssetType.InitVars();
                }
            }
            this.tableAttributeDefinition = ((AttributeDefinitionDataTable)(base.Tables["AttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAttributeDefinition != null)) {
                    this.tableAttributeDefinition.InitVars();
                }
            }
            this.tableCredentialsAttributeDefinition = ((CredentialsAttributeDefinitionDataTable)(base.Tables["CredentialsAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tableCredentialsAttributeDefinition != null)) {
                    this.tableCredentialsAttributeDefinition.InitVars();
                }
            }
            this.tablePrincipalAttributeDefinition = ((PrincipalAttributeDefinitionDataTable)(base.Tables["PrincipalAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tablePrincipalAttributeDefinition != null)) {
                    this.tablePrincipalAttributeDefinition.InitVars();
                }
            }
            this.tablePasswordAttributeDefinition = ((PasswordAttributeDefinitionDataTable)(base.Tables["PasswordAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tablePasswordAttributeDefinition != null)) {
                    this.tablePasswordAttributeDefinition.InitVars();
                }
            }
            this.tableOneToMany = ((OneToManyDataTable)(base.Tables["OneToMany"]));
            if ((initTable == true)) {
                if ((this.tableOneToMany != null)) {
                    this.tableOneToMany.InitVars();
                }
            }
            this.tableManyToMany = ((ManyToManyDataTable)(base.Tables["ManyToMany"]));
            if ((initTable == true)) {
                if ((this.tableManyToMany != null)) {
                    this.tableManyToMany.InitVars();
                }
            }
            this.tableHierarchy = ((HierarchyDataTable)(base.Tables["Hierarchy"]));
            if ((initTable == true)) {
                if ((this.tableHierarchy != null)) {
                    this.tableHierarchy.InitVars();
                }
            }
            this.tableOverride = ((OverrideDataTable)(base.Tables["Override"]));
            if ((initTable == true)) {
                if ((this.tableOverride != null)) {
                    this.tableOverride.InitVars();
                }
            }
            this.tableSyntheticAttributeDefinition = ((SyntheticAttributeDefinitionDataTable)(base.Tables["SyntheticAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tableSyntheticAttributeDefinition != null)) {
                    this.tableSyntheticAttributeDefinition.InitVars();
                }
            }
            this.tableAssetNumberAttributeDefinition = ((AssetNumberAttributeDefinitionDataTable)(base.Tables["AssetNumberAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAssetNumberAttributeDefinition != null)) {
                    this.tableAssetNumberAttributeDefinition.InitVars();
                }
            }
            this.tableUpdateSecurityCheckAttributeDefinition = ((UpdateSecurityCheckAttributeDefinitionDataTable)(base.Tables["UpdateSecurityCheckAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tableUpdateSecurityCheckAttributeDefinition != null)) {
                    this.tableUpdateSecurityCheckAttributeDefinition.InitVars();
                }
            }
            this.tableExecuteSecurityCheckAttributeDefinition = ((ExecuteSecurityCheckAttributeDefinitionDataTable)(base.Tables["ExecuteSecurityCheckAttributeDefinition"]));
            if ((initTable == true)) {
                if ((this.tableExecuteSecurityCheckAttributeDefinition != null)) {
                    this.tableExecuteSecurityCheckAttributeDefinition.InitVars();
                }
            }
            this.tableDefaultRule = ((DefaultRuleDataTable)(base.Tables["DefaultRule"]));
            if ((initTable == true)) {
                if ((this.tableDefaultRule != null)) {
                    this.tableDefaultRule.InitVars();
                }
            }
            this.tableBusinessRule = ((BusinessRuleDataTable)(base.Tables["BusinessRule"]));
            if ((initTable == true)) {
                if ((this.tableBusinessRule != null)) {
                    this.tableBusinessRule.InitVars();
                }
            }
            this.tableEventTrigger = ((EventTriggerDataTable)(base.Tables["EventTrigger"]));
            if ((initTable == true)) {
                if ((this.tableEventTrigger != null)) {
                    this.tableEventTrigger.InitVars();
                }
            }
            this.tableOperation = ((OperationDataTable)(base.Tables["Operation"]));
            if ((initTable == true)) {
                if ((this.tableOperation != null)) {
                    this.tableOperation.InitVars();
                }
            }
            this.tablePrimaryRelation = ((PrimaryRelationDataTable)(base.Tables["PrimaryRelation"]));
            if ((initTable == true)) {
                if ((this.tablePrimaryRelation != null)) {
                    this.tablePrimaryRelation.InitVars();
                }
            }
            this.tableRight = ((RightDataTable)(base.Tables["Right"]));
            if ((initTable == true)) {
                if ((this.tableRight != null)) {
                    this.tableRight.InitVars();
                }
            }
            this.tablePrivilege = ((PrivilegeDataTable)(base.Tables["Privilege"]));
            if ((initTable == true)) {
                if ((this.tablePrivilege != null)) {
                    this.tablePrivilege.InitVars();
                }
            }
            this.tableAssetChangedEventDefinition = ((AssetChangedEventDefinitionDataTable)(base.Tables["AssetChangedEventDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAssetChangedEventDefinition != null)) {
                    this.tableAssetChangedEventDefinition.InitVars();
                }
            }
            this.tableAssetCreatedEventDefinition = ((AssetCreatedEventDefinitionDataTable)(base.Tables["AssetCreatedEventDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAssetCreatedEventDefinition != null)) {
                    this.tableAssetCreatedEventDefinition.InitVars();
                }
            }
            this.tableAttributeChangedEventDefinition = ((AttributeChangedEventDefinitionDataTable)(base.Tables["AttributeChangedEventDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAttributeChangedEventDefinition != null)) {
                    this.tableAttributeChangedEventDefinition.InitVars();
                }
            }
            this.tableAttributeAddedEventDefinition = ((AttributeAddedEventDefinitionDataTable)(base.Tables["AttributeAddedEventDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAttributeAddedEventDefinition != null)) {
                    this.tableAttributeAddedEventDefinition.InitVars();
                }
            }
            this.tableAttributeRemovedEventDefinition = ((AttributeRemovedEventDefinitionDataTable)(base.Tables["AttributeRemovedEventDefinition"]));
            if ((initTable == true)) {
                if ((this.tableAttributeRemovedEventDefinition != null)) {
                    this.tableAttributeRemovedEventDefinition.InitVars();
                }
            }
            this.tableOperationExecutedEventDefinition = ((OperationExecutedEventDefinitionDataTable)(base.Tables["OperationExecutedEventDefinition"]));
            if ((initTable == true)) {
                if ((this.tableOperationExecutedEventDefinition != null)) {
                    this.tableOperationExecutedEventDefinition.InitVars();
                }
            }
            this.relationFK_AttributeDefinition_Asset = this.Relations["FK_AttributeDefinition_Asset"];

            this.relationFK_CredentialsAttributeDefinition_Asset = this.Relations["FK_CredentialsAttributeDefinition_Asset"];
            this.relationFK_PrincipalAttributeDefinition_Asset = this.Relations["FK_PrincipalAttributeDefinition_Asset"];
            this.relationFK_PasswordAttributeDefinition_Asset = this.Relations["FK_PasswordAttributeDefinition_Asset"];
            this.relationFK_OneToMany_Asset = this.Relations["FK_OneToMany_Asset"];
            this.relationFK_OneToMany_ParentAsset = this.Relations["FK_OneToMany_ParentAsset"];
            this.relationFK_ManyToMany_Asset1 = this.Relations["FK_ManyToMany_Asset1"];
            this.relationFK_ManyToMany_Asset2 = this.Relations["FK_ManyToMany_Asset2"];
            this.relationFK_Hierarchy_Asset = this.Relations["FK_Hierarchy_Asset"];
            this.relationFK_Override_Asset = this.Relations["FK_Override_Asset"];
            this.relationFK_SyntheticAttributeDefinition_Asset = this.Relations["FK_SyntheticAttributeDefinition_Asset"];
            this.relationFK_AssetNumberAttributeDefinition_Asset = this.Relations["FK_AssetNumberAttributeDefinition_Asset"];
            this.relationFK_UpdateSecurityCheckAttributeDefinition_Asset = this.Relations["FK_UpdateSecurityCheckAttributeDefinition_Asset"];
            this.relationFK_ExecuteSecurityCheckAttributeDefinition_Asset = this.Relations["FK_ExecuteSecurityCheckAttributeDefinition_Asset"];
            this.relationFK_Operation_Asset = this.Relations["FK_Operation_Asset"];
            this.relationFK_PrimaryRelation_From = this.Relations["FK_PrimaryRelation_From"];
            this.relationFK_PrimaryRelation_To = this.Relations["FK_PrimaryRelation_To"];
        }
    }
}
