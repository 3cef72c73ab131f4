/*
 * Changes attribute visibility settings by building a batch of statements and running it against
 * the data store. Each batch includes a security check on the acting user. For a specific scope it
 * also includes a check that throws a violation when the scope's scheme is inherited from an
 * ancestor. Scheme IDs are looked up from the scope inside the batch and stored in batch
 * variables, which the write statements then use. After each public change runs, the shared
 * VizConfigReference is invalidated.
 */
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Meta.Rules;
using ElviRa.Relational;

namespace ElviRa.Visibility
{
    public class VizConfigUpdater : IVizConfigUpdater
    {
        private readonly VizConfigReference _reference;
        private readonly IDataStore _dataStore;
        private readonly IServices _services;

        private readonly long _privileges;
        private readonly long _rights;

        public VizConfigUpdater(VizConfigReference reference, IDataStore dataStore, IServices services, IMetaModel meta)
        {
            this._reference = reference;
            this._dataStore = dataStore;
            this._services = services;

            // The ManageConfig masks are read once here. The privilege mask guards changes with no
            // scope, and the rights mask guards changes to a particular scope.
            this._privileges = meta.Privileges("ManageConfig").Mask;
            this._rights = meta.Rights("ManageConfig").Mask;
        }

        private int InstigatorID
        {
            // The logged-in member's key, cast to int, is passed as the instigator to every
            // security check.
            get { return (int)_services.LoggedIn.Key; }
        }

        public void SetVisiblity(int? scopeID, string attributeDefinitionToken, bool setVisible)
        {
            var batch = SetVisibilityBatch(scopeID, attributeDefinitionToken, setVisible, InstigatorID);
            _dataStore.Execute(batch);
            InvalidateData();
        }

        /// <summary>
        /// changes maps each scope ID to attribute definition tokens and their new visibility, and
        /// all of them are applied in one batch.
        /// </summary>
        public void SetVisiblity(Dictionary<int, Dictionary<string, bool>> changes)
        {
            var batch = SetVisibilityBatch(changes, InstigatorID);
            _dataStore.Execute(batch);
            InvalidateData();
        }

        /// <summary>
        /// Sets IsVisible on every stored row for this attribute definition, whatever its scheme,
        /// under the privilege check used for changes with no scope.
        /// </summary>
        public void ResetVisiblity(string attributeDefinitionToken, bool setVisible)
        {
            var update = new UpdateStatement("AttributeDefinitionVisibility");
            update.Key("AttributeDefinition", attributeDefinitionToken);
            update.Update("IsVisible", setVisible);
            var batch = new Batch();
            batch.Statements.Add(SecurityCheck(null, InstigatorID));
            batch.Statements.Add(update);
            _dataStore.Execute(batch);
            InvalidateData();
        }

        private Batch SetVisibilityBatch(int? scopeID, string attributeDefinitionToken, bool setVisible, int instigatorID)
        {
            var batch = new Batch();
            batch.Statements.Add(SecurityCheck(scopeID, instigatorID));
            // With a null scopeID this check is null and the scheme expression is a null
            // expression, so the write targets the row with no scheme.
            batch.Statements.Add(RootOfSchemeCheck(scopeID));

            var scheme = GetSchemeFromScope(batch, scopeID, "scheme");
            batch.Statements.Add((Statement)SetVisibility(scheme, attributeDefinitionToken, setVisible));

            return batch;
        }

        private Batch SetVisibilityBatch(Dictionary<int, Dictionary<string, bool>> changes, int instigatorID)
        {
            var batch = new Batch();
            foreach (var scope in changes)
            {
                var scopeID = scope.Key;
                var attributeVisibilities = scope.Value;

                // Each scope gets its own variable name, so scope 5 uses scheme_5 and variables
                // for several scopes do not clash in one batch.
                var scheme = GetSchemeFromScope(batch, scopeID, string.Format("scheme_{0}", scopeID));

                batch.Statements.Add(SecurityCheck(scopeID, instigatorID));
                batch.Statements.Add(RootOfSchemeCheck(scopeID));

                foreach (var attributeVisibility in attributeVisibilities)
                {
                    batch.Statements.Add((Statement)SetVisibility(scheme, attributeVisibility.Key, attributeVisibility.Value));
                }
            }
            return batch;
        }

        public void CopySchemeVisibilities(Oid fromScheme, Oid toScheme, Oid toScope)
        {
            var batch = CopySchemeVisibilitiesBatch((int)fromScheme.Key, (int)toScheme.Key, (int)toScope.Key, InstigatorID);
            _dataStore.Execute(batch);
            InvalidateData();
        }

        private Batch CopySchemeVisibilitiesBatch(int fromSchemeID, int toSchemeId, int toScopeID, int instigatorID)
        {
            var fromScheme = Expression.Literal(fromSchemeID, System.Data.DbType.Int32);

            var batch = new Batch();
            batch.Statements.Add(SecurityCheck(toScopeID, instigatorID));
            batch.Statements.Add(RootOfSchemeCheck(toScopeID));
            // The target scheme is resolved from the checked scope inside the batch.
            var toScheme = GetSchemeFromScope(batch, toScopeID, "scheme");
            // The delete runs before the insert, so the target scheme ends up holding only the
            // source scheme's rows and none of its old ones.
            batch.Statements.Add(DeleteVisibilities(toScheme));
            batch.Statements.Add(CopyVisibilities(fromScheme, toScheme));

            return batch;
        }

        public void ClearVisibilities(int scopeID)
        {
            var batch = ClearVisibilitiesBatch(scopeID, InstigatorID);
            _dataStore.Execute(batch);
            InvalidateData();
        }

        /// <summary>
        /// Removes every visibility row of the scope's scheme after the same two checks used when
        /// setting visibility.
        /// </summary>
        private Batch ClearVisibilitiesBatch(int scopeID, int instigatorID)
        {
            var batch = new Batch();
            batch.Statements.Add(SecurityCheck(scopeID, instigatorID));
            batch.Statements.Add(RootOfSchemeCheck(scopeID));

            var scheme = GetSchemeFromScope(batch, scopeID, "scheme");
            batch.Statements.Add(DeleteVisibilities(scheme));

            return batch;
        }

        private void InvalidateData()
        {
            _reference.Invalidate();
        }

        /// <summary>
        /// Throws InheritedSchemeNotEditable when any current ancestor of the scope (Distance &gt;
        /// 0, AuditEnd null) has the same SchemeID. Example: scope 7 on scheme 3 under scope 2,
        /// also on scheme 3, fails; if scope 2 uses scheme 1, it passes. A null scopeID returns
        /// null.
        /// </summary>
        private static Statement RootOfSchemeCheck(int? scopeID)
        {
            if (!scopeID.HasValue) return null;

            var select = new SimpleSelectStatement() { };
            var me = select.From("Scope_Now", "Me");
            me.OnFieldEqual("ID", scopeID.Value);
            var ancestor = me.Join("ScopeParentHierarchy", "H");
            ancestor.OnFieldsEqual("DescendantID", "ID");
            ancestor.On(ancestor["Distance"] > 0);
            ancestor.OnFieldIsNull("AuditEnd");
            var parent = ancestor.Join("Scope_Now", "A");
            parent.OnFieldsEqual("ID", "AncestorID");
            select.WhereEqual(parent["SchemeID"], me["SchemeID"]);
            var exists = Predicate.Exists(select);
            var violation = new ThrowStatement("Violation'InheritedSchemeNotEditable");
            return new IfStatement(exists, violation);
        }


        /// <summary>
        /// A null scope is a global change and needs the privilege; any other scope needs the
        /// rights on that scope.
        /// </summary>
        private Statement SecurityCheck(int? scopeID, int instigatorID)
        {
            return scopeID == null
                ? CreatePrivilegeCheckStatement(instigatorID, _privileges)
                : CreateRightsCheckStatement(instigatorID, scopeID.Value, _rights);
        }

        private static Statement CreateRightsCheckStatement(int instigatorID, int scopeID, long rights)
        {
            return AssertRightsRule.CreateRightsCheck(instigatorID, scopeID, rights, "Violation'Security'InsufficientRights");
        }


        private static Statement CreatePrivilegeCheckStatement(int instigatorID, long privileges)
        {
            return AssertPrivilegesRule.CreatePrivilegeCheck(instigatorID, privileges, "Violation'Security'InsufficientPrivileges");
        }

        /// <summary>
        /// Upserts the row keyed by attribute definition and sets IsVisible; the overload below
        /// adds SchemeID to the key.
        /// </summary>
        private static IUpdateStatement SetVisibility(string attributeDefinitionToken, bool setVisible)
        {
            var statement = new UpdateOrInsertStatement("AttributeDefinitionVisibility");
            statement.Key("AttributeDefinition", attributeDefinitionToken);
            statement.Update("IsVisible", setVisible);
            return statement;
        }

        private static IUpdateStatement SetVisibility(Expression scheme, string attributeDefinitionToken, bool setVisible)
        {
            var statement = SetVisibility(attributeDefinitionToken, setVisible);
            statement.Key("SchemeID", scheme);
            return statement;
        }

        /// <summary>
        /// Declares an Int32 batch variable under the given alias and adds a select that assigns
        /// the scope's SchemeID to it. Statements added later therefore read the scheme when the
        /// batch runs. A null scopeID returns a null expression and adds nothing.
        /// </summary>
        private static Expression GetSchemeFromScope(Batch batch, int? scopeID, string alias)
        {
            if (!scopeID.HasValue) return Expression.Null();

            var scheme = batch.Variable(alias, System.Data.DbType.Int32);
            var retrieveScheme = new SimpleSelectStatement("Scope_Now");
            retrieveScheme.WhereEqual(retrieveScheme["ID"], scopeID);
            retrieveScheme.Assign(scheme, retrieveScheme["SchemeID"]);
            batch.Statements.Add(retrieveScheme);
            return scheme;
        }

        private static Statement DeleteVisibilities(Expression toScheme)
        {
            var delete = new DeleteStatement("AttributeDefinitionVisibility");
            delete.WhereFieldEqual("SchemeID", toScheme);
            return delete;
        }

        /// <summary>
        /// Inserts a copy of each row from the source scheme with SchemeID set to the target,
        /// keeping AttributeDefinition and IsVisible.
        /// </summary>
        private static Statement CopyVisibilities(Expression fromScheme, Expression toScheme)
        {
            var insert = new InsertStatement("AttributeDefinitionVisibility");
            var from = insert.From("AttributeDefinitionVisibility", "Visibilities");
            from.OnFieldEqual("SchemeID", fromScheme);
            insert.Insert("SchemeID", toScheme);
            insert.Insert("AttributeDefinition", from["AttributeDefinition"]);
            insert.Insert("IsVisible", from["IsVisible"]);
            return insert;
        }
    }
}
