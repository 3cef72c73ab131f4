/*
 * Builds the in-memory business-rule model from rows in a MetaDataSet, turning each table into
 * asset types, attribute and relation definitions, rules, operations and events. The constructor
 * seeds the dataset from the embedded SecurityBits.xml resource, and LoadMeta merges more XML into
 * it, calls ClearMeta, then rebuilds the whole model from every row the dataset holds. The rebuild
 * runs in a fixed order because later steps resolve names saved by earlier ones: rights and
 * privileges are read before the asset types that tokenise them, asset types before attributes,
 * attributes before overrides and rules, and operations before the events that hang off them. Most
 * row loaders wrap any failure in a MetaLoadException naming the offending row; the event loaders
 * do not.
 */
using System;
using System.IO;

using System.Resources;
using System.Data;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
    /// <summary>
    /// The MetaModel object provides the description of the Meta information
    /// that is used to develop the Business Rules. The Asset Types, and their
    /// member definitions, along with the constraints linking them together.
    /// </summary>
    public class MetaModel : MetaModelBase
    {
        /// <summary>
        /// Single dataset that builds up every loaded XML source; each LoadMeta call rebuilds the
        /// model from all of its tables, not just the rows from the latest stream.
        /// </summary>
        private readonly MetaDataSet _meta;

        /// <summary>
        /// Meta Model, intended to fully describe the Business Rule Engine.
        /// </summary>
        /// <param name="timeZone">Trustees timeZome.</param>
        public MetaModel(TimeZoneInfo timeZone) : base(timeZone)
        {
            /*
             * Load in security basics first.
             */
            _meta = new MetaDataSet();
            
            // The security XML is read into the dataset here but no model objects are built from
            // it yet; its rows are picked up by the first LoadMeta call alongside whatever that
            // call merges in.
            using ( Stream stream = ResourceLoader.LoadClassStream("SecurityBits.xml", GetType()) )
                _meta.LoadData(stream, XmlReadMode.Auto);
        }

        /// <summary>
        /// This method is used to load additional Meta Data into the meta model in memory.
        /// </summary>

        public void LoadMeta(Stream metaXml)
        {
            // Merging happens before ClearMeta, so the rebuild that follows reads both the freshly
            // merged rows and everything loaded earlier, including the constructor's security
            // rows.
            _meta.LoadData(metaXml, XmlReadMode.Auto);
            ClearMeta();
            // Rights and privileges come first because asset types and operations turn their token
            // strings into bit collections through LookupRight and LookupPrivilege.
            LoadMetaRights();
            LoadMetaPrivileges();
            LoadMetaAssetTypes();
            LoadMetaAttributeDefinitions();
            // Credentials, principal and password definitions are attached as private definitions,
            // after the ordinary attributes of the same asset types.
            LoadMetaCredentialsAttributeDefinitions();
            LoadMetaPrincipalAttributeDefinitions();
            LoadMetaPasswordAttributeDefinitions();
            // Relations need both asset types to exist already; one-to-many and hierarchy rows may
            // also add definitions to the parent or to the same type.
            LoadMetaOneToManies();
            LoadMetaHierarchies();
            LoadMetaManyToManies();
            // Security checks, asset numbers and synthetic attributes are added before overrides
            // so that an Override row can target any of them by name.
            LoadMetaUpdateSecurityChecks();
            LoadMetaAssetNumberAttributeDefinitions();
            LoadMetaSyntheticAttributeDefinitions();
            // Execute security checks are loaded before LoadMetaOperations, so an operation's
            // validator name can resolve to one of them as well as to any earlier definition.
            LoadMetaExecuteSecurityChecks();
            LoadMetaOverrides();
            // Default rules, the standard rules and business rules all look up attribute
            // definitions, so they run only once every definition and override is in place.
            LoadMetaDefaultRules();
            SetStandardRules();
            LoadMetaBusinessRules();
            // Operations must exist before LoadMetaEventDefinitions, because operation-executed
            // events look their trigger up with GetOperation.
            LoadMetaOperations();
            SetStandardEventDefinitions();
            LoadMetaEventDefinitions();
            // Primary relations are saved last, after every asset type has been registered.
            LoadMetaPrimaryRelations();
        }

        /// <summary>
        /// Registers each row of the Right table as a named bit through SaveRight.
        /// </summary>
        private void LoadMetaRights()
        {
            foreach ( MetaDataSet.RightRow row in _meta.Right )
                LoadMetaRight(row);
        }

        private void LoadMetaRight(MetaDataSet.RightRow row)
        {
            SaveRight(new NamedBit(row.Name, row.Bit));
        }

        /// <summary>
        /// Registers each row of the Privilege table as a named bit through SavePrivilege.
        /// </summary>
        private void LoadMetaPrivileges()
        {
            foreach ( MetaDataSet.PrivilegeRow row in _meta.Privilege )
                LoadMetaPrivilege(row);
        }

        private void LoadMetaPrivilege(MetaDataSet.PrivilegeRow row)
        {
            SavePrivilege(new NamedBit(row.Name, row.Bit));
        }

        /// <summary>
        /// Three passes: create and save every asset type in table order, add the standard
        /// attributes to each type once all of them exist, then save as leaf types those with no
        /// subtypes.
        /// </summary>
        private void LoadMetaAssetTypes()
        {
            foreach ( MetaDataSet.AssetTypeRow row in _meta.AssetType )
                LoadMetaAssetType(row);
            foreach ( AssetType assetType in _allAssetTypes )
                SetStandardAttributes(assetType);
            // HasTypes can only be checked after the first loop, since a type's subtypes may
            // appear on later rows.
            foreach ( AssetType assetType in _allAssetTypes )
                if ( !assetType.HasTypes )
                    SaveLeafAssetType(assetType);
        }

        /// <summary>
        /// Builds one AssetType from a row, reading each nullable column into null when absent, and
        /// registers it along with its initializer.
        /// </summary>
        private void LoadMetaAssetType(MetaDataSet.AssetTypeRow row)
        {
            try
            {
                // The base type is resolved through GetAssetType while this row is read, so it has
                // to have been saved by an earlier row of the table for the lookup to find it.
                AssetType baseAssetType = null;
                if ( !row.IsBaseNull() )
                    baseAssetType = GetAssetType(row.Base);
                string name = row.Name;
                string shortName = null;
                if ( !row.IsShortNameAttributeNull() )
                    shortName = row.ShortNameAttribute;
                string orderByAttribute = null;
                if ( !row.IsDefaultOrderByAttributeNull() )
                    orderByAttribute = row.DefaultOrderByAttribute;
                string securityScopeRelation = null;
                if ( !row.IsSecurityScopeRelationNull() )
                    securityScopeRelation = row.SecurityScopeRelation;
                string newSecurityScopeRelation = null;
                if ( !row.IsNewSecurityScopeRelationNull() )
                    newSecurityScopeRelation = row.NewSecurityScopeRelation;
                var viewRights = new NamedBitCollection();
                // FromToken resolves each right named in the column through LookupRight; the Right
                // table was loaded first so those names are already known.
                if ( !row.IsViewRightsNull() )
                    viewRights.FromToken(row.ViewRights, LookupRight);
                var updateRights = new NamedBitCollection();
                if ( !row.IsUpdateRightsNull() )
                    updateRights.FromToken(row.UpdateRights, LookupRight);
                var updatePrivileges = new NamedBitCollection();
                if ( !row.IsUpdatePrivilegesNull() )
                    updatePrivileges.FromToken(row.UpdatePrivileges, LookupPrivilege);
                string defaultHierarchyAttribute = null;
                if ( !row.IsDefaultHierarchyAttributeNull() )
                    defaultHierarchyAttribute = row.DefaultHierarchyAttribute;
                string[] nameResolutionAttributes = null;
                // Split on commas with no trimming, so "Name,Number" yields two entries while
                // "Name, Number" yields "Name" and " Number".
                if ( !row.IsNameResolutionAttributesNull() )
                    nameResolutionAttributes = row.NameResolutionAttributes.Split(',');
                string resolver = null;
                if ( !row.IsResolverNull() )
                    resolver = row.Resolver;
                string visibleToInstigator = null;
                if ( !row.IsVisibleToInstigatorNull() )
                    visibleToInstigator = row.VisibleToInstigator;
                string visibleToCollaborator = null;
                if ( !row.IsVisibleToCollaboratorNull() )
                    visibleToCollaborator = row.VisibleToCollaborator.EqualsIgnoringCase("NOT") ? string.Empty : row.VisibleToCollaborator;
                string secureViaRelation = null;
                if ( !row.IsSecureViaRelationNull() )
                    secureViaRelation = row.SecureViaRelation;
                bool useViewRightsForUpdate = row.UseViewRightsForUpdate;
                bool isStandard = !row.IsCustom;
                // row.Name is passed twice, once as the type name and once through the local name;
                // the shared name map and this model are handed to the type as well.
                var assetType = new AssetType(row.Name, baseAssetType, shortName, orderByAttribute, securityScopeRelation, newSecurityScopeRelation, visibleToInstigator, visibleToCollaborator, secureViaRelation, useViewRightsForUpdate, defaultHierarchyAttribute, nameResolutionAttributes, resolver, null, name, viewRights, updateRights, updatePrivileges, isStandard, null, _nameMap, this);
                // Saved before the initializer is worked out, so a failure while creating the
                // initializer leaves the type already registered.
                SaveAssetType(assetType);
                IAssetInitializer assetInitializer = null;
                // An explicit Initializer column wins; Type.GetType with true throws when the
                // class name cannot be resolved. Without one, the type takes the initializer
                // registered for its base, which is already known because bases are loaded
                // earlier.
                if ( !row.IsInitializerNull() )
                    assetInitializer = (IAssetInitializer)Activator.CreateInstance(Type.GetType(row.Initializer, true));
                else if ( baseAssetType != null )
                    assetInitializer = GetInitializer(baseAssetType);
                // Types with neither their own initializer nor an initialized base get no
                // initializer entry at all.
                if ( assetInitializer != null )
                    SaveInitializer(assetType, assetInitializer);
            }
            catch ( Exception ex )
            {
                // Any failure, including an unknown base or initializer class, is rethrown with
                // the asset type's name and the original exception as the inner one.
                throw new MetaLoadException(string.Format("Error loading AssetType '{0}'", row.Name), ex);
            }
        }

        private void LoadMetaAttributeDefinitions()
        {
            foreach ( MetaDataSet.AttributeDefinitionRow row in _meta.AttributeDefinition )
                LoadMetaAttributeDefinition(row);
        }

        /// <summary>
        /// Chooses the definition class for one AttributeDefinition row: Rank has its own path,
        /// custom rows take precedence over multivalue, and all others become core definitions
        /// picked by attribute type.
        /// </summary>
        private void LoadMetaAttributeDefinition(MetaDataSet.AttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                // Enum.Parse is case-sensitive here and throws on a name outside AttributeType,
                // which the catch below reports with the asset and attribute names.
                AttributeType attributeType = (AttributeType)Enum.Parse(typeof(AttributeType), row.AttributeType);
                AttributeDefinition attributeDefinition;
                switch ( attributeType )
                {
                    
                    case AttributeType.Rank:
                        // Rank definitions use fixed member tokens rather than the row name and
                        // ignore the row's required, read-only, custom and multivalue flags.
                        attributeDefinition = new RankAttributeDefinition(row.Name, assetType, "Rank", "Definition", "ID", "Order", row.IsBasic); 
                        assetType.AddAttributeDefinition(attributeDefinition);
                        // Rank is the only attribute type also registered as a backfill definition
                        // on its asset type.
                        assetType.RegisterBackfillAttributeDefinition(attributeDefinition);
                        break;
                    default:
                        // IsCustom is tested before IsMultivalue, so a row marked both goes down
                        // the custom path.
                        if ( row.IsCustom )
                            AddCustomAttribute(assetType, attributeType, row.Name, row.IsReadOnly, row.IsBasic);
                        else if (row.IsMultivalue)
                            AddMultivalueAttribute(assetType, attributeType, row.Name, row.IsReadOnly, row.IsBasic, row.NativeValue);
                        else
                        {

                            // Core definitions use the attribute name itself as member token,
                            // except Password, which builds its own below.
                            string memberToken = row.Name;
                            switch ( attributeType )
                            {
                                case AttributeType.State:
                                    attributeDefinition = new StateAttributeDefinition(row.Name, assetType, memberToken, row.IsBasic);
                                    break;
                                case AttributeType.Text:
                                    // NativeValue decides whether text is kept as a plain simple
                                    // definition or as the dedicated text definition class.
                                    if (row.NativeValue)
                                        attributeDefinition = new SimpleAttributeDefinition(row.Name, assetType, AttributeType.Text, row.IsRequired, row.IsReadOnly, null, null, null, null, memberToken, row.IsBasic);
                                    else
                                        attributeDefinition = new SimpleTextAttributeDefinition(row.Name, assetType, row.IsRequired, row.IsReadOnly, memberToken, row.IsBasic);
                                    break;
                                case AttributeType.LongText:
                                    attributeDefinition = new SimpleLongTextAttributeDefinition(row.Name, assetType, row.IsRequired, row.IsReadOnly, memberToken, row.IsBasic);
                                    break;
                                // Localizer tags and State attributes ignore the row's required
                                // and read-only flags.
                                case AttributeType.LocalizerTag:
                                    attributeDefinition = new SimpleLocalizerTagAttributeDefinition(row.Name, assetType, memberToken, row.IsBasic);
                                    break;
                                case AttributeType.Blob:
                                    attributeDefinition = new SimpleBlobAttributeDefinition(row.Name, assetType, row.IsRequired, row.IsReadOnly, memberToken, row.IsBasic);
                                    break;
                                case AttributeType.AssetType:
                                    attributeDefinition = new TypeAttributeDefinition(row.Name, assetType, row.IsRequired, row.IsReadOnly, memberToken, row.IsBasic);
                                    break;
                                case AttributeType.Password:
                                    // Passwords are stored as hashes under a token with "Hash"
                                    // appended, so an attribute named "Secret" maps to
                                    // "SecretHash".
                                    attributeDefinition = new HashedAttributeDefinition(row.Name, assetType, AttributeType.Password, row.IsRequired, row.IsReadOnly, null, null, null, null, row.Name + "Hash", row.IsBasic);
                                    break;
                                // Every other attribute type, for example Boolean or Numeric,
                                // falls through to a plain SimpleAttributeDefinition.
                                default:
                                    attributeDefinition = new SimpleAttributeDefinition(row.Name, assetType, attributeType, row.IsRequired, row.IsReadOnly, null, null, null, null, memberToken, row.IsBasic);
                                    break;
                            }
                            // Only this branch adds through AddCoreAttributeDefinition; custom,
                            // multivalue and Rank definitions go through AddAttributeDefinition.
                            assetType.AddCoreAttributeDefinition(attributeDefinition);
                        }
                        break;
                }
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading Attribute '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        /// <summary>
        /// Maps a custom attribute onto one of the shared custom value tables, keyed by the fixed
        /// ID, Value and Definition member tokens; the required flag is not passed, so custom
        /// attributes are built without it.
        /// </summary>
        private void AddCustomAttribute(AssetType assetType, AttributeType attributeType, string name, bool isReadOnly, bool isBasic)
        {
            AttributeDefinition attributeDefinition;
            string tableName = string.Empty;
            // First switch only picks the table; types with no custom table, such as Duration, go
            // to ThrowNotSupported.
            switch ( attributeType )
            {
                case AttributeType.Boolean:
                    tableName = "CustomBoolean";
                    break;
                case AttributeType.Numeric:
                    tableName = "CustomNumeric";
                    break;
                case AttributeType.Date:
                    tableName = "CustomDate";
                    break;
                case AttributeType.Text:
                    tableName = "CustomText";
                    break;
                case AttributeType.LongText:
                    tableName = "CustomLongText";
                    break;
                default:
                    ThrowNotSupported();
                    break;
            }
            string primaryKeyMemberToken = "ID";
            string valueMemberToken = "Value";
            string definitionMemberToken = "Definition";
            // Second switch picks the class: Text and LongText have their own, while Boolean,
            // Numeric and Date share CustomAttributeDefinition with the type passed in.
            switch ( attributeType )
            {
                case AttributeType.Text:
                    attributeDefinition = new CustomTextAttributeDefinition(name, assetType, isReadOnly, tableName, definitionMemberToken, primaryKeyMemberToken, valueMemberToken, isBasic, false);
                    break;
                case AttributeType.LongText:
                    attributeDefinition = new CustomLongTextAttributeDefinition(name, assetType, isReadOnly, tableName, definitionMemberToken, primaryKeyMemberToken, valueMemberToken, isBasic, false);
                    break;
                default:
                    attributeDefinition = new CustomAttributeDefinition(name, assetType, attributeType, isReadOnly, null, null, null, null, tableName, definitionMemberToken, primaryKeyMemberToken, valueMemberToken, isBasic, false);
                    break; 
            }

            assetType.AddAttributeDefinition(attributeDefinition);
        }

        /// <summary>
        /// Builds a multivalue definition whose member token is the asset type's token followed by
        /// the attribute name, for example token "Story" and name "Tags" give "StoryTags", with
        /// fixed ID and Value tokens.
        /// </summary>
        private void AddMultivalueAttribute(AssetType assetType, AttributeType attributeType, string name, bool isreadonly, bool isbasic, bool native)
        {
            switch ( attributeType )
            {
                // Numeric, Date, Duration, Opaque and LongInt share one definition class and
                // ignore the native flag.
                case AttributeType.Numeric:
                case AttributeType.Date:
                case AttributeType.Duration:
                case AttributeType.Opaque:
                case AttributeType.LongInt:
                    AttributeDefinition attributeDefinition = new MultivalueAttributeDefinition(name, assetType, attributeType, isreadonly,  isbasic,  assetType.Token + name, "ID", "Value");
                    assetType.AddAttributeDefinition(attributeDefinition);
                    break;
                case AttributeType.Text:
                    // Text is accepted only when the row asks for a native value; non-native text
                    // and every type not listed here go to ThrowNotSupported.
                    if ( native )
                    {
                        attributeDefinition = new MultiValueNativeStringAttributeDefinition(name, assetType, attributeType, isreadonly, isbasic, assetType.Token + name, "ID", "Value");
                        assetType.AddAttributeDefinition(attributeDefinition);
                    }
                    else
                        ThrowNotSupported();
                    break;
                default:

                    ThrowNotSupported();
                    break;
            }
        }

        private void LoadMetaCredentialsAttributeDefinitions()
        {
            foreach ( MetaDataSet.CredentialsAttributeDefinitionRow row in _meta.CredentialsAttributeDefinition )
                LoadMetaCredentialsAttributeDefinition(row);
        }

        /// <summary>
        /// Credentials attributes carry the row's attribute type and live on the Login token with
        /// the attribute name as member; they are added as private definitions.
        /// </summary>
        private void LoadMetaCredentialsAttributeDefinition(MetaDataSet.CredentialsAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                AttributeType attributeType = (AttributeType)Enum.Parse(typeof(AttributeType), row.AttributeType);
                string tokenName = row.Name;
                // tokenName is the row name, so the member token always equals the attribute name.
                AttributeDefinition attributeDefinition = new CredentialsAttributeDefinition(row.Name, assetType, attributeType, row.IsReadOnly, "Login", tokenName, row.IsBasic);
                assetType.AddPrivateAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading Attribute '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        private void LoadMetaPrincipalAttributeDefinitions()
        {
            foreach ( MetaDataSet.PrincipalAttributeDefinitionRow row in _meta.PrincipalAttributeDefinition )
                LoadMetaPrincipalAttributeDefinition(row);
        }

        private void LoadMetaPrincipalAttributeDefinition(MetaDataSet.PrincipalAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                // Principal rows always map to the Username member on Login, whatever the row's
                // name; only the name and basic flag come from the row.
                AttributeDefinition attributeDefinition = new UsernameAttributeDefinition(row.Name, assetType, "Login", "Username", row.IsBasic);
                assetType.AddPrivateAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading Attribute '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        private void LoadMetaPasswordAttributeDefinitions()
        {
            foreach ( MetaDataSet.PasswordAttributeDefinitionRow row in _meta.PasswordAttributeDefinition )
                LoadMetaPasswordAttributeDefinition(row);
        }

        private void LoadMetaPasswordAttributeDefinition(MetaDataSet.PasswordAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                // Password rows always map to the PasswordHash member on Login, independent of the
                // attribute name.
                AttributeDefinition attributeDefinition = new PasswordAttributeDefinition(row.Name, assetType, "Login", "PasswordHash", row.IsBasic);
                assetType.AddPrivateAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading Attribute '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        private void LoadMetaOneToManies()
        {
            foreach ( MetaDataSet.OneToManyRow row in _meta.OneToMany )
                LoadMetaOneToMany(row);
        }

        /// <summary>
        /// Builds a single-valued relation from the child asset to its parent and, when
        /// ReverseRelation is given, the matching multi-valued relation on the parent.
        /// </summary>
        private void LoadMetaOneToMany(MetaDataSet.OneToManyRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                AssetType parentAssetType = GetAssetType(row.ParentAsset);
                // Each filter column becomes null when absent; the reverse filters are only used
                // if a reverse relation is built below.
                string validValuesFilter = row.IsValidValuesFilterNull() ? null : row.ValidValuesFilter;
                string reverseValidValuesFilter = row.IsReverseValidValuesFilterNull() ? null : row.ReverseValidValuesFilter;
                string newValidValuesFilter = row.IsNewValidValuesFilterNull() ? null : row.NewValidValuesFilter;
                string newReverseValidValuesFilter = row.IsNewReverseValidValuesFilterNull() ? null : row.NewReverseValidValuesFilter;
                string quickValuesFilter = row.IsQuickValuesFilterNull() ? null : row.QuickValuesFilter;
                string reverseQuickValuesFilter = row.IsReverseQuickValuesFilterNull() ? null : row.ReverseQuickValuesFilter;
                string newQuickValuesFilter = row.IsNewQuickValuesFilterNull() ? null : row.NewQuickValuesFilter;
                // The new-reverse quick filter is read from the ReverseNewQuickValuesFilter
                // column, whose name orders the words differently from the local variable.
                string newReverseQuickValuesFilter = row.IsReverseNewQuickValuesFilterNull() ? null : row.ReverseNewQuickValuesFilter;

                if ( !row.IsCustom )
                {
                    // A relation named "Owner" is stored under the member token "OwnerID", which
                    // both directions share.
                    string relationTokenName = row.Name + "ID";
                    AttributeDefinition attributeDefinition = new SimpleRelationDefinition(row.Name, assetType, parentAssetType, row.IsReverseRelationNull() ? null : row.ReverseRelation, row.IsRequired, row.IsReadOnly, validValuesFilter, newValidValuesFilter, quickValuesFilter, newQuickValuesFilter, relationTokenName, row.IsBasic);
                    // The forward relation is added as a core definition; its reverse side on the
                    // parent is an ordinary definition.
                    assetType.AddCoreAttributeDefinition(attributeDefinition);
                    if ( !row.IsReverseRelationNull() )
                    {
                        AttributeDefinition parentAttributeDefinition = new MultiRelationDefinition(row.ReverseRelation, parentAssetType, assetType, row.Name, reverseValidValuesFilter, newReverseValidValuesFilter, reverseQuickValuesFilter, newReverseQuickValuesFilter, relationTokenName, row.ReverseIsBasic);
                        parentAssetType.AddAttributeDefinition(parentAttributeDefinition);
                    }
                }
                else
                {
                    // Custom one-to-many relations share the CustomRelation table with fixed
                    // primary, foreign and definition tokens; they take no required flag, and pass
                    // false where the many-to-many custom branch passes true.
                    string tableName = "CustomRelation";
                    string primaryKeyMemberToken = "PrimaryID";
                    string foreignKeyMemberToken = "ForeignID";
                    string definitionMemberToken = "Definition";
                    var attributeDefinition = new CustomRelationDefinition(row.Name, assetType, parentAssetType, row.IsReverseRelationNull() ? null : row.ReverseRelation, row.IsReadOnly, validValuesFilter, newValidValuesFilter, quickValuesFilter, newQuickValuesFilter, false, tableName, definitionMemberToken, primaryKeyMemberToken, foreignKeyMemberToken, row.IsBasic, false);
                    assetType.AddAttributeDefinition(attributeDefinition);
                    if ( !row.IsReverseRelationNull() )
                    {
                        // The reverse side is built from the forward definition itself rather than
                        // from the asset types and tokens.
                        AttributeDefinition parentAttributeDefinition = new CustomRelationDefinition(row.ReverseRelation, attributeDefinition, reverseValidValuesFilter, newReverseValidValuesFilter, reverseQuickValuesFilter, newReverseQuickValuesFilter, row.ReverseIsBasic);
                        parentAssetType.AddAttributeDefinition(parentAttributeDefinition);
                    }
                }
            }
            catch ( Exception exception )
            {
                throw new MetaLoadException(string.Format("Error loading OneToMany '{0}.{1}'", row.Asset, row.Name), exception);
            }
        }

        private void LoadMetaHierarchies()
        {
            foreach ( MetaDataSet.HierarchyRow row in _meta.Hierarchy )
                LoadMetaHierarchy(row);
        }

        /// <summary>
        /// Turns one Hierarchy row into a self-referential parent/children pair plus six derived
        /// traversal relations, all driven by one shared lineage handler.
        /// </summary>
        private void LoadMetaHierarchy(MetaDataSet.HierarchyRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                string parentValidValuesFilter = row.IsParentValidValuesFilterNull() ? null : row.ParentValidValuesFilter;
                string childValidValuesFilter = row.IsChildValidValuesFilterNull() ? null : row.ChildValidValuesFilter;
                string newParentValidValuesFilter = row.IsNewParentValidValuesFilterNull() ? null : row.NewParentValidValuesFilter;
                string newChildValidValuesFilter = row.IsNewChildValidValuesFilterNull() ? null : row.NewChildValidValuesFilter;
                string parentQuickValuesFilter = row.IsParentQuickValuesFilterNull() ? null : row.ParentQuickValuesFilter;
                string childQuickValuesFilter = row.IsChildQuickValuesFilterNull() ? null : row.ChildQuickValuesFilter;
                string newParentQuickValuesFilter = row.IsNewParentQuickValuesFilterNull() ? null : row.NewParentQuickValuesFilter;
                string newChildQuickValuesFilter = row.IsNewChildQuickValuesFilterNull() ? null : row.NewChildQuickValuesFilter;
                // With asset token "Story" and ParentRelation "Parent", the relation token is
                // "ParentID" and the handler name is "StoryParentHierarchy".
                string relationTokenName = row.ParentRelation + "ID";
                string lineageHandlerName = assetType.Token + row.ParentRelation + "Hierarchy";
                var lineageHandler = new LineageHandler("ID", relationTokenName, lineageHandlerName);
                // The handler is saved on the model and then shared by all eight definitions built
                // below, so they all read the same lineage.
                SaveLineageHandler(lineageHandler);
                // The parent relation is a core definition and knows the child relation's name;
                // the children relation is added as an ordinary definition and knows the parent's.
                var parentRelationDefinition = new ParentRelationDefinition(row.ParentRelation, assetType, row.ChildRelation, row.IsRequired, row.IsReadOnly, parentValidValuesFilter, newParentValidValuesFilter, parentQuickValuesFilter, newParentQuickValuesFilter, lineageHandler, row.ParentIsBasic);
                assetType.AddCoreAttributeDefinition(parentRelationDefinition);
                var childrenRelationDefinition = new ChildrenRelationDefinition(row.ChildRelation, assetType, row.ParentRelation, childValidValuesFilter, newChildValidValuesFilter, childQuickValuesFilter, newChildQuickValuesFilter, lineageHandler, row.ChildIsBasic);
                assetType.AddAttributeDefinition(childrenRelationDefinition);
                // Upward traversals: MeAndUp includes the asset itself at unlimited depth, AndUp
                // excludes itself at unlimited depth, and AndMe includes itself with depth 1; each
                // names its matching downward relation.
                AttributeDefinition allAncestorsIncludingSelfMetaDataReferences = new AllParentsRelationDefinition(parentRelationDefinition.MeAndUpName, assetType, assetType, childrenRelationDefinition.MeAndDownName, lineageHandler, true, int.MaxValue, false);
                assetType.AddAttributeDefinition(allAncestorsIncludingSelfMetaDataReferences);
                AttributeDefinition allAncestorsExcludingSelfMetaDataReference = new AllParentsRelationDefinition(parentRelationDefinition.AndUpName, assetType, assetType, childrenRelationDefinition.AndDownName, lineageHandler, false, int.MaxValue, false);
                assetType.AddAttributeDefinition(allAncestorsExcludingSelfMetaDataReference);
                AttributeDefinition selfMetaDataReference = new AllParentsRelationDefinition(parentRelationDefinition.AndMeName, assetType, assetType, childrenRelationDefinition.AndMeName, lineageHandler, true, 1, false);
                assetType.AddAttributeDefinition(selfMetaDataReference);
                // Downward traversals mirror the upward ones: MeAndDown with self and unlimited
                // depth, AndDown without self, and AndMe with self and depth 1, each paired with
                // its upward counterpart name.
                AttributeDefinition allAncestorsIncludingSelf = new AllChildrenRelationDefinition(childrenRelationDefinition.MeAndDownName, assetType, assetType, parentRelationDefinition.MeAndUpName, lineageHandler, true, int.MaxValue, false);
                assetType.AddAttributeDefinition(allAncestorsIncludingSelf);
                AttributeDefinition allAncestorsExcludingSelf = new AllChildrenRelationDefinition(childrenRelationDefinition.AndDownName, assetType, assetType, parentRelationDefinition.AndUpName, lineageHandler, false, int.MaxValue, false);
                assetType.AddAttributeDefinition(allAncestorsExcludingSelf);
                AttributeDefinition self = new AllChildrenRelationDefinition(childrenRelationDefinition.AndMeName, assetType, assetType, parentRelationDefinition.AndMeName, lineageHandler, true, 1, false);
                assetType.AddAttributeDefinition(self);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading Hierarchy '{0}.{1}'", row.Asset, row.ParentRelation), ex);
            }
        }

        private void LoadMetaManyToManies()
        {
            foreach ( MetaDataSet.ManyToManyRow row in _meta.ManyToMany )
                LoadMetaManyToMany(row);
        }

        /// <summary>
        /// Picks one of three relation kinds from the IsCustom flag and whether ACLMask is set; a
        /// custom row with a mask is rejected.
        /// </summary>
        private void LoadMetaManyToMany(MetaDataSet.ManyToManyRow row)
        {
            try
            {
                AssetType assetType1 = GetAssetType(row.Asset1);
                AssetType assetType2 = GetAssetType(row.Asset2);
                string validValuesFilter = row.IsValidValuesFilterNull() ? null : row.ValidValuesFilter;
                string reverseValidValuesFilter = row.IsReverseValidValuesFilterNull() ? null : row.ReverseValidValuesFilter;
                string newValidValuesFilter = row.IsNewValidValuesFilterNull() ? null : row.NewValidValuesFilter;
                string newReverseValidValuesFilter = row.IsNewReverseValidValuesFilterNull() ? null : row.NewReverseValidValuesFilter;
                string quickValuesFilter = row.IsQuickValuesFilterNull() ? null : row.QuickValuesFilter;
                string reverseQuickValuesFilter = row.IsReverseQuickValuesFilterNull() ? null : row.ReverseQuickValuesFilter;
                string newQuickValuesFilter = row.IsNewQuickValuesFilterNull() ? null : row.NewQuickValuesFilter;
                string newReverseQuickValuesFilter = row.IsReverseNewQuickValuesFilterNull() ? null : row.ReverseNewQuickValuesFilter;

                // Plain many-to-many: not custom and no ACL mask.
                if ( !row.IsCustom && row.IsACLMaskNull())
                {
                    // The property name is built from the row's asset and relation names, not from
                    // tokens, so asset "Story" and relation "Owners" give "StoryOwners".
                    string propertyName = row.Asset1 + row.Relation1;
                    // Key tokens get "1" and "2" suffixes only when both ends are the same asset
                    // type: Story to Story gives "StoryID1" and "StoryID2", Story to Member gives
                    // "StoryID" and "MemberID".
                    string primaryKeyMemberToken1 = assetType1.Token + "ID" + (assetType1 == assetType2 ? "1" : string.Empty);
                    string primaryKeyMemberToken2 = assetType2.Token + "ID" + (assetType1 == assetType2 ? "2" : string.Empty);
                    var attributeDefinition = new MultiMultiRelationDefinition(
                        row.Relation1,
                        assetType1,
                        assetType2,
                        row.IsRelation2Null() ? null : row.Relation2,
                        validValuesFilter,
                        newValidValuesFilter,
                        quickValuesFilter,
                        newQuickValuesFilter,
                        propertyName,
                        primaryKeyMemberToken1,
                        primaryKeyMemberToken2,
                        row.IsBasic, 
                        row.IsAssetHistory,
                        row.IsAssetHistory2,
                        row.IsActivityStream,
                        row.IsActivityStream2);
                    // The forward relation always goes on the first asset; the reverse is added to
                    // the second only when Relation2 is set, built from the forward definition
                    // with the reverse filters and IsBasic2.
                    assetType1.AddAttributeDefinition(attributeDefinition);
                    if ( !row.IsRelation2Null() )
                    {
                        var otherAttributeDefinition = new MultiMultiRelationDefinition(
                            reverseValidValuesFilter,
                            newReverseValidValuesFilter,
                            reverseQuickValuesFilter,
                            newReverseQuickValuesFilter,
                            attributeDefinition, row.IsBasic2);
                        assetType2.AddAttributeDefinition(otherAttributeDefinition);
                    }
                }
                else if (!row.IsACLMaskNull() && !row.IsCustom) 
                {
                    // ACL relations always use the fixed property name "EffectiveACL" and carry
                    // the row's mask; the key tokens follow the same suffix rule as plain
                    // relations.
                    string propertyName = "EffectiveACL";
                    string primaryKeyMemberToken1 = assetType1.Token + "ID" + (assetType1 == assetType2 ? "1" : string.Empty);
                    string primaryKeyMemberToken2 = assetType2.Token + "ID" + (assetType1 == assetType2 ? "2" : string.Empty);
                    var attributeDefinition = new ACLRelationDefinition(row.Relation1, assetType1, 
                        assetType2, row.IsRelation2Null() ? null : row.Relation2, validValuesFilter, newValidValuesFilter, 
                        quickValuesFilter, newQuickValuesFilter, propertyName, 
                        primaryKeyMemberToken1, primaryKeyMemberToken2, row.ACLMask, row.IsBasic, 
                        row.IsAssetHistory, row.IsAssetHistory2, row.IsActivityStream, row.IsActivityStream2);
                    assetType1.AddAttributeDefinition(attributeDefinition);
                    if (!row.IsRelation2Null())
                    {
                        var otherAttributeDefinition = new ACLRelationDefinition(reverseValidValuesFilter, newReverseValidValuesFilter, 
                            reverseQuickValuesFilter, newReverseQuickValuesFilter, attributeDefinition, row.IsBasic2);
                        assetType2.AddAttributeDefinition(otherAttributeDefinition);
                    }
                }
                else if (row.IsCustom && row.IsACLMaskNull())
                {
                    // Custom many-to-many relations use the shared CustomRelation table, are
                    // always built with read-only false, and pass true where the one-to-many
                    // custom branch passes false.
                    string tableName = "CustomRelation";
                    string primaryKeyMemberToken = "PrimaryID";
                    string foreignKeyMemberToken = "ForeignID";
                    string definitionMemberToken = "Definition";
                    var attributeDefinition = new CustomRelationDefinition(row.Relation1, assetType1, assetType2, row.IsRelation2Null() ? null : row.Relation2, false, validValuesFilter, newValidValuesFilter, quickValuesFilter, newQuickValuesFilter, true, tableName, definitionMemberToken, primaryKeyMemberToken, foreignKeyMemberToken, row.IsBasic, false);
                    assetType1.AddAttributeDefinition(attributeDefinition);
                    if ( !row.IsRelation2Null() )
                    {
                        var otherAttributeDefinition = new CustomRelationDefinition(row.Relation2, attributeDefinition, reverseValidValuesFilter, newReverseValidValuesFilter, reverseQuickValuesFilter, newReverseQuickValuesFilter, row.IsBasic2);
                        assetType2.AddAttributeDefinition(otherAttributeDefinition);
                    }
                }
                else
                {
                    // This throw sits inside the try, so the catch below wraps it again in a
                    // MetaLoadException naming the asset and relation.
                    throw new MetaLoadException("Do not support Custom ACL relation");
                }
            }
            catch ( Exception exception )
            {
                throw new MetaLoadException(string.Format("Error loading ManyToMany '{0}{1}'", row.Asset1, row.Relation1), exception);
            }
        }

        private void LoadMetaUpdateSecurityChecks()
        {
            foreach ( MetaDataSet.UpdateSecurityCheckAttributeDefinitionRow row in _meta.UpdateSecurityCheckAttributeDefinition )
                LoadMetaUpdateSecurityCheck(row);
        }

        /// <summary>
        /// Adds a named update security check to its asset type; only the name and basic flag come
        /// from the row.
        /// </summary>
        private void LoadMetaUpdateSecurityCheck(MetaDataSet.UpdateSecurityCheckAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                AttributeDefinition attributeDefinition = new UpdateSecurityCheckAttributeDefinition(row.Name, assetType, row.IsBasic);
                assetType.AddAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading UpdateSecurityCheck '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        private void LoadMetaExecuteSecurityChecks()
        {
            foreach ( MetaDataSet.ExecuteSecurityCheckAttributeDefinitionRow row in _meta.ExecuteSecurityCheckAttributeDefinition )
                LoadMetaExecuteSecurityCheck(row);
        }

        /// <summary>
        /// Instantiates the row's calculation class, which must yield a Boolean, and wraps it as an
        /// execute security check bound to the named operation.
        /// </summary>
        private void LoadMetaExecuteSecurityCheck(MetaDataSet.ExecuteSecurityCheckAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                // Type.GetType with true throws when the class name cannot be resolved, and the
                // cast throws if the class does not implement IAttributeCalculation.
                Type type = Type.GetType(row.Calculation, true);
                var calculation = (IAttributeCalculation)Activator.CreateInstance(type);
                // The result type is checked before Initialize is called, so a calculation with
                // any other result type is rejected without being initialized.
                if ( calculation.ResultType != AttributeType.Boolean )
                    throw new MetaLoadException(string.Format("Execution validator calculation '{2}' for '{0}.{1}' must have Boolean return type", row.Asset, row.Name, row.Calculation));
                string parameter = null;
                if ( !row.IsParameterNull() )
                    parameter = row.Parameter;
                // The calculation receives this model, its asset type and the optional parameter
                // string, with null when the column is empty.
                calculation.Initialize(this, assetType, parameter);
                AttributeDefinition attributeDefinition = new ExecuteSecurityCheckAttributeDefinition(row.Name, assetType, row.OperationName, calculation, row.IsBasic);
                assetType.AddAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading ExecuteSecurityCheck '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        private void LoadMetaAssetNumberAttributeDefinitions()
        {
            foreach ( MetaDataSet.AssetNumberAttributeDefinitionRow row in _meta.AssetNumberAttributeDefinition )
                LoadMetaAssetNumberAttributeDefinition(row);
        }


        /// <summary>
        /// The asset number is always named "Number" and mapped to the Number and AssetType
        /// members; only the asset and basic flag come from the row.
        /// </summary>
        private void LoadMetaAssetNumberAttributeDefinition(MetaDataSet.AssetNumberAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                const string memberToken = "Number";
                const string typeMemberToken = "AssetType";
                AttributeDefinition attributeDefinition = new AssetNumberAttributeDefinition("Number", assetType, memberToken, typeMemberToken, row.IsBasic);
                assetType.AddCoreAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading AssetNumberAttributeDefinition '{0}.Number'", row.Asset), ex);
            }
        }

        private void LoadMetaSyntheticAttributeDefinitions()
        {
            foreach ( MetaDataSet.SyntheticAttributeDefinitionRow row in _meta.SyntheticAttributeDefinition )
                LoadMetaSyntheticAttributeDefinition(row);
        }

        /// <summary>
        /// Like execute security checks, the calculation class is created and initialized from the
        /// row, but any result type is accepted.
        /// </summary>
        private void LoadMetaSyntheticAttributeDefinition(MetaDataSet.SyntheticAttributeDefinitionRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                Type type = Type.GetType(row.Calculation, true);
                var calculation = (IAttributeCalculation)Activator.CreateInstance(type);
                string parameter = null;
                if ( !row.IsParameterNull() )
                    parameter = row.Parameter;
                calculation.Initialize(this, assetType, parameter);
                AttributeDefinition attributeDefinition = new SyntheticAttributeDefinition(row.Name, assetType, calculation, row.IsBasic);
                assetType.AddAttributeDefinition(attributeDefinition);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading SyntheticAttributeDefinition '{0}.{1}'", row.Asset, row.Name), ex);
            }
        }

        private void LoadMetaOverrides()
        {
            foreach ( MetaDataSet.OverrideRow row in _meta.Override )
                LoadMetaOverride(row);
        }

        /// <summary>
        /// Applies each override column that is present to the named attribute on the asset type; a
        /// single row can override several aspects at once, and absent columns leave that aspect
        /// untouched.
        /// </summary>
        private void LoadMetaOverride(MetaDataSet.OverrideRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);

                // The IsIsRequiredNull-style names come from columns whose own names start with
                // "Is", so they test for a missing IsRequired value rather than a false one.
                if ( !row.IsIsRequiredNull() )
                {
                    assetType.OverrideIsRequired(row.AttributeDefinition, row.IsRequired);
                }

                if ( !row.IsIsReadOnlyNull() )
                {
                    assetType.OverrideIsReadOnly(row.AttributeDefinition, row.IsReadOnly);
                }

                if ( !row.IsValidValuesFilterNull() )
                {
                    assetType.OverrideValidValuesFilter(row.AttributeDefinition, row.ValidValuesFilter);
                }

                if ( !row.IsCalculationNull() )
                {
                    // A calculation override is created, initialized with this model, the asset
                    // type and the optional parameter, and only then handed to the asset type.
                    Type type = Type.GetType(row.Calculation, true);
                    var calculation = (IAttributeCalculation)Activator.CreateInstance(type);
                    string parameter = null;
                    if ( !row.IsParameterNull() )
                        parameter = row.Parameter;
                    calculation.Initialize(this, assetType, parameter);
                    assetType.OverrideCalculation(row.AttributeDefinition, calculation);
                }

                if ( !row.IsRelatedAssetNull() )
                {
                    // The related asset is resolved by name, so an unknown asset type fails the
                    // row and is reported through the catch below.
                    assetType.OverrideRelatedAsset(row.AttributeDefinition, GetAssetType(row.RelatedAsset));
                }

                if ( !row.IsOrderByAttributeNull() )
                {
                    assetType.OverrideOrderByAttribute(row.AttributeDefinition, row.OrderByAttribute);
                }

                if ( !row.IsIsBasicNull() )
                {
                    assetType.OverrideIsBasic(row.AttributeDefinition, row.IsBasic);
                }
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error overriding Attribute '{0}.{1}'", row.Asset, row.AttributeDefinition), ex);
            }
        }

        private void LoadMetaDefaultRules()
        {
            foreach ( MetaDataSet.DefaultRuleRow row in _meta.DefaultRule )
                LoadMetaDefaultRule(row);
        }

        /// <summary>
        /// Creates a default-rule instance from the row's class name, initializes it and attaches
        /// it to one attribute definition found by name across the model.
        /// </summary>
        private void LoadMetaDefaultRule(MetaDataSet.DefaultRuleRow row)
        {
            try
            {
                Type type = Type.GetType(row.Class, true);
                var rule = (IDefaultRule)Activator.CreateInstance(type);
                // Without a Name column the rule is named after the class's short type name, for
                // example "FooRule" for a class named that; the error message below still prints
                // "[no name]".
                string name = row.IsNameNull() ? type.Name : row.Name;
                string initializer = row.IsInitializerNull() ? null : row.Initializer;
                rule.Initialize(this, name, initializer);
                // The lookup is model-wide through GetAttributeDefinition, unlike operations and
                // events, which look up through a specific asset type.
                AttributeDefinition attributeDefinition = GetAttributeDefinition(row.AttributeDefinition);
                attributeDefinition.DefaultRule = rule;
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading DefaultRule {0} ({1})", row.IsNameNull() ? "[no name]" : row.Name, row.Class), ex);
            }
        }

        private void LoadMetaBusinessRules()
        {
            foreach ( MetaDataSet.BusinessRuleRow row in _meta.BusinessRule )
                LoadMetaBusinessRule(row);
        }

        /// <summary>
        /// Creates one business-rule instance and attaches that same instance to every target
        /// listed in OnInsert and OnUpdate, so a rule listed on several targets is shared between
        /// them.
        /// </summary>
        private void LoadMetaBusinessRule(MetaDataSet.BusinessRuleRow row)
        {
            try
            {
                Type type = Type.GetType(row.Class, true);
                var rule = (IBusinessRuleBase)Activator.CreateInstance(type);
                // Unlike default rules, a missing name stays null rather than falling back to the
                // type name.
                string name = row.IsNameNull() ? null : row.Name;
                string initializer = row.IsInitializerNull() ? null : row.Initializer;
                rule.Initialize(this, name, initializer);
                if ( !row.IsOnInsertNull() )
                {
                    // Entries are split on commas without trimming; each is first tried as an
                    // asset type, and only if LookupAssetType returns null is it resolved as an
                    // attribute definition.
                    string[] onInsert = row.OnInsert.Split(',');
                    foreach ( string s in onInsert )
                    {
                        AssetType assetType = LookupAssetType(s);
                        if ( assetType != null )
                        {
                            // An asset-type target gets the rule as an insert rule on the whole
                            // type; an attribute target gets it on that single definition.
                            assetType.AddInsertRule(rule);
                        }
                        else
                        {
                            AttributeDefinition attributeDefinition = GetAttributeDefinition(s);
                            attributeDefinition.AddInsertRule(rule);
                        }
                    }
                }
                if ( !row.IsOnUpdateNull() )
                {
                    // Update targets are resolved the same way as insert targets, so a rule listed
                    // in both columns is added to both lists.
                    string[] onUpdate = row.OnUpdate.Split(',');
                    foreach ( string s in onUpdate )
                    {
                        AssetType assetType = LookupAssetType(s);
                        if ( assetType != null )
                        {
                            assetType.AddUpdateRule(rule);
                        }
                        else
                        {
                            AttributeDefinition attributeDefinition = GetAttributeDefinition(s);
                            attributeDefinition.AddUpdateRule(rule);
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading BusinessRule {0} ({1})", row.IsNameNull() ? "[no name]" : row.Name, row.Class), ex);
            }
        }

        private void LoadMetaOperations()
        {
            foreach ( MetaDataSet.OperationRow row in _meta.Operation )
                LoadMetaOperation(row);
        }

        /// <summary>
        /// Builds an operation from the row's implementation class, tells the executor which model
        /// it belongs to, and attaches it with its validator and execute rights to the asset type.
        /// </summary>
        private void LoadMetaOperation(MetaDataSet.OperationRow row)
        {
            try
            {
                AssetType assetType = GetAssetType(row.Asset);
                var operation = (IOperationExecutor)Activator.CreateInstance(Type.GetType(row.Implementation, true));
                operation.MetaModel = this;
                // The validator is looked up on this asset type by name, which can find any
                // definition added earlier in the rebuild, including execute security checks.
                var validator = assetType.GetAttributeDefinition(row.Validator);
                var executeRights = new NamedBitCollection();
                // Empty rights or privilege columns leave empty collections rather than null.
                if ( !row.IsExecuteRightsNull() )
                    executeRights.FromToken(row.ExecuteRights, LookupRight);
                var executePrivileges = new NamedBitCollection();
                if ( !row.IsExecutePrivilegesNull() )
                    executePrivileges.FromToken(row.ExecutePrivileges, LookupPrivilege);
                var meta = new Operation(row.Name, assetType, operation, validator, executeRights, executePrivileges);
                assetType.AddOperation(meta);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading Operation {0}/{1}", row.Asset, row.Name), ex);
            }
        }

        /// <summary>
        /// Loads the five event tables in a fixed order; these loaders have no try/catch, so a bad
        /// row propagates its original exception without a MetaLoadException wrapper.
        /// </summary>
        private void LoadMetaEventDefinitions()
        {
            foreach ( MetaDataSet.AssetCreatedEventDefinitionRow row in _meta.AssetCreatedEventDefinition )
                LoadAssetCreatedEventDefinition(row);
            foreach ( MetaDataSet.OperationExecutedEventDefinitionRow row in _meta.OperationExecutedEventDefinition )
                LoadOperationExecutedEventDefinition(row);
            foreach ( MetaDataSet.AttributeChangedEventDefinitionRow row in _meta.AttributeChangedEventDefinition )
                LoadAttributeChangedEventDefinition(row);
            foreach ( MetaDataSet.AttributeAddedEventDefinitionRow row in _meta.AttributeAddedEventDefinition )
                LoadAttributeAddedEventDefinition(row);
            foreach ( MetaDataSet.AttributeRemovedEventDefinitionRow row in _meta.AttributeRemovedEventDefinition )
                LoadAttributeRemovedEventDefinition(row);
        }

        /// <summary>
        /// An asset-created event is hooked in as an insert rule on the whole asset type, then
        /// registered on the model and on the type.
        /// </summary>
        private void LoadAssetCreatedEventDefinition(MetaDataSet.AssetCreatedEventDefinitionRow row)
        {
            AssetType assetType = GetAssetType(row.AssetType);
            EventDefinitions.AssetCreatedEventDefinition eventDefinition = new EventDefinitions.AssetCreatedEventDefinition(row.Name, assetType);
            assetType.AddInsertRule(eventDefinition);
            SaveEventDefinition(eventDefinition);
            assetType.AddEventDefinition(eventDefinition);
        }

        /// <summary>
        /// The trigger names an operation already added by LoadMetaOperations; the event is
        /// attached to that operation rather than to any rule list.
        /// </summary>
        private void LoadOperationExecutedEventDefinition(MetaDataSet.OperationExecutedEventDefinitionRow row)
        {
            AssetType assetType = GetAssetType(row.AssetType);
            Operation operation = assetType.GetOperation(row.Trigger);
            EventDefinitions.OperationExecutedEventDefinition eventDefinition = new EventDefinitions.OperationExecutedEventDefinition(row.Name, operation);
            operation.AddEventDefinition(eventDefinition);
            SaveEventDefinition(eventDefinition);
            assetType.AddEventDefinition(eventDefinition);
        }

        /// <summary>
        /// Attribute-changed events are added to both the insert and update rules of their trigger
        /// attribute, so they are consulted on creation as well as on later changes.
        /// </summary>
        private void LoadAttributeChangedEventDefinition(MetaDataSet.AttributeChangedEventDefinitionRow row)
        {
            AssetType assetType = GetAssetType(row.AssetType);
            AttributeDefinition trigger = assetType.GetAttributeDefinition(row.Trigger);
            EventDefinitions.AttributeChangedEventDefinition eventDefinition = new EventDefinitions.AttributeChangedEventDefinition(row.Name, trigger);
            trigger.AddInsertRule(eventDefinition);
            trigger.AddUpdateRule(eventDefinition);
            SaveEventDefinition(eventDefinition);
            assetType.AddEventDefinition(eventDefinition);
        }

        /// <summary>
        /// Attribute-added events hook into the trigger's insert and update rules in the same way
        /// as attribute-changed events.
        /// </summary>
        private void LoadAttributeAddedEventDefinition(MetaDataSet.AttributeAddedEventDefinitionRow row)
        {
            AssetType assetType = GetAssetType(row.AssetType);
            AttributeDefinition trigger = assetType.GetAttributeDefinition(row.Trigger);
            EventDefinitions.AttributeAddedEventDefinition eventDefinition = new EventDefinitions.AttributeAddedEventDefinition(row.Name, trigger);
            trigger.AddInsertRule(eventDefinition);
            trigger.AddUpdateRule(eventDefinition);
            SaveEventDefinition(eventDefinition);
            assetType.AddEventDefinition(eventDefinition);
        }

        /// <summary>
        /// Attribute-removed events are also wired into both the insert and update rules of the
        /// trigger.
        /// </summary>
        private void LoadAttributeRemovedEventDefinition(MetaDataSet.AttributeRemovedEventDefinitionRow row)
        {
            AssetType assetType = GetAssetType(row.AssetType);
            AttributeDefinition trigger = assetType.GetAttributeDefinition(row.Trigger);
            EventDefinitions.AttributeRemovedEventDefinition eventDefinition = new EventDefinitions.AttributeRemovedEventDefinition(row.Name, trigger);
            trigger.AddInsertRule(eventDefinition);
            trigger.AddUpdateRule(eventDefinition);
            SaveEventDefinition(eventDefinition);
            assetType.AddEventDefinition(eventDefinition);
        }

        private void LoadMetaPrimaryRelations()
        {
            foreach ( MetaDataSet.PrimaryRelationRow row in _meta.PrimaryRelation )
                LoadMetaPrimaryRelation(row);
        }

        /// <summary>
        /// Resolves both asset types by name and saves the named relation between them; a missing
        /// type is reported with both names.
        /// </summary>
        private void LoadMetaPrimaryRelation(MetaDataSet.PrimaryRelationRow row)
        {
            try
            {
                AssetType from = GetAssetType(row.From);
                AssetType to = GetAssetType(row.To);
                SavePrimaryRelation(@from, to, row.Relation);
            }
            catch ( Exception ex )
            {
                throw new MetaLoadException(string.Format("Error loading PrimaryRelation {0}/{1}", row.From, row.To), ex);
            }
        }
    }
}
