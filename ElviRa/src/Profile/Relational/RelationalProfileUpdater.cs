/*
 * Turns recorded profile changes into one database batch of stored-procedure calls, and deletes
 * values under a path. Each batch holds two statement groups. The first group has one
 * name-resolving call per distinct segment name, each writing the name's binary id into a batch
 * variable. The second group has one save call per change, whose path argument concatenates those
 * variables. Because the name group is added first, every variable is set before any save uses it,
 * even though names are discovered while the saves are being built. Names and values are inlined
 * as literals rather than passed as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Profile.Relational {
    class RelationalProfileUpdater {
        private readonly IDataStore _dataStore;

        public RelationalProfileUpdater(IDataStore dataStore) {
            _dataStore = dataStore;
        }

        internal class UpdaterBatch : Batch {
            private readonly StatementCollection _resolveNameStatements;
            private readonly StatementCollection _saveValueStatements;
            private readonly AliasGenerator _generate;
            private readonly Dictionary<string, Variable> _resolvedNames;

            public UpdaterBatch() {
                _resolveNameStatements = new StatementCollection();
                Statements.Add(_resolveNameStatements);

                _saveValueStatements = new StatementCollection();
                Statements.Add(_saveValueStatements);

                _generate = AliasGenerator.Create();
                _resolvedNames = new Dictionary<string, Variable>();
            }

            public bool SaveChanges(IEnumerable<RelationalProfileChange> changes) {
                // This counter only records whether the input was empty. With no changes, Update
                // executes nothing.
                var anyChanges = 0;
                foreach(var change in changes) {
                    anyChanges++;
                    SaveValue(change.FullPath, change.Value);
                }
                return anyChanges > 0;
            }

            private void SaveValue(IEnumerable<string> pathNames, string value) {
                var binArgs = from name in pathNames select ResolveName(name);
                var binConcat = Expression.Concatenation(binArgs);
                // A null value is sent as SQL NULL.
                Expression valueArg = value == null ? Expression.Null() : Expression.Literal(value, DbType.String).DoNotParameterize();

                var saveValue = new ProcedureStatement("Profile_SaveValue").NoErrorChecking();
                saveValue.Parameter(binConcat);
                saveValue.Parameter(valueArg);
                _saveValueStatements.Add(saveValue);
            }

            private Variable ResolveName(string name) {
                Variable nameIdVar;
                // Names are resolved once per batch. For example, the paths a/b and a/c produce
                // three resolve calls, not four.
                if(!_resolvedNames.TryGetValue(name, out nameIdVar)) {
                    var nameExpr = Expression.Literal(name, DbType.StringFixedLength).DoNotParameterize();
                    // The variable's alias is generated from the name itself.
                    nameIdVar = Variable(_generate.Alias(name), DbType.Binary);

                    var resolveName = new ProcedureStatement("Profile_ResolveName").NoErrorChecking();
                    resolveName.Parameter(nameExpr);
                    resolveName.OutputParameter(nameIdVar);
                    _resolveNameStatements.Add(resolveName);

                    _resolvedNames.Add(name, nameIdVar);
                }

                return nameIdVar;
            }
        }

        public void Update(IEnumerable<RelationalProfileChange> changes) {
            var batch = new UpdaterBatch();
            if(batch.SaveChanges(changes))
                _dataStore.Execute(batch);
        }

        public void Delete(string fullPath) {
            var batch = new Batch();
            // Deletion runs in its own batch, separate from any saves.
            batch.Statements.Add(DeleteValues(fullPath));

            _dataStore.Execute(batch);
        }

        private static Statement DeleteValues(string fullPath) {
            var fullPathLiteral = Expression.Literal(fullPath, DbType.StringFixedLength).DoNotParameterize();

            var deleteStatement = new ProcedureStatement("Profile_DeleteValues").NoErrorChecking();
            deleteStatement.Parameter(fullPathLiteral);

            return deleteStatement;
        }
    }
}
