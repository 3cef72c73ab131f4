/*
 * Builds one SQL Server script and its SqlCommand from a relational batch model, then runs it and
 * copies result sets and output parameters back into the model. The constructor drives the whole
 * build. It registers parameters, writes variable and temp table declarations into a header writer
 * and every statement into a body writer, and then joins them with the optional sniffing block and
 * the transaction prologue. While statements are written, shared state builds up: _cmd.Parameters
 * with the index-aligned _outputmap, _resultmap with one entry per expected result set, the temp
 * variable pool, the literal parameter cache and the _txRequired flag. Field references are
 * resolved through Context, which each scope swaps with PushContext and restores with PopContext.
 * Execute later reads _resultmap and _outputmap in the same order the build filled them.
 */
namespace ElviRa.Data.Sql2k {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Data.SqlClient;
    using Microsoft.SqlServer.Server;
    using ElviRa.Utility.Diagnostics;
    using ElviRa.Utility.Extensions;

    /// <summary>
    /// Each instance is built once in the constructor, and its script text is fixed from then on.
    /// After that, the public surface is ToString and Execute, which reuse the same command
    /// parameters on every call.
    /// </summary>
    public class PreparedBatch {
        /// <summary>
        /// The default writer discards comments, so comment statements add no text to the script.
        /// The field is static, so switching it affects every batch prepared in the process from
        /// then on.
        /// </summary>
        private static Action<string, SqlWriter> WriteComment = (comment, writer) => { };

        internal static void UseDebug() {
            WriteComment = DebugWriteComment;
        }

        /// <summary>
        /// Options are read both while building (paging mode, explicit drops, qualifier, hints)
        /// and, for the drop mode, indirectly by Execute through _anyUndroppedTempTables.
        /// </summary>
        private readonly PreparedBatchOptions _options;
        /// <summary>
        /// Every parameter created during the build is added to this command. In the plain path
        /// Execute runs this command directly, so the parameter objects, including any renamed by
        /// DefeatSniffing, are the ones sent to the server.
        /// </summary>
        private readonly SqlCommand _cmd = new SqlCommand();
        /// <summary>
        /// One entry per expected result set, in the order the statements appear in the script. A
        /// producer expecting N sets is added N times in a row, and Execute hands each entry the
        /// next reader result.
        /// </summary>
        private readonly IList<Relational.IResultProducer> _resultmap = new List<Relational.IResultProducer>();
        /// <summary>
        /// Non-generic list kept index-aligned with _cmd.Parameters. Each slot holds the Variable
        /// that receives an output value, or null when the parameter at that index is input only.
        /// </summary>
        private readonly IList _outputmap = new ArrayList();
        /// <summary>
        /// Pool of scratch variables used to capture error codes, row counts, keyset values and
        /// procedure arguments. All of them are declared in the header after the body is written.
        /// </summary>
        private readonly TempVariables _tempvariables = new TempVariables();
        /// <summary>
        /// A writer whose text is placed between the header declarations and the prologue in the
        /// final script.
        /// </summary>
        private readonly SqlWriter _tempspace = SqlWriter.Create();
        /// <summary>
        /// The field context that WriteSelectFieldExpression uses to translate a model field into a
        /// table alias and column. It is replaced for each select, join and base table scope and
        /// restored afterwards.
        /// </summary>
        private IFieldContext Context = new NoopContext(null);
        private int _autoparmedlitcount;
        /// <summary>
        /// Cache from value keys to parameter names. Anonymous-type keys compare by their property
        /// values, so the same literal type and value, or the same list, reuses one name instead of
        /// adding a new parameter.
        /// </summary>
        private readonly IDictionary _literalparams = new Hashtable();
        /// <summary>
        /// Counts throw statements written so far. NextErrorState derives the raiserror state from
        /// it, so successive throws get different states.
        /// </summary>
        private int ErrorState;
        private readonly string _sql;
        /// <summary>
        /// Either empty or the configured qualifier followed by a dot. It is placed in front of
        /// every table and procedure name.
        /// </summary>
        private readonly string Qualifier;
        /// <summary>
        /// Set by statements that write to persistent tables, upsert, delete or call a
        /// state-modifying procedure. It is only ever set or or-ed, so once true it stays true. It
        /// decides which prologue and epilogue are written.
        /// </summary>
        private bool _txRequired;
        /// <summary>
        /// Hint text computed once in the constructor and appended after every select, including
        /// paging, count and insert selects.
        /// </summary>
        private readonly string _selectOptions;
        /// <summary>
        /// Set when a temp table drop is written only as a comment. Execute then runs the script
        /// through sp_executesql when there are no parameters.
        /// </summary>
        private bool _anyUndroppedTempTables;

        /// <summary>
        /// The order matters. Parameters must exist before DefeatSniffing reads them. Statements
        /// must be written before the prologue, because writing them decides _txRequired. Temp
        /// variables are only known after every statement is written, so their declarations are
        /// added to parmWriter last, even though they run before the body.
        /// </summary>
        public PreparedBatch(Relational.Batch batch, PreparedBatchOptions options) {
            _options = options;
            // For example, a qualifier of dbo gives "dbo.", so a table Orders is written
            // dbo.[Orders]. A null or empty qualifier writes just [Orders].
            Qualifier = (string.IsNullOrEmpty(options.Qualifier)) ? "" : options.Qualifier + ".";
            _selectOptions = options.SelectHints.ToString();

            // Two writers let the header be finished after the body, since the temp variables it
            // must declare are only known once the body is written.
            var parmWriter = SqlWriter.Create();
            var bodyWriter = SqlWriter.Create();

            // Output variables and variables with a value become command parameters. The rest
            // become plain declared locals below.
            WriteParameters(
                from variable in batch.Variables
                where variable.Output || variable.Value != null
                select variable
                );

            // Variables with neither output nor value are only declared locally, so in the script
            // they start out null and no parameter feeds them.
            WriteVariablesDeclaration(
                from variable in batch.Variables
                where !variable.Output && variable.Value == null
                select variable
                , parmWriter);

            // Temp tables are created or declared in the header, so they exist before any
            // statement in the body refers to them.
            WriteTempTables(batch.TempTables, parmWriter);

            // Writing statements also adds literal parameters, table-valued parameters and temp
            // variables. Nothing that reads those may run before this line.
            WriteStatements(batch.Statements, bodyWriter);

            //Prepend the temp variables to the qrysubpre.
            //These are built into the write stream as we go, so 
            //we need to use a temporary subwriter for the qry pre stuff.
            WriteEpilogue(bodyWriter);
            // The drops are written after the epilogue, so they run after both the ER and OK paths
            // have met at the OK label.
            WriteDropTempTables(batch.TempTables, bodyWriter);

            // The declarations of temp variables allocated while writing the body go into the
            // header, ahead of the body that uses them.
            WriteVariablesDeclaration(_tempvariables, parmWriter);

            var builder = new StringBuilder(4096);
            // Sniffing defeat runs only now, after every literal and vector parameter has been
            // added by the statement writers, so it renames those parameters too. The body keeps
            // using the old names, which then refer to the local copies.
            builder.Append(DefeatSniffing(options.DefeatSniffing_Legacy));
            // Header order is: declared locals, temp tables, then temp variable declarations, all
            // ahead of the prologue.
            builder.Append(parmWriter);
            builder.Append(_tempspace);
            // The prologue is decided here because _txRequired is final only after every statement
            // has been written.
            builder.Append(Prologue());
            builder.Append(bodyWriter);
            _sql = builder.ToString();
        }

        /// <summary>
        /// The script is passed together with the live parameter collection, so any names renamed
        /// by DefeatSniffing appear in their renamed form.
        /// </summary>
        public override string ToString() {
            return DataStore._DebugSql(_sql, _cmd.Parameters);
        }

        private string DefeatSniffing(bool defeat) {
            if (!defeat)
                return string.Empty;

            // Declarations and assignments go to separate writers so each ends up as a single
            // comma-separated statement.
            var variables = SqlWriter.Create();
            var assignments = SqlWriter.Create();
            bool any = false;
            foreach (SqlParameter param in _cmd.Parameters) {
                // Output parameters must keep their names so values can flow back. Text, ntext,
                // image and table-valued types are skipped because they cannot be declared or
                // assigned as plain locals.
                if ((param.Direction & ParameterDirection.Output) == ParameterDirection.Output
                    || param.SqlDbType == SqlDbType.Text
                    || param.SqlDbType == SqlDbType.NText
                    || param.SqlDbType == SqlDbType.Image
                    || param.SqlDbType == SqlDbType.Structured)
                    continue;
                var oldname = param.ParameterName;
                var newname = oldname + "$";
                // The rename changes the parameter object in _cmd in place. The constructor calls
                // this once; a second call would append another $ to names that already carry one.
                param.ParameterName = newname;
                if (!any) {
                    variables.Write("\ndeclare ");
                    assignments.Write("\nselect ");
                    any = true;
                } else {
                    variables.Write(",");
                    assignments.Write(",");
                }
                variables.Write(oldname).Write(" ");
                // The type keyword is the SqlDbType enum name in lower case. For example, Int
                // gives int and DateTime gives datetime.
                variables.Write(param.SqlDbType.ToString().ToLowerInvariant());
                // Only positive sizes are written, so fixed-size types get no length suffix.
                var size = SqlTypeMeta.ActualSize(param);
                if (size > 0)
                    variables.Write("(").Write(SqlTypeMeta.FormatParameterSize(size)).Write(")");
                assignments.Write(oldname).Write("=").Write(newname);
            }

            // With no qualifying parameter both writers are empty, so the result is an empty
            // string.
            return variables + assignments.ToString();
        }

        /// <summary>
        /// The previous context is returned for the caller to hand back to PopContext. PopContext
        /// restores exactly what it is given, so pushes and pops must nest strictly.
        /// </summary>
        private IFieldContext PushContext(IFieldContext newcontext) {
            var oldcontext = Context;
            Context = newcontext;
            return oldcontext;
        }

        private void PopContext(IFieldContext savedcontext) {
            Context = savedcontext;
        }

        /// <summary>
        /// Brackets let column names that are reserved words or contain spaces be used as
        /// identifiers.
        /// </summary>
        private static void WriteColumnName(string name, SqlWriter writer) {
            writer.Write("[").Write(name).Write("]");
        }

        /// <summary>
        /// The qualifier stays outside the brackets, so a name Orders with qualifier dbo is written
        /// dbo.[Orders].
        /// </summary>
        private void WriteTableName(string name, SqlWriter writer) {
            writer.Write(Qualifier).Write("[").Write(name).Write("]");
        }

        /// <summary>
        /// Procedures get the same qualifier and bracketing as tables, so a procedure name Save
        /// with qualifier dbo is written dbo.[Save].
        /// </summary>
        private void WriteProcedureName(string name, SqlWriter writer) {
            writer.Write(Qualifier).Write("[").Write(name).Write("]");
        }

        /// <summary>
        /// Dispatches on the runtime type to the matching overload. A TempTableBase of any other
        /// subtype writes no name at all.
        /// </summary>
        private static void WriteTempTableName(Relational.TempTableBase table, SqlWriter writer) {
            if (table is Relational.TempTable)
                WriteTempTableName((Relational.TempTable)table, writer);
            else if (table is Relational.TableVariable)
                WriteTempTableName((Relational.TableVariable)table, writer);
            else if (table is Relational.UserDefinedTableVariable)
                WriteTempTableName((Relational.UserDefinedTableVariable)table, writer);
        }

        /// <summary>
        /// The single # makes a session-local temp table, so the name is only visible to this
        /// connection.
        /// </summary>
        private static void WriteTempTableName(Relational.TempTable table, SqlWriter writer) {
            writer.Write("#").Write(table.Name);
        }

        /// <summary>
        /// Table variables take the @ prefix and live only for the batch that declares them.
        /// </summary>
        private static void WriteTempTableName(Relational.TableVariable table, SqlWriter writer) {
            writer.Write("@").Write(table.Name);
        }

        private static void WriteTempTableName(Relational.UserDefinedTableVariable table, SqlWriter writer) {
            // we don't basically know whether it's a temp table or table variable,
            // but function closely the same, and callee cannot error in writing either type.
            writer.Write("@").Write(table.Name);
        }

        private string Prologue() {
            return _txRequired
                       ? "\nset nocount on;set xact_abort off;begin tran;save tran TX"
                       : "\nset nocount on";
        }

        /// <summary>
        /// Called by the constructor after all statements, so _txRequired is already final when the
        /// epilogue text is chosen.
        /// </summary>
        private void WriteEpilogue(SqlWriter writer) {
            writer.Write(Epilogue());
        }

        /// <summary>
        /// Both forms define the ER and OK labels, because generated statements may jump to ER even
        /// when no transaction is open. Without a transaction, ER does nothing and falls through to
        /// OK.
        /// </summary>
        private string Epilogue() {
            // rollback tran TX rolls back only to the savepoint, which leaves the transaction
            // open. Control then falls through to OK, where commit closes the transaction opened
            // by the prologue.
            return _txRequired
                       ? "\ngoto OK;ER:rollback tran TX;OK:commit"
                       : "\ngoto OK;ER: ;OK:";
        }

        /// <summary>
        /// Writes a single declare statement with comma-separated variables. It writes nothing for
        /// an empty sequence. The flag name is inverted: it is true once the first variable has
        /// been written.
        /// </summary>
        private static void WriteVariablesDeclaration(IEnumerable<Relational.Variable> variables, SqlWriter writer) {
            bool afterFirst = false;
            foreach (Relational.Variable variable in variables) {
                if (!afterFirst) {
                    writer.Write("\ndeclare ");
                    afterFirst = true;
                } else {
                    writer.Write(",");
                }
                writer.Write(variable.Name).Write(" ").WriteDataType(variable.DbType);
            }
        }

        /// <summary>
        /// Parameters are created in sequence order, and each one also appends its slot to
        /// _outputmap.
        /// </summary>
        private void WriteParameters(IEnumerable<Relational.Variable> variables) {
            foreach (var v in variables) {
                CreateParameter(v);
            }
        }

        /// <summary>
        /// The parameter is output-only when there is no value. When both output and a value are
        /// set, the direction becomes InputOutput through the bitwise or.
        /// </summary>
        private void CreateParameter(Relational.Variable var) {
            // The parameter name is @ plus the variable name. Type and size are derived from the
            // variable's DbType by SqlTypeMeta.
            var parm = new SqlParameter("@" + var.Name, SqlTypeMeta.TypeSqlType(var.DbType), SqlTypeMeta.TypeSize(var.DbType));
            if (var.Output) {
                parm.Direction = ParameterDirection.Output;
                // The variable itself is stored so that Execute can copy the returned parameter
                // value back into it.
                _outputmap.Add(var);
            } else {
                // The null placeholder keeps _outputmap in step with the parameter about to be
                // added.
                _outputmap.Add(null);
            }

            if (var.Value != null) {
                // SqlParameter starts as Input, so a non-output variable stays Input here. An
                // output variable becomes InputOutput.
                parm.Direction |= ParameterDirection.Input;
                parm.Value = var.Value;
            }

            _cmd.Parameters.Add(parm);
        }

        private string CreateLiteralParameter(DbType type, object value) {
            var key = new { k = "autoparameter", t = type, v = value };
            var name = (string)_literalparams[key];
            if (name == null) {
                // The counter is post-incremented, so the first literal in a batch gets @p0 unless
                // a vector or value list took that number first.
                name = "@p" + _autoparmedlitcount++;
                _literalparams.Add(key, name);
                var parm = new SqlParameter(name, SqlTypeMeta.TypeSqlType(type), SqlTypeMeta.TypeSize(type)) {
                    Direction = ParameterDirection.Input,
                    Value = value
                };
                // The placeholder and the parameter are added together so _outputmap indexes stay
                // aligned with _cmd.Parameters.
                _outputmap.Add(null);
                _cmd.Parameters.Add(parm);
            }

            return name;
        }

        //This is an important bit of perf. work.
        //lists of literals are bound to temp lookup tables.
        //this serves the dual purpose of eliminating irrelevant filtering
        //effects on outer queries, and allowing the query to be parameterized
        //and reused. List order is preserved, and duplicates eliminated.
        private string CreateLiteralIntVector(Relational.ListExpression expression) {
            // The first lookup uses the list expression itself as the key. A miss falls through to
            // the content lookup below.
            var listKey = new { k = "tempvector", v = expression };
            var vectorName = (string)_literalparams[listKey];
            if (vectorName == null) {
                var intArray = GetDistinctIntArray(expression);
                // Keying by content lets different list expressions with the same distinct values
                // in the same order share one parameter. For example, the lists 1,2,2,3 and 1,2,3
                // both reduce to 1,2,3 and reuse one @v name, while 3,2,1 gets its own.
                var intArrayKey = new IntArrayKey(intArray);
                vectorName = (string)_literalparams[intArrayKey];
                if (vectorName == null) {
                    vectorName = "@v" + _autoparmedlitcount++;
                    // Adds a size bucket to the name, the floor of log10 of the distinct count.
                    // For example, 1 to 9 values give _0, 10 to 99 give _1, and 100 give _2. An
                    // empty list gives _0.
                    if (Configuration.UseVectorSizeThreshold) {
                        var size = intArray.Length == 0 ? 0 : (int)Math.Log10(intArray.Length);
                        vectorName = vectorName + "_" + size;
                    }

                    _literalparams.Add(intArrayKey, vectorName);
                    // The parameter is structured and typed as dbo.__int_vector. Its rows come
                    // from SqlDataRecords, which carries two int columns, Value and N, so the
                    // server type must accept that shape.
                    var parm = new SqlParameter(vectorName, SqlDbType.Structured) {
                        TypeName = "dbo.__int_vector",
                        Direction = ParameterDirection.Input,
                        Value = new SqlDataRecords(intArray)
                    };

                    // Vector parameters take an _outputmap slot too, so output indexes stay
                    // aligned.
                    _outputmap.Add(null);
                    _cmd.Parameters.Add(parm);
                }

                // The expression key is recorded even when the array key already matched, so later
                // lookups of this expression skip rebuilding the array.
                _literalparams.Add(listKey, vectorName);
            }

            return vectorName;
        }

        private static int[] GetDistinctIntArray(Relational.ListExpression expression) {
            // Each item must be an Int32 literal, or the cast fails. Distinct keeps the first
            // occurrence of each value, so the list order is preserved.
            return expression.Items.Cast<Relational.LiteralExpression>().Select(subexpr => (int)subexpr.Value).Distinct().ToArray();
        }

        //These provide the dual sql metadata and row data to a TVP.
        private sealed class SqlDataRecords : ICollection<SqlDataRecord>, IEnumerable<SqlDataRecord> {
            /// <summary>
            /// The array is held, not copied, and is read again on every enumeration.
            /// </summary>
            private readonly int[] _values;
            public SqlDataRecords(int[] values) {
                _values = values;
            }

            /// <summary>
            /// Count is the number of distinct values, which equals the number of rows sent.
            /// </summary>
            int ICollection<SqlDataRecord>.Count { get { return _values.Length; } }
            /// <summary>
            /// Each call starts a new iterator with its own record, so the same parameter value can
            /// be enumerated again each time Execute runs.
            /// </summary>
            IEnumerator<SqlDataRecord> IEnumerable<SqlDataRecord>.GetEnumerator() {
                // A single record instance is reused and changed for each row. Each yielded row
                // must be consumed before the enumerator moves on.
                var record = new SqlDataRecord(
                    new SqlMetaData("Value", SqlDbType.Int),
                    new SqlMetaData("N", SqlDbType.Int)
                );
                var n = 0;
                foreach (var v in _values) {
                    record.SetInt32(0, v);
                    // N is the 1-based position of the value, so list order is carried as data.
                    // For example, the values 7 and 3 give the rows (7,1) and (3,2).
                    record.SetInt32(1, ++n);
                    yield return record;
                }
            }
            IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable<SqlDataRecord>)this).GetEnumerator(); }
            /// <summary>
            /// The collection reports itself read-only. Every mutating or searching member below
            /// throws NotSupportedException, so only enumeration and Count are usable.
            /// </summary>
            bool ICollection<SqlDataRecord>.IsReadOnly { get { return true; } }
            void ICollection<SqlDataRecord>.Add(SqlDataRecord item) { throw new NotSupportedException(); }
            void ICollection<SqlDataRecord>.Clear() { throw new NotSupportedException(); }
            bool ICollection<SqlDataRecord>.Contains(SqlDataRecord item) { throw new NotSupportedException(); }
            void ICollection<SqlDataRecord>.CopyTo(SqlDataRecord[] array, int arrayIndex) { throw new NotSupportedException(); }
            bool ICollection<SqlDataRecord>.Remove(SqlDataRecord item) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Compares arrays by content, so equal value sequences map to the same parameter. The hash
        /// must stay consistent with SequenceEqual.
        /// </summary>
        private sealed class IntArrayKey {
            private readonly int[] _values;

            public IntArrayKey(int[] values) {
                _values = values;
            }

            /// <summary>
            /// Same instance is equal. A null or a different type is not. Otherwise the arrays are
            /// compared element by element in order.
            /// </summary>
            public override bool Equals(object obj) {
                if (ReferenceEquals(this, obj))
                    return true;

                var key = obj as IntArrayKey;
                if (key == null)
                    return false;

                return _values.SequenceEqual(key._values);
            }

            public override int GetHashCode() {
                return HashCode.HashAll(_values);
            }
        }

        /// <summary>
        /// Tables are declared in the order given, so a table used by a later declaration must come
        /// earlier in the sequence.
        /// </summary>
        private static void WriteTempTables(IEnumerable<Relational.TempTableBase> tables, SqlWriter writer) {
            foreach (var table in tables) {
                DeclareTempTable(table, writer);
            }
        }

        /// <summary>
        /// The other TempTableBase subtypes write no declaration at all.
        /// </summary>
        private static void DeclareTempTable(Relational.TempTableBase table, SqlWriter writer) {
            if (table is Relational.TempTable)
                DeclareTempTable((Relational.TempTable)table, writer);
            else if (table is Relational.TableVariable)
                DeclareTempTable((Relational.TableVariable)table, writer);
            else if (table is Relational.UserDefinedTableVariable)
                DeclareTempTable((Relational.UserDefinedTableVariable)table, writer);
        }

        /// <summary>
        /// Produces text of the form "create table #Name (columns...)" in the header.
        /// </summary>
        private static void DeclareTempTable(Relational.TempTable table, SqlWriter writer) {
            writer.Write("\ncreate table ");
            WriteTempTableName(table, writer);
            writer.Write(" (");
            DefineTempTable(table, writer);
            writer.Write(")");
        }

        /// <summary>
        /// A user-defined table type already defines its columns, so the declaration is just the
        /// name followed by the type name, with no column list.
        /// </summary>
        private static void DeclareTempTable(Relational.UserDefinedTableVariable table, SqlWriter writer) {
            writer.Write("\ndeclare ");
            WriteTempTableName(table, writer);
            writer.Write(" ").Write(table.TypeName);
        }

        private static void DeclareTempTable(Relational.TableVariable table, SqlWriter writer) {
            writer.Write("\ndeclare ");
            WriteTempTableName(table, writer);
            writer.Write(" table(");
            DefineTempTable(table, writer);
            writer.Write(")");
        }

        //Intended to be used with either a table or procedure parameter.
        private static void DefineTempTable(Relational.InlineDefinedTable table, SqlWriter writer) {
            var any = false;
            foreach (var column in table.Columns) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                DefineTempTableColumn(column, writer);
            }

            // The key clause is skipped when no key columns are defined, so the table is written
            // without a primary key.
            if (table.PrimaryKey.Count > 0) {
                writer.Write(",primary key(");
                // The flag is reset so the key column list starts without a leading comma.
                any = false;
                foreach (var column in table.PrimaryKey) {
                    if (any) {
                        writer.Write(",");
                    } else {
                        any = true;
                    }
                    WriteColumnName(column.Name, writer);
                }
                writer.Write(")");
            }
        }

        /// <summary>
        /// Each column is written as its bracketed name, then its data type, then the optional
        /// collation and identity keywords.
        /// </summary>
        private static void DefineTempTableColumn(Relational.TableColumn column, SqlWriter writer) {
            WriteColumnName(column.Name, writer);
            writer.Write(" ").WriteDataType(column.DbType);
            // Ordinal columns use a binary collation, so comparison and sort follow character code
            // values instead of case-insensitive rules.
            if (column.Ordinal)
                writer.Write(" collate Latin1_General_BIN");
            // Identity columns are filled by the server, so inserts must leave them out of their
            // column lists.
            if (column.Identity)
                writer.Write(" identity");
        }

        /// <summary>
        /// Drops run in the same order the tables were declared.
        /// </summary>
        private void WriteDropTempTables(IEnumerable<Relational.TempTableBase> tables, SqlWriter writer) {
            foreach (var table in tables) {
                DropTempTable(table, writer);
            }
        }

        /// <summary>
        /// Only # temp tables are dropped. Table variables and user-defined table variables end
        /// with the batch.
        /// </summary>
        private void DropTempTable(Relational.TempTableBase table, SqlWriter writer) {
            if (table is Relational.TempTable)
                DropTempTable((Relational.TempTable)table, writer);
        }

        private void DropTempTable(Relational.TempTable table, SqlWriter writer) {
            // When explicit drops are off, the drop is written as a T-SQL comment so it still
            // shows in the text. The flag then makes Execute wrap the script in sp_executesql when
            // there are no parameters, and the temp tables are dropped when that inner scope ends.
            if (_options.ExplicitDropTempTables) writer.Write("\ndrop table "); else {
                writer.Write("\n-- drop table ");
                _anyUndroppedTempTables = true;
            }

            WriteTempTableName(table, writer);
        }

        //Compound just tweaks output in the if statement cases, empty body can't be just a line feed.
        private void WriteCompoundStatement(Relational.StatementCollection statements, SqlWriter writer) {
            // exec('') is a statement that does nothing, which keeps a begin ... end block valid
            // when a branch has no statements.
            if (statements.Count == 0) {
                WriteNopStatement(writer);
                return;
            }

            this.WriteStatements(statements, writer);
        }

        /// <summary>
        /// Statements are written in order, and each one appends its result entries after its own
        /// text.
        /// </summary>
        private void WriteStatements(IEnumerable<Relational.Statement> statements, SqlWriter writer) {
            foreach (var stmt in statements) {
                WriteStatement(stmt, writer);
            }
        }

        private void WriteStatement(Relational.Statement stmt, SqlWriter writer) {
            // Null statements are skipped silently and add no result entries.
            if (stmt == null)
                return;

            switch (stmt.Type) {
                case Relational.StatementType.Compound:
                    // A compound statement reached here is written inline. An empty one writes
                    // nothing, unlike the if branches, which go through WriteCompoundStatement.
                    WriteStatements((Relational.StatementCollection)stmt, writer); break;
                case Relational.StatementType.Nop:
                    WriteNopStatement(writer); break;
                case Relational.StatementType.Comment:
                    WriteCommentStatement((Relational.CommentStatement)stmt, writer); break;
                case Relational.StatementType.If:
                    WriteIfStatement((Relational.IfStatement)stmt, writer); break;
                case Relational.StatementType.IfElse:
                    WriteIfElseStatement((Relational.IfElseStatement)stmt, writer); break;
                case Relational.StatementType.Throw:
                    WriteThrowStatement((Relational.ThrowStatement)stmt, writer); break;
                case Relational.StatementType.Select:
                    WriteSelectStatement((Relational.SelectStatement)stmt, writer); break;
                case Relational.StatementType.Insert:
                    WriteInsertStatement((Relational.InsertStatement)stmt, writer); break;
                case Relational.StatementType.Update:
                    WriteUpdateStatement((Relational.UpdateStatement)stmt, writer); break;
                case Relational.StatementType.UpdateOrInsert:
                    WriteUpdateOrInsertStatement((Relational.UpdateOrInsertStatement)stmt, writer); break;
                case Relational.StatementType.Delete:
                    WriteDeleteStatement((Relational.DeleteStatement)stmt, writer); break;
                case Relational.StatementType.Procedure:
                    WriteProcedureStatement((Relational.ProcedureStatement)stmt, writer); break;
                default:
                    // An unknown statement type stops construction, so no partial script is ever
                    // kept.
                    throw new NotSupportedException("Unsupported statement type: " + stmt.Type);
            }
            // Result entries are added after the statement's text is written, so _resultmap
            // follows script order, including statements nested inside if branches. An
            // ExpectedCount of zero adds no entry.
            if (stmt is Relational.IResultProducer) {
                Relational.IResultProducer rsp = (Relational.IResultProducer)stmt;
                for (int i = 0; i < rsp.ExpectedCount; i++) {
                    _resultmap.Add(rsp);
                }
            }
        }

        private static void WriteCommentStatement(Relational.CommentStatement statement, SqlWriter writer) {
            // Goes through the static hook, so the output depends on whether UseDebug has been
            // called.
            WriteComment(statement.Comment, writer);
        }

        private static void DebugWriteComment(string comment, SqlWriter writer) {
            writer.Write("\n/* ").Write(comment).Write(" */");
        }

        private static void WriteNopStatement(SqlWriter writer) {
            writer.Write("\nexec('')");
        }

        /// <summary>
        /// The predicate is written inline after "if", and the body is indented inside begin ...
        /// end.
        /// </summary>
        private void WriteIfStatement(Relational.IfStatement statement, SqlWriter writer) {
            writer.Write("\nif ");
            WritePredicate(statement.Predicate, writer);
            writer.Write(" begin").Indent();
            WriteCompoundStatement(statement.Statements, writer);
            writer.Outdent().Write("\nend");
        }

        private void WriteIfElseStatement(Relational.IfElseStatement statement, SqlWriter writer) {
            // The if part is written first, so "else begin" attaches directly after its closing
            // end: "if P begin ... end else begin ... end".
            WriteIfStatement(statement, writer);
            writer.Write(" else begin").Indent();
            WriteCompoundStatement(statement.ElseStatements, writer);
            writer.Outdent().Write("\nend");
        }

        /// <summary>
        /// raiserror alone does not stop the batch, so the explicit "goto ER" is what skips the
        /// remaining statements and reaches the rollback.
        /// </summary>
        private void WriteThrowStatement(Relational.ThrowStatement statement, SqlWriter writer) {
            writer.Write("\nraiserror(");
            // The message is written inline as a Unicode string literal, not as a parameter.
            writer.WriteUnicodeString(statement.Message);

            // The severity and state complete the raiserror call. For the first plain throw in a
            // batch, that is severity 16 and state 1, followed by goto ER.
            writer.Write(",")
            .WriteInteger(GetSeverity(statement))
            .Write(",")
            .WriteInteger(NextErrorState())
            .Write(") goto ER");
        }

        /// <summary>
        /// The base severity is 16, and BadStateStatement raises it to 17. This changes how Execute
        /// maps the error.
        /// </summary>
        private static int GetSeverity(Relational.ThrowStatement statement) {
            var severity = 16;
            if (statement is Relational.BadStateStatement)
                severity++;
            return severity;
        }

        /// <summary>
        /// States cycle through 1 to 255 and then wrap to 0. For example, the 256th throw gets
        /// state 0 and the 257th gets state 1.
        /// </summary>
        private int NextErrorState() {
            return (++ErrorState) % 256;
        }

        /// <summary>
        /// Inserts only into temp tables do not require a transaction. Any other target does.
        /// </summary>
        private void WriteInsertStatement(Relational.InsertStatement statement, SqlWriter writer) {
            _txRequired = _txRequired || statement.Target.TargetType != Relational.TargetType.TempTable;

            // Dispatches on the kind of source: none writes a values insert, a simple select
            // writes insert ... select, and a paged select writes the paged form. Any other select
            // type writes nothing, although the transaction flag is already set.
            var fromSelect = statement.FromSelect;
            if (fromSelect == null) {
                this._WriteValuesInsertStatement(statement, writer);
            } else if (fromSelect is Relational.SimpleSelectStatement) {
                this._WriteSimpleInsertStatement(statement, (Relational.SimpleSelectStatement)fromSelect, writer);
            } else if (fromSelect is Relational.PagedSelectStatement) {
                this._WritePagedInsertStatement(statement, (Relational.PagedSelectStatement)fromSelect, writer);
            }
        }

        private static void WriteIfErrorGoto(SqlWriter writer) {
            // Must directly follow the statement it checks, since @@ERROR is reset by every
            // statement, including the if itself.
            writer.Write("\nif @@ERROR<>0 goto ER");
        }

        private static void WriteIfErrorGoto(Relational.Variable errorVar, SqlWriter writer) {
            // Tests a variable that already holds a captured @@ERROR. This is used when @@ROWCOUNT
            // had to be captured in the same select.
            writer.Write("\nif ").Write(errorVar.Name).Write("<>0 goto ER");
        }

        private static void WriteIdentityCapture(Relational.Variable captureIdentity, SqlWriter writer) {
            // With only an identity variable, the select holds just the SCOPE_IDENTITY assignment.
            // When that variable is null as well, nothing is written.
            WriteErrorRowCountIdentityCaptures(null, null, captureIdentity, writer);
        }

        private static void WriteErrorRowCountIdentityCaptures(Relational.Variable errorVar, Relational.Variable rowcountVar, Relational.Variable captureIdentity, SqlWriter writer) {
            // All captures share one select, so they read values from the same preceding
            // statement. For error variable E and row count variable R, this gives "select
            // E=@@ERROR,R=@@ROWCOUNT". With all three null, nothing is written.
            if (errorVar != null || rowcountVar != null || captureIdentity != null) {
                var any = false;
                writer.Write("\nselect ");
                if (errorVar != null) {
                    any = true;
                    writer.Write(errorVar.Name).Write("=@@ERROR");
                }
                if (rowcountVar != null) {
                    if (any) {
                        writer.Write(",");
                    } else {
                        any = true;
                    }
                    writer.Write(rowcountVar.Name).Write("=@@ROWCOUNT");
                }
                if (captureIdentity != null) {
                    if (any) {
                        writer.Write(",");
                    }
                    // SCOPE_IDENTITY returns the last identity value generated in this scope,
                    // which here is the insert written just before.
                    writer.Write(captureIdentity.Name).Write("=SCOPE_IDENTITY()");
                }
            }
        }

        private void _WriteValuesInsertStatement(Relational.InsertStatement insertStatement, SqlWriter writer) {
            writer.Write("\ninsert ");
            WriteTarget(insertStatement.Target, writer);

            // With no columns the row takes every default, and the output clause is not written in
            // that case.
            if (insertStatement.InsertColumns.Count == 0) {
                writer.Write(" default values");
            } else {
                // For columns A and B this gives "insert [T]([A],[B]) values(x,y)", with the
                // optional output clause placed between the column list and values.
                WriteInsertColumns(insertStatement.InsertColumns, writer);
                WriteOutputIntoClause(insertStatement.OutputClause, writer);

                writer.Write("\nvalues(");
                // Values come from the insert columns' expressions in the same order as the column
                // list. Literals among them become parameters.
                this._Write(_GetSelections(insertStatement.InsertColumns), writer);
                writer.Write(")");
            }
            // The error check comes right after the insert so @@ERROR belongs to it. The identity
            // capture follows the check.
            WriteIfErrorGoto(writer);
            WriteIdentityCapture(insertStatement.CaptureIdentity, writer);
        }

        /// <summary>
        /// The selection list comes from the insert column expressions, falling back to the
        /// source's select columns when the insert lists none. For a union chain, every member is
        /// written with that same selection list and its own from and where.
        /// </summary>
        private void _WriteSimpleInsertStatement(Relational.InsertStatement insertStatement, Relational.SimpleSelectStatement simpleFromSelect, SqlWriter writer) {
            writer.Write("\ninsert ");
            WriteTarget(insertStatement.Target, writer);
            WriteInsertColumns(insertStatement.InsertColumns, writer);

            WriteOutputIntoClause(insertStatement.OutputClause, writer);

            for (;;) {
                this._WriteSelectStatement(
                        simpleFromSelect.Distinct,
                        simpleFromSelect.TopOne ? 1 : int.MaxValue,
                        _GetSelections(insertStatement.InsertColumns)
                            ?? _GetSelections(simpleFromSelect.SelectColumns),
                        new FromInfo(
                            simpleFromSelect.FromClauses,
                            Context,
                            simpleFromSelect.WhereClause
                        ),
                        simpleFromSelect.WhereClause,
                        simpleFromSelect.GroupByTerms,
                        simpleFromSelect.OrderTerms,
                        writer);
                if (simpleFromSelect.Union == null)
                    break;
                writer.Write("\nunion");
                simpleFromSelect = simpleFromSelect.Union;
            }

            // The select hints are written once after the whole union chain, so they apply to the
            // complete insert select.
            this._WriteSelectOptions(writer);
            WriteIfErrorGoto(writer);
            WriteIdentityCapture(insertStatement.CaptureIdentity, writer);
        }

        /// <summary>
        /// Paged insert. The page is chosen either by offset/fetch or by a keyset predicate
        /// computed by an earlier select. When Total is requested, the total row count is also
        /// stored.
        /// </summary>
        private void _WritePagedInsertStatement(Relational.InsertStatement insertStatement, Relational.PagedSelectStatement pagedFromSelect, SqlWriter writer) {
            // The distinct flag is taken before any rewrite, because the rewritten statement can
            // carry it only on the inner select.
            bool distinct = pagedFromSelect.Distinct;

            // A distinct select whose order by uses expressions that are not selected is
            // rewritten. The distinct filtering moves into a derived table aliased __$J1, and the
            // outer select applies the order.
            if (pagedFromSelect.Distinct && pagedFromSelect.OrderTerms.Count > 0 && !AllOrderExpressionsAreInSelect(pagedFromSelect)) {
                var alteredstatement = new Relational.SimpleSelectStatement { Distinct = pagedFromSelect.Distinct };
                alteredstatement.FromClauses.AddRange(pagedFromSelect.FromClauses);
                alteredstatement.WhereClause.Terms.AddRange(pagedFromSelect.WhereClause.Terms);
                alteredstatement.GroupByTerms.AddRange(pagedFromSelect.GroupByTerms);
                // The outer select keeps the paging fields and Total. The inner select does the
                // distinct filtering.
                var alteredPagedSelect = new Relational.PagedSelectStatement { PageSize = pagedFromSelect.PageSize, PageStart = pagedFromSelect.PageStart, Total = pagedFromSelect.Total };
                foreach (var column in pagedFromSelect.SelectColumns) {
                    // Columns are reselected from the derived table with their original names, so
                    // the output column names do not change.
                    alteredPagedSelect.Select(column.Expression, _GetOriginalAlias(column));
                }

                //We need a dummy alias, which can be a qualifier prefix in order by, to not impact resulting columns.
                alteredPagedSelect.From(alteredstatement, "__$J1");
                alteredPagedSelect.OrderTerms.AddRange(pagedFromSelect.OrderTerms);

                pagedFromSelect = alteredPagedSelect;
            }

            // If the statement was rewritten, this FromInfo describes the derived table rather
            // than the original sources.
            var fromInfo = new FromInfo(
                    pagedFromSelect.FromClauses,
                    Context,
                    pagedFromSelect.WhereClause
                );

            // Insert column expressions take priority. Otherwise the page's own select columns are
            // used.
            var selections = insertStatement.InsertColumns.Any()
                    ? _GetSelections(insertStatement.InsertColumns)
                    : _GetSelections(pagedFromSelect.SelectColumns);

            // The pre-enlist runs on the original distinct flag, because the rewritten statement
            // may no longer be distinct at the outer level.
            if (distinct)
                PreEnlistDistinctColumns(selections, fromInfo);

            var offset = 0;
            Relational.Predicate wherepagestarts = null;
            var total = pagedFromSelect.Total != null;
            Relational.Expression extra = null;
            Relational.Variable errorVar = null, rowcountVar = null;
            // Offset paging passes PageStart as the skip of the page select. Keyset paging first
            // writes a select over the skipped rows and returns a predicate for the rows that
            // follow.
            if (_options.UseOffsetPaging) {
                offset = pagedFromSelect.PageStart;
            } else {
                wherepagestarts = this.WriteSelectStatementPaging(pagedFromSelect, fromInfo, writer);
            }

            // Temps taken before this point, such as the keyset captures, belong to the enclosing
            // scope, so they are not freed when this scope ends.
            _tempvariables.EnterScope();

            if (total) {
                // Both temps are needed because the insert's @@ERROR and @@ROWCOUNT must be saved
                // together before anything tests either one.
                errorVar = _tempvariables.Get(DbType.Int32);
                rowcountVar = _tempvariables.Get(DbType.Int32);
                // When rows are skipped, the total must add back the skipped count. That is the
                // literal PageStart with offset paging, or the @@ROWCOUNT of the keyset select
                // otherwise.
                if (pagedFromSelect.PageStart > 0) {
                    if (_options.UseOffsetPaging) {
                        extra = pagedFromSelect.PageStart;
                    } else {
                        var skippedCountVar = _tempvariables.Get(DbType.Int32);
                        // This capture must directly follow the paging select written above, so
                        // that @@ROWCOUNT is the number of rows skipped.
                        WriteErrorRowCountIdentityCaptures(null, skippedCountVar, null, writer);
                        extra = skippedCountVar;
                    }
                }
            }
            //Build insert columns if any...
            writer.Write("\ninsert ");
            WriteTarget(insertStatement.Target, writer);
            if (insertStatement.InsertColumns.Any()) {
                WriteInsertColumnsAndGetValues(insertStatement.InsertColumns, writer);
            }

            // With offset paging a positive offset writes offset/fetch, which needs an order by.
            // With keyset paging the offset is 0, so PageSize becomes a top limit.
            this._WriteSelectStatement(
                    pagedFromSelect.Distinct,
                    offset,
                    pagedFromSelect.PageSize,
                    selections,
                    fromInfo,
                    CombinedWhere(pagedFromSelect.WhereClause, wherepagestarts),
                    pagedFromSelect.GroupByTerms,
                   pagedFromSelect.OrderTerms,
                    writer);
            this._WriteSelectOptions(writer);
            // Without Total, the insert just gets the plain error check and optional identity
            // capture.
            if (!total) {
                WriteIfErrorGoto(writer);
                WriteIdentityCapture(insertStatement.CaptureIdentity, writer);
            } else {
                // The error and row count of the insert are captured together before any check,
                // because the check itself would reset them.
                WriteErrorRowCountIdentityCaptures(errorVar, rowcountVar, insertStatement.CaptureIdentity, writer);
                WriteIfErrorGoto(errorVar, writer);
                // A short page means the total is known without a count. For example, PageStart
                // 20, PageSize 10 and 4 rows give a Total of 24. With offset paging and skipped
                // rows, zero rows cannot tell an empty tail from a start past the end, so a count
                // is run instead.
                writer.Write("\nif ");
                // With offset paging and skipped rows, the extra 0< test makes a zero-row page
                // fall through to the count. Keyset paging needs no such test. If only 15 rows
                // exist for PageStart 20, the skip select captures 15, the page returns 0, and
                // Total becomes 0+15, which is 15.
                if (pagedFromSelect.PageStart > 0 && _options.UseOffsetPaging)
                    writer.Write("0<").Write(rowcountVar.Name).Write(" and ");
                writer.Write(rowcountVar.Name).Write("<");
                WriteExpression(pagedFromSelect.PageSize, writer);
                writer.Write(" select ").Write(pagedFromSelect.Total.Name).Write("=").Write(rowcountVar.Name);
                if (extra != null) {
                    writer.Write("+");
                    WriteExpression(extra, writer);
                }
                writer.Write("\nelse ").Indent();
                // The else branch counts every row that matches the original where clause, without
                // the page predicate, and assigns the count to Total. For an insert, the rows
                // counted are those in the source, not in the target.
                this._WriteSelectStatement(
                        distinct: false,
                        topN: int.MaxValue,
                        selections: new[] { new Selection(pagedFromSelect.Total, Relational.Expression.Count()) },
                        fromInfo: fromInfo,
                        wherePredicate: pagedFromSelect.WhereClause,
                        groupBy: null,
                        orderBy: null,
                        writer: writer);
                // The count select gets the same select hints as the page select.
                this._WriteSelectOptions(writer);
                writer.Outdent();
            }

            // Temp variables taken in this scope become free for reuse by later statements. They
            // are still declared once in the header.
            _tempvariables.LeaveScope();
        }

        /// <summary>
        /// A null or empty list writes nothing, so the target is followed directly by values or
        /// select.
        /// </summary>
        private static void WriteInsertColumns(IEnumerable<Relational.InsertColumn> insertColumns, SqlWriter writer) {
            if (insertColumns == null || insertColumns.Count() == 0)
                return;
            writer.Write("(");
            bool any = false;
            foreach (var column in insertColumns) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteColumnName(column.ColumnName, writer);
            }
            writer.Write(")");
        }

        /// <summary>
        /// Writes the same bracketed, comma-separated column list as WriteInsertColumns. Its caller
        /// only calls it when at least one column exists.
        /// </summary>
        private static void WriteInsertColumnsAndGetValues(IEnumerable<Relational.InsertColumn> insertColumns, SqlWriter writer) {
            writer.Write("(");
            bool any = false;
            foreach (var column in insertColumns) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteColumnName(column.ColumnName, writer);
            }
            writer.Write(")");
        }

        private void WriteUpdateStatement(Relational.UpdateStatement statement, SqlWriter writer) {
            // Any update requires the transaction, regardless of the target.
            _txRequired = true;
            writer.Write("\nupdate ");
            WriteTableName(statement.UpdateTable.TableName, writer);
            WriteTableHint(writer, statement.UpdateTable);
            writer.Write(" set ");

            bool any = false;
            foreach (var column in statement.UpdateColumns) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                // A column with a capture writes "var=" before it. With a column name as well,
                // this becomes the T-SQL form "var=[Col]=expr", which sets the column and stores
                // the new value in the variable. With only a capture, just the variable is
                // assigned.
                if (column.Capture != null) {
                    writer.Write(column.Capture.Name);
                    writer.Write("=");
                }
                if (column.ColumnName != null) {
                    WriteColumnName(column.ColumnName, writer);
                    writer.Write("=");
                }
                WriteExpression(column.Expression, writer);
            }
            WriteOutputIntoClause(statement.OutputClause, writer);

            // With one source and no joins, the where clause is written against the updated table
            // directly. Otherwise a full from clause with joins is written and fields are resolved
            // against it.
            if (statement.FromClauses.Count == 1 && statement.UpdateTable.Joins.Count == 0) {
                if (statement.WhereClause.Terms.Count > 0) {
                    writer.Write("\nwhere ");
                    WritePredicate(statement.WhereClause, writer);
                }
            } else {
                var fromInfo = new FromInfo(
                    statement.FromClauses,
                    null,
                    statement.WhereClause
                );
                IFieldContext oldcontext = PushContext(fromInfo);
                // The predicate is formatted before the from clause is written, so the fields it
                // uses are enlisted first.
                var where = FormatPredicate(statement.WhereClause);
                WriteFromInfo(fromInfo, writer);
                WriteWhereClause(where, writer);
                PopContext(oldcontext);
            }

            // The error check follows the whole update, including its from and where.
            WriteIfErrorGoto(writer);
        }

        /// <summary>
        /// Output values come from the output clause's insert column expressions. They are written
        /// into its target, followed by its column list.
        /// </summary>
        private void WriteOutputIntoClause(Relational.OutputClause output, SqlWriter writer) {
            if (output == null)
                return;

            writer.Write("\noutput ");
            _Write(_GetSelections(output.InsertColumns), writer);
            writer.Write(" into ");
            WriteTarget(output.Target, writer);
            WriteInsertColumns(output.InsertColumns, writer);
        }

        /// <summary>
        /// Writes an update keyed on KeyColumns. When InsertIfNoUpdate is set and the update
        /// touched no rows, an insert of key and insert columns follows.
        /// </summary>
        private void WriteUpdateOrInsertStatement(Relational.UpdateOrInsertStatement statement, SqlWriter writer) {
            // The update half alone needs the transaction, so it is required even when no insert
            // follows.
            _txRequired = true;
            var fromInfo = new FromInfo(
                    statement.FromClauses,
                    null,
                    statement.WhereClause
                );
            // The pushed context makes every expression below resolve fields against this
            // statement's from clauses.
            IFieldContext oldcontext = PushContext(fromInfo);

            _tempvariables.EnterScope();

            // All three parts are formatted before any text is written. The where and key
            // condition enlist their fields first, and the from clause string is then reused for
            // both the update and the insert.
            var where = FormatPredicate(statement.WhereClause);
            // The key condition uses [table].[column] with the bare table name, without the
            // qualifier.
            var keycondition = FormatKeyCondition(statement.TableName, statement.KeyColumns);
            var fromClause = FormatFromClause(fromInfo);

            writer.Write("\nupdate ");
            WriteTableName(statement.TableName, writer);
            writer.Write(" set ");
            bool any = false;
            // Only the insert columns are set by the update. Key columns appear only in the where
            // condition.
            foreach (var column in statement.InsertColumns) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteColumnName(column.ColumnName, writer);
                writer.Write("=");
                WriteExpression(column.Expression, writer);
            }

            // The from clause string may be empty when the statement has no from clauses.
            writer.Write(fromClause);
            // The caller's where and the key condition are joined with "and". For example, an
            // empty where and key A=5 give "where [T].[A]=@p0".
            WriteWhereClause(where, keycondition, writer);
            if (statement.InsertIfNoUpdate) {
                Relational.Variable errorVar = _tempvariables.Get(DbType.Int32);
                Relational.Variable rowcountVar = _tempvariables.Get(DbType.Int32);
                // The error and row count are captured in one select right after the update. The
                // following checks would otherwise reset them.
                WriteErrorRowCountIdentityCaptures(errorVar, rowcountVar, null, writer);
                WriteIfErrorGoto(errorVar, writer);
                // A zero row count means no row matched the keys, so the insert runs.
                writer.Write("\nif ").Write(rowcountVar.Name).Write("=0").Write(" begin");
                writer.Indent();
                writer.Write("\ninsert ");
                WriteTableName(statement.TableName, writer);
                writer.Write("(");
                // Values are collected in a separate writer so the column list and the value list
                // are built in one pass, in matching order: key columns first, then insert
                // columns. Writing the same literals again reuses their cached parameters.
                SqlWriter valueswriter = SqlWriter.Create();

                any = false;
                foreach (var column in statement.KeyColumns) {
                    if (any) {
                        writer.Write(",");
                        valueswriter.Write(",");
                    } else {
                        any = true;
                    }
                    WriteColumnName(column.ColumnName, writer);
                    WriteExpression(column.Expression, valueswriter);
                }
                foreach (var column in statement.InsertColumns) {
                    if (any) {
                        writer.Write(",");
                        valueswriter.Write(",");
                    } else {
                        any = true;
                    }
                    WriteColumnName(column.ColumnName, writer);
                    WriteExpression(column.Expression, valueswriter);
                }

                writer.Write(")");
                // Without a from clause, the values are written as a values row. With one, the
                // same expressions become a select over that from clause.
                if (fromClause.Length == 0) {
                    writer.Write("\nvalues(").Write(valueswriter.ToString()).Write(")");
                } else {
                    writer.Write("\nselect ").Write(valueswriter.ToString());
                    writer.Write(fromClause);
                }

                // The caller's where clause, without the key condition, also filters the insert
                // select.
                WriteWhereClause(where, writer);
                WriteIfErrorGoto(writer);
                writer.Outdent();
                writer.Write("\nend");
            } else {
                WriteIfErrorGoto(writer);
            }
            // The scope is left before the context is restored, which is the reverse of the order
            // they were entered.
            _tempvariables.LeaveScope();
            this.PopContext(oldcontext);
        }

        private string FormatKeyCondition(string tablename, Relational.InsertColumnCollection keycolumns) {
            var wherekeywriter = SqlWriter.Create();
            if (keycolumns.Count > 0) {
                var any = false;
                foreach (var column in keycolumns) {
                    if (any) {
                        wherekeywriter.Write(" and ");
                    } else {
                        any = true;
                    }

                    WriteTableDotColumn(tablename, column.ColumnName, wherekeywriter);
                    WriteEqualityOperator(column.Expression, wherekeywriter);
                    WriteExpression(column.Expression, wherekeywriter);
                }
            }
            return wherekeywriter.ToString();
        }

        /// <summary>
        /// A null key value needs "is", since "=" against null never matches.
        /// </summary>
        private static void WriteEqualityOperator(Relational.Expression expression, SqlWriter wherekeywriter) {
            wherekeywriter.Write(expression.Type == Relational.ExpressionType.Null ? " is " : "=");
        }

        private void WriteDeleteStatement(Relational.DeleteStatement statement, SqlWriter writer) {
            // Every delete requires the transaction.
            _txRequired = true;
            writer.Write("\ndelete ");
            WriteTableName(statement.TableName, writer);
            // Selected columns become an output clause, which returns the deleted rows as a result
            // set.
            if (statement.SelectColumns.Count > 0) {
                writer.Write("\noutput ");
                _Write(_GetSelections(statement.SelectColumns), writer);
            }

            // The where clause is written only when it has terms, so a delete with none removes
            // every row.
            if (statement.WhereClause.Terms.Count > 0) {
                writer.Write("\nwhere ");
                WritePredicate(statement.WhereClause, writer);
            }

            // When a row count is wanted, error and row count are captured in one select, with a
            // temp holding the error only for this check. Otherwise the plain @@ERROR check
            // follows.
            if (statement.RowCount != null) {
                _tempvariables.EnterScope();
                var errorVar = _tempvariables.Get(DbType.Int32);
                WriteErrorRowCountIdentityCaptures(errorVar, statement.RowCount, null, writer);
                WriteIfErrorGoto(errorVar, writer);
                _tempvariables.LeaveScope();
            } else {
                WriteIfErrorGoto(writer);
            }
        }

        /// <summary>
        /// Arguments that are not null, literal, variable or list are first assigned to temp
        /// variables in one select. The exec then passes those variables, because an exec argument
        /// cannot be an arbitrary expression.
        /// </summary>
        private void WriteProcedureStatement(Relational.ProcedureStatement statement, SqlWriter writer) {
            // A state-modifying procedure turns the transaction on, but a read-only call never
            // turns it off.
            _txRequired |= statement.ModifiesState;
            _tempvariables.EnterScope();
            Relational.Variable error = null;

            var into = SqlWriter.Create();
            var call = SqlWriter.Create();

            call.Write("\nexec ");
            // The procedure's return value is captured into a temp variable. The check after the
            // call treats both @@ERROR and a non-zero return as failure.
            if (statement.ErrorChecking && (error = _tempvariables.Get(DbType.Int32)) != null)
                call.Write(error.Name).Write("=");
            WriteProcedureName(statement.Name, call);
            // One flag tracks the argument separator in the call and the other tracks the
            // separator in the assignment select.
            bool fInto = false, fParam = false;
            foreach (Relational.Parameter p in statement.Parameters) {
                if (fParam) call.Write(","); else {
                    call.Write(" ");
                    fParam = true;
                }
                switch (p.Expression.Type) {
                    case Relational.ExpressionType.Null:
                    case Relational.ExpressionType.Literal:
                    case Relational.ExpressionType.Variable: {
                        // Null, literal and variable arguments are written straight into the exec
                        // argument list. A literal becomes a parameter name.
                        this.WriteExpression(p.Expression, call);
                        break;
                    }
                    case Relational.ExpressionType.List: {
                        // An int list argument is passed as its table-valued parameter name, such
                        // as @v2.
                        this.WriteLiteralIntListSource((Relational.ListExpression)p.Expression, call);
                        break;
                    }
                    default: {
                        //NB: explicit variables required to properly handle scoped table variables.
                        if (fInto) into.Write(","); else {
                            into.Write("\nselect ");
                            fInto = true;
                        }
                        //grab for real during prepare time while temp variables stack is in scope.
                        var temp = _tempvariables.Get(p.Expression.DbType);
                        into.Write(temp.Name).Write("=");
                        WriteExpression(p.Expression, into);
                        call.Write(temp.Name);
                        break;
                    }
                }
                // The output keyword follows the argument so the procedure can write back to a
                // variable.
                if (p.Output) call.Write(" output");
            }
            // The assignment select is written before the exec, so the temps hold their values
            // when the call reads them.
            writer.Write(into.ToString());
            writer.Write(call.ToString());
            //NB: in unobserved mode, exec/raiseerror failure will take us straight to ER, bypassing iferror after so MAKE SURE to require tx...
            if (statement.ErrorChecking) writer.Write("\nif @@ERROR<>0 or ").Write(error.Name).Write("<>0 goto ER");

            // Argument and return temps are freed after the exec and its check, so later
            // statements can reuse them.
            _tempvariables.LeaveScope();
        }

        //This is perf tweaking, no sense in using literal temptables to inline literal lists.
        private void WriteLiteralIntListSource(Relational.ListExpression expression, SqlWriter writer) {
            // Writes the vector parameter name where a table source or argument is expected,
            // reusing a cached parameter when the same list was seen before.
            writer.Write(CreateLiteralIntVector(expression));
        }

        /// <summary>
        /// Produces a derived table of the form "(select [F] from (values (a), (b)) v7([F]))",
        /// where v7 takes its number from the shared counter.
        /// </summary>
        private void WriteValueListSource(Relational.Vector vector, SqlWriter writer) {
            writer.Write("(select ");
            WriteColumnName(vector.FieldName, writer);
            writer.Write(" from (").Indent();
            WriteValueList(vector.Expressions, writer);
            // The alias comes from the counter shared with parameter names, so each value-list
            // source gets a unique name.
            writer.Outdent().Write("\n) ").Write("v" + _autoparmedlitcount++).Write("(");
            WriteColumnName(vector.FieldName, writer);
            writer.Write("))");
        }

        /// <summary>
        /// Each item becomes its own one-column row in parentheses, comma-separated after the
        /// values keyword.
        /// </summary>
        private void WriteValueList(Relational.ListExpression values, SqlWriter writer) {
            var any = false;
            writer.Write("\nvalues");
            foreach (Relational.Expression value in values.Items) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                writer.Write(" (");
                WriteExpression(value, writer);
                writer.Write(")");
            }
        }

        private void WriteTarget(Relational.Target target, SqlWriter writer) {
            // Only plain tables and temp tables can be targets. Any other kind throws during the
            // build.
            switch (target.TargetType) {
                case Relational.TargetType.Table:
                    WriteTable((Relational.Table)target, writer); break;
                case Relational.TargetType.TempTable:
                    WriteTempTable((Relational.TempTableBase)target, writer); break;

                default:
                    throw new NotSupportedException("Unsupported TargetType: " + target.TargetType);
            }
        }

        private static void WriteTempTable(Relational.TempTableBase table, SqlWriter writer) {
            WriteTempTableName(table, writer);
        }

        private void WriteTable(Relational.Table target, SqlWriter writer) {
            WriteTableName(target.TableName, writer);
        }
        //This section is a double switchup;

        //#1 "simple select" no longer suggests that the object type is exactly subtype Select Simple,
        //but rather that it is equal or subtype of that type, and its rowcount is untruncated.

        //#2 paged no longer suggests that the object is equal or subtype of subtype paged, but rather,
        //simply that rowcount may be truncated (or is part of a complex exec type or union).
        private void WriteSelectStatement(Relational.SelectStatement statement, SqlWriter writer) {
            // Both checks run without else, so a type that is both kinds would write two selects.
            if (statement is Relational.SimpleSelectStatement) {
                this.WriteSimpleSelectStatement((Relational.SimpleSelectStatement)statement, writer);
            }
            if (statement is Relational.PagedSelectStatement) {
                this.WritePagedSelectStatement((Relational.PagedSelectStatement)statement, writer);
            }
        }

        //NB: this internal method is distinct from simple select statement "expression" (no tx / prologue / resultset), as this one writes a recordset to the datasink.
        private void WriteSimpleSelectStatement(Relational.SimpleSelectStatement statement, SqlWriter writer) {
            for (;;) {
                // The same distinct rewrite as the paged select is applied. TopOne moves to the
                // outer select, and the union chain is carried over so the loop goes on with the
                // next member.
                if (statement.Distinct && statement.OrderTerms.Count > 0 && !AllOrderExpressionsAreInSelect(statement)) {
                    var alteredstatement = new Relational.SimpleSelectStatement { Distinct = statement.Distinct };
                    alteredstatement.FromClauses.AddRange(statement.FromClauses);
                    alteredstatement.WhereClause.Terms.AddRange(statement.WhereClause.Terms);
                    alteredstatement.GroupByTerms.AddRange(statement.GroupByTerms);
                    var alteredPagedSelect = new Relational.SimpleSelectStatement { TopOne = statement.TopOne };
                    foreach (var column in statement.SelectColumns) {
                        alteredPagedSelect.Select(column.Expression, _GetOriginalAlias(column));
                    }

                    //We need a dummy alias, which can be a qualifier prefix in order by, to not impact resulting columns.
                    alteredPagedSelect.From(alteredstatement, "__$J1");
                    alteredPagedSelect.OrderTerms.AddRange(statement.OrderTerms);
                    alteredPagedSelect.Union = statement.Union;

                    statement = alteredPagedSelect;
                }
                // Select columns are used first. When there are none, assign columns produce
                // "var=expr" selections, which fill variables instead of returning rows.
                this._WriteSelectStatement(
                        statement.Distinct,
                        statement.TopOne ? 1 : int.MaxValue,
                        _GetSelections(statement.SelectColumns)
                            ?? _GetSelections(statement.AssignColumns),
                        new FromInfo(
                            statement.FromClauses,
                            Context,
                            statement.WhereClause
                        ),
                        statement.WhereClause,
                        statement.GroupByTerms,
                        statement.OrderTerms,
                        writer);
                if (statement.Union == null)
                    break;
                writer.Write("\nunion");
                statement = statement.Union;
            }

            // The hints are written once after the last union member.
            this._WriteSelectOptions(writer);
        }

        private void _WriteSelectOptions(SqlWriter writer) {
            writer.Write(_selectOptions);
        }

        private static bool AllOrderExpressionsAreInSelect(Relational.SelectStatement statement) {
            var orders = from term in statement.OrderTerms select term.Expression;
            var selects = from column in statement.SelectColumns select column.Expression;

            // True when every order expression also appears in the select list. Only then can
            // distinct and order by be written together unchanged.
            return orders.IsSubsetOf(selects);
        }

        /// <summary>
        /// Returns the explicit alias, or the column name of a plain field, or null for other
        /// unnamed expressions. This keeps the rewritten outer select's column names the same as
        /// the original select's.
        /// </summary>
        private static string _GetOriginalAlias(Relational.SelectColumn column) {
            if (column.Alias != null)
                return column.Alias;

            var expression = column.Expression;
            if (expression.Type == Relational.ExpressionType.SelectField)
                return ((Relational.FromClause.Field)expression).ColumnName;

            return null;
        }

        //NB - this is expected to be used in situations that aren't positive, like inline select, perhaps signaling
        //this should instead perhaps be something like inline statement instead, so as to not encourage the use of this internal method.
        //Union / Paged / other complex must have CURSOR which we intend to explicitly not support yet.
        private void WriteSimpleSelectExpression(Relational.SimpleSelectStatement statement, SqlWriter writer) {
            for (;;) {
                this._WriteSelectStatement(
                        statement.Distinct,
                        statement.TopOne ? 1 : int.MaxValue,
                        _GetSelections(statement.SelectColumns)
                            ?? _GetSelections(statement.AssignColumns),
                        new FromInfo(
                            statement.FromClauses,
                            Context,
                            statement.WhereClause
                        ),
                        statement.WhereClause,
                        statement.GroupByTerms,
                        statement.TopOne ? statement.OrderTerms : null,
                        writer);
                if (statement.Union == null)
                    break;
                writer.Write("\nunion");
                statement = statement.Union;
            }
        }

        /// <summary>
        /// Each overload returns null for a null or empty collection, so callers can fall back to
        /// another list with ??.
        /// </summary>
        private static IEnumerable<Selection> _GetSelections(Relational.SelectColumnCollection columns) {
            if (columns == null || columns.Count == 0)
                return null;
            return from column in columns select new Selection(column.Expression, column.Alias);
        }

        private static IEnumerable<Selection> _GetSelections(Relational.AssignColumnCollection columns) {
            if (columns == null || columns.Count == 0)
                return null;
            // Assign columns become capture selections, which are written as "var=expr".
            return from column in columns select new Selection(column.Capture, column.Expression);
        }

        private static IEnumerable<Selection> _GetSelections(Relational.InsertColumnCollection columns) {
            if (columns == null || columns.Count == 0)
                return null;
            // Insert columns carry no alias, so only their expressions are selected.
            return from column in columns select new Selection(column.Expression, null);
        }

        private IEnumerable<Selection> _GetSelections(Relational.SelectOrderCollection columns) {
            if (columns == null || columns.Count == 0)
                return null;
            // Each order term gets a capture temp of type Object, with its direction copied. The
            // query is lazy, so every enumeration takes temps again. WriteSelectStatementPaging
            // materialises it once with ToList.
            return from orderTerm in columns select new Selection(this._tempvariables.Get(DbType.Object), orderTerm.Expression) { Direction = orderTerm.Direction };
        }

        /// <summary>
        /// A selection is either a capture with an expression, written as "var=expr", or an
        /// expression with an optional alias, written as "expr [Alias]". Each constructor sets only
        /// one of the two forms.
        /// </summary>
        private sealed class Selection {
            public Selection(Relational.Variable capture, Relational.Expression expression) {
                Capture = capture;
                Expression = expression;
            }
            public Selection(Relational.Expression expression, string alias) {
                Expression = expression;
                Alias = alias;
            }
            public Relational.Variable Capture { get; private set; }
            public Relational.Expression Expression { get; private set; }
            public string Alias { get; private set; }
            /// <summary>
            /// Direction is set only for order-term captures. Keyset paging reads it to choose the
            /// comparison.
            /// </summary>
            public Relational.Sort Direction { get; set; }
        }

        private void _WriteSelectStatement(bool distinct, int topN, IEnumerable<Selection> selections, FromInfo fromInfo, Relational.Predicate wherePredicate, Relational.ExpressionCollection groupBy, Relational.SelectOrderCollection orderBy, SqlWriter writer) {
            // A skip of 0 makes the overload below write a top clause from topN.
            this._WriteSelectStatement(distinct, 0, topN, selections, fromInfo, wherePredicate, groupBy, orderBy, writer);
        }

        /// <summary>
        /// A skip of 0 uses top. A positive skip uses offset/fetch after the order by instead.
        /// </summary>
        private void _WriteSelectStatement(bool distinct, int skip, int take, IEnumerable<Selection> selections, FromInfo fromInfo, Relational.Predicate wherePredicate, Relational.ExpressionCollection groupBy, Relational.SelectOrderCollection orderBy, SqlWriter writer) {
            // The fromInfo context is pushed so fields in the selections and clauses resolve
            // against this select's sources.
            var oldcontext = PushContext(fromInfo);

            writer.Write("\nselect ");
            if (distinct)
                writer.Write("distinct ");
            if (skip == 0)
                WriteTop(take, writer);
            _Write(selections, writer);

            // Where, group by and order by are formatted to strings before the from clause is
            // written, so fields they reference are enlisted before the from text is produced.
            var where = wherePredicate == null ? string.Empty : FormatPredicate(wherePredicate);
            var groupby = groupBy == null ? string.Empty : FormatGroupByClause(groupBy);
            var orderby = orderBy == null ? string.Empty : FormatOrderByClause(orderBy);

            WriteFromInfo(fromInfo, writer);
            WriteWhereClause(where, writer);
            writer.Write(groupby);
            writer.Write(orderby);
            // Offset/fetch is valid only with an order by, so paging without one fails while the
            // script is being built.
            if (skip > 0) {
                if (orderby == string.Empty)
                    throw new InvalidOperationException("Cannot Page without Order Clause");
                WriteOffsetFetch(writer, skip, take);
            }
            // The previous context is restored so an enclosing statement keeps resolving its own
            // fields.
            PopContext(oldcontext);
        }

        private void _Write(IEnumerable<Selection> selections, SqlWriter writer) {
            // With no selections the select list is "*".
            if (selections == null || !selections.Any()) {
                writer.Write("*");
                return;
            }
            var any = false;
            foreach (var sel in selections) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                this._Write(sel, writer);
            }
        }

        private void _Write(Selection selection, SqlWriter writer) {
            // Capture and alias never occur together, because the two Selection constructors set
            // one or the other.
            if (selection.Capture != null) {
                writer.Write(selection.Capture.Name);
                writer.Write("=");
            }
            WriteExpression(selection.Expression, writer);
            if (selection.Alias != null) {
                writer.Write(" ");
                WriteColumnName(selection.Alias, writer);
            }
        }

        /// <summary>
        /// Writes the page as a result set. With Total, the row count is captured right after it,
        /// and Total is set either from that count or from a separate count select.
        /// </summary>
        private void WritePagedSelectStatement(Relational.PagedSelectStatement statement, SqlWriter writer) {
            bool distinct = statement.Distinct;

            //sanity check for "select distinct (real columns)" against ORDER BY (expressions) is that real columns are strict superset of order by expressions that are not actual columns.
            if (statement.Distinct && statement.OrderTerms.Count > 0 && !AllOrderExpressionsAreInSelect(statement)) {
                var alteredstatement = new Relational.SimpleSelectStatement { Distinct = statement.Distinct };
                alteredstatement.FromClauses.AddRange(statement.FromClauses);
                alteredstatement.WhereClause.Terms.AddRange(statement.WhereClause.Terms);
                alteredstatement.GroupByTerms.AddRange(statement.GroupByTerms);
                var alteredPagedSelect = new Relational.PagedSelectStatement { PageSize = statement.PageSize, PageStart = statement.PageStart, Total = statement.Total };
                foreach (var column in statement.SelectColumns) {
                    alteredPagedSelect.Select(column.Expression, _GetOriginalAlias(column));
                }

                //We need a dummy alias, which can be a qualifier prefix in order by, to not impact resulting columns.
                alteredPagedSelect.From(alteredstatement, "__$J1");
                alteredPagedSelect.OrderTerms.AddRange(statement.OrderTerms);

                statement = alteredPagedSelect;
            }

            var fromInfo = new FromInfo(
                   statement.FromClauses,
                   Context,
                   statement.WhereClause
               );
            var selectColumns = statement.SelectColumns;

            // Pre-enlisting uses the select columns of the statement after any rewrite.
            if (distinct)
                PreEnlistDistinctColumns(_GetSelections(selectColumns), fromInfo);

            var offset = 0;
            Relational.Predicate wherepagestarts = null;
            var total = statement.Total != null;
            Relational.Expression extra = null;
            Relational.Variable rowcountVar = null;
            if (_options.UseOffsetPaging) {
                offset = statement.PageStart;
            } else {
                wherepagestarts = this.WriteSelectStatementPaging(statement, fromInfo, writer);
            }

            _tempvariables.EnterScope();

            if (total) {
                rowcountVar = _tempvariables.Get(DbType.Int32);
                if (statement.PageStart > 0) {
                    if (_options.UseOffsetPaging) {
                        extra = statement.PageStart;
                    } else {
                        var skippedCountVar = _tempvariables.Get(DbType.Int32);
                        WriteErrorRowCountIdentityCaptures(null, skippedCountVar, null, writer);
                        extra = skippedCountVar;
                    }
                }
            }

            _WriteSelectStatement(
                    statement.Distinct,
                    offset,
                    statement.PageSize,
                    _GetSelections(statement.SelectColumns),
                    fromInfo,
                    CombinedWhere(statement.WhereClause, wherepagestarts),
                    statement.GroupByTerms,
                    statement.OrderTerms,
                    writer);
            this._WriteSelectOptions(writer);
            if (total) {
                // This capture must directly follow the page select and its hints, or @@ROWCOUNT
                // would describe another statement.
                WriteErrorRowCountIdentityCaptures(null, rowcountVar, null, writer);
                //second RS..
                writer.Write("\nif ");
                if (statement.PageStart > 0 && _options.UseOffsetPaging)
                    writer.Write("0<").Write(rowcountVar.Name).Write(" and ");
                writer.Write(rowcountVar.Name).Write("<");
                WriteExpression(statement.PageSize, writer);
                writer.Write(" select ").Write(statement.Total.Name).Write("=").Write(rowcountVar.Name);
                if (extra != null) {
                    writer.Write("+");
                    WriteExpression(extra, writer);
                }
                writer.Write("\nelse ").Indent();
                // The count select assigns to the Total variable, so it returns no result set and
                // needs no _resultmap entry.
                this._WriteSelectStatement(
                        distinct: false,
                        topN: int.MaxValue,
                        selections: new[] { new Selection(statement.Total, Relational.Expression.Count()) },
                        fromInfo: fromInfo,
                        wherePredicate: statement.WhereClause,
                        groupBy: null,
                        orderBy: null,
                        writer: writer);
                this._WriteSelectOptions(writer);
                writer.Outdent();
            }

            _tempvariables.LeaveScope();
        }

        /// <summary>
        /// Writes each selected expression into a discarded writer only so that its fields are
        /// enlisted in fromInfo before the real select is written.
        /// </summary>
        private void PreEnlistDistinctColumns(IEnumerable<Selection> selections, FromInfo fromInfo) {
            var oldcontext = PushContext(fromInfo);

            foreach (var sel in selections) {
                // Each expression gets a fresh writer that is thrown away. Only the enlistment
                // side effect of writing it is kept.
                SqlWriter discard = SqlWriter.Create();
                WriteExpression(sel.Expression, discard);
            }

            PopContext(oldcontext);
        }

        /// <summary>
        /// For example, where "A=1" with page predicate P gives "A=1 and P". An empty where gives P
        /// alone, and a missing predicate leaves the where unchanged.
        /// </summary>
        private static Relational.Predicate CombinedWhere(Relational.LogicPredicate whereClause, Relational.Predicate wherepagestarts) {
            if (wherepagestarts == null)
                return whereClause;
            if (whereClause.Terms.Count == 0)
                return wherepagestarts;
            return Relational.Predicate.And(whereClause, wherepagestarts);
        }

        /// <summary>
        /// Keyset paging. A select of the order terms into temp variables runs over the first
        /// PageStart rows and leaves the last row's values in them. The returned predicate then
        /// selects rows past that point. It returns null when PageStart is 0.
        /// </summary>
        private Relational.Predicate WriteSelectStatementPaging(Relational.PagedSelectStatement statement, FromInfo fromInfo, SqlWriter writer) {
            if (statement.PageStart == 0)
                return null;
            int terms = statement.OrderTerms.Count;
            // Keyset paging compares against order-term values, so a page start without an order
            // by throws during the build.
            if (terms == 0)
                throw new InvalidOperationException("Cannot Page without Order");

            // ToList takes the temps once, so the capture select and the predicate below refer to
            // the same variables.
            var selections = _GetSelections(statement.OrderTerms).ToList();

            // The select assigns the order-term values into the temps over the first PageStart
            // rows in order, so afterwards they hold the last skipped row's values. The count of
            // rows it read is what the Total logic later captures as the skipped count.
            _WriteSelectStatement(
                    statement.Distinct,
                    statement.PageStart,
                    selections,
                    fromInfo,
                    statement.WhereClause,
                    null,
                    statement.OrderTerms,
                    writer);
            this._WriteSelectOptions(writer);

            Relational.Predicate wherepaging = null;
            // Built from the last order term to the first. For terms (a, b), this gives a-after or
            // (a-equal and b-after).
            for (var i = selections.Count; i > 0; i--) {
                var selection = selections[i - 1];
                Relational.Variable tempvar = selection.Capture;
                Relational.Expression ordertermexpr = selection.Expression;
                Relational.Predicate lastclause = ComparesDifferent(ordertermexpr, tempvar, selection.Direction);

                // For a single ascending term a, the predicate is "a is not null and (a > t or t
                // is null)", where t holds the last skipped value.
                wherepaging = wherepaging == null
                                ? lastclause
                                : lastclause.Or(ComparesEqual(ordertermexpr, tempvar, selection.Direction).And(wherepaging));
            }

            return wherepaging;
        }

        /// <summary>
        /// Equal also counts a null on the side sorted first. For ascending, that is a null temp
        /// value, and for descending, a null row value. This matches SQL Server sorting nulls
        /// lowest.
        /// </summary>
        private static Relational.Predicate ComparesEqual(Relational.Expression ordertermexpr, Relational.Variable tempvar, Relational.Sort direction) {
            return ordertermexpr.EqualTo(tempvar).Or((direction == Relational.Sort.Ascending ? tempvar : ordertermexpr).IsNull());
        }

        /// <summary>
        /// Ascending: a non-null value after the temp, or any non-null value once the temp is null.
        /// Descending: a smaller value or null, and only when the temp is not null.
        /// </summary>
        private static Relational.Predicate ComparesDifferent(Relational.Expression ordertermexpr, Relational.Variable tempvar, Relational.Sort direction) {
            if (direction != Relational.Sort.Ascending)
                return tempvar.IsNotNull().And(ordertermexpr.IsLessThan(tempvar).Or(ordertermexpr.IsNull()));

            return ordertermexpr.IsNotNull().And(ordertermexpr.IsGreaterThan(tempvar).Or(tempvar.IsNull()));
        }

        /// <summary>
        /// The correlated query path uses this header with its own select list.
        /// </summary>
        private void WriteSelectStatementHeader(bool distinct, int top, SqlWriter writer) {
            writer.Write("\nselect ");
            if (distinct)
                writer.Write("distinct ");
            WriteTop(top, writer);
        }

        /// <summary>
        /// int.MaxValue means no limit. Negative values become 0. A limit of 1 is written inline,
        /// and other limits go through a parameter so that different page sizes share one statement
        /// text.
        /// </summary>
        private void WriteTop(int top, SqlWriter writer) {
            // For example, a limit of 50 becomes "top(@p3) ". A later limit of 50 reuses @p3
            // through the literal cache.
            if (top != int.MaxValue) {
                top = Math.Max(top, 0);
                if (top == 1) {
                    writer.Write("top 1 ");
                    return;
                }
                writer.Write("top(").Write(this.CreateLiteralParameter(DbType.Int32, top)).Write(") ");
            }
        }

        /// <summary>
        /// Offset and fetch go through WriteExpression like any other value. A fetch of
        /// int.MaxValue writes only "offset N rows", with no fetch clause.
        /// </summary>
        private void WriteOffsetFetch(SqlWriter writer, int offset, int fetch) {
            writer.Write("\noffset ");
            WriteExpression(offset, writer);
            writer.Write(" rows");
            if (fetch != int.MaxValue) {
                writer.Write(" fetch next ");
                WriteExpression(fetch, writer);
                writer.Write(" rows only");
            }
        }

        /// <summary>
        /// An empty collection returns an empty string, which _WriteSelectStatement takes to mean
        /// no order by.
        /// </summary>
        private string FormatOrderByClause(Relational.SelectOrderCollection orderTerms) {
            if (orderTerms.Count == 0)
                return string.Empty;
            var writer = SqlWriter.Create();
            writer.Write("\norder by ");

            var any = false;
            // Repeated order expressions are written once, keeping the first direction.
            var order = orderTerms.DistinctOn(term => term.Expression);

            foreach (var orderTerm in order) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteExpression(orderTerm.Expression, writer);
                // Ascending is the SQL default, so only descending terms get a keyword.
                if (orderTerm.Direction == Relational.Sort.Descending)
                    writer.Write(" desc");
            }
            return writer.ToString();
        }

        /// <summary>
        /// Terms are comma-separated after "group by". An empty collection gives an empty string.
        /// </summary>
        private string FormatGroupByClause(Relational.ExpressionCollection groupbyterms) {
            if (groupbyterms.Count == 0)
                return string.Empty;
            var writer = SqlWriter.Create();
            writer.Write("\ngroup by ");

            var any = false;
            foreach (var groupExpr in groupbyterms) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteExpression(groupExpr, writer);
            }
            return writer.ToString();
        }

        private static void WriteWhereClause(string where, SqlWriter writer) {
            // The where keyword is written only when there is predicate text.
            if (where.Length != 0) {
                writer.Write("\nwhere ");
                writer.Write(where);
            }
        }

        private static void WriteWhereClause(string where, string moreWhere, SqlWriter writer) {
            where = where ?? string.Empty;
            moreWhere = moreWhere ?? string.Empty;
            if (where.Length + moreWhere.Length == 0)
                return;
            writer.Write("\nwhere ");
            if (where.Length > 0) {
                writer.Write(where);
                if (moreWhere.Length > 0) {
                    writer.Indent();
                    writer.Write("\nand ").Write(moreWhere);
                    writer.Outdent();
                }

            } else {
                writer.Write(moreWhere);
            }
        }

        /// <summary>
        /// The from text is returned as a string so the upsert can write the same clause twice.
        /// </summary>
        private string FormatFromClause(FromInfo frominfo) {
            var writer = SqlWriter.Create();
            this.WriteFromInfo(frominfo, writer);
            return writer.ToString();
        }

        private void WriteFromInfo(FromInfo frominfo, SqlWriter writer) {
            WriteFromBaseTables(frominfo.BaseTables, writer);
        }

        /// <summary>
        /// Base tables are comma-separated after "from". Each is written with its own context, so
        /// its on clauses and source resolve fields against that table.
        /// </summary>
        private void WriteFromBaseTables(IEnumerable<BaseTableInfo> basetables, SqlWriter writer) {
            var any = false;
            foreach (BaseTableInfo baseinfo in basetables) {
                if (any) {
                    writer.Write(",\n");
                } else {
                    writer.Write("\nfrom ");
                    any = true;
                }
                IFieldContext oldcontext = PushContext(baseinfo);

                // The on clauses are formatted before the source, so their fields are enlisted
                // before the source's field lists are written.
                PrepareOnClauses(baseinfo.Joins);
                WriteSourceAndAlias(baseinfo, writer);
                WriteJoins(baseinfo, writer);

                PopContext(oldcontext);
            }
        }

        private void WriteSourceAndAlias(BaseTableInfo info, SqlWriter writer) {
            // A correlated source is written from its enlisted fields and base tables rather than
            // as a plain subquery.
            if (info.TableContext is CorrelatedQueryContext)
                this.WriteCorrelatedQueryContext((Relational.SimpleSelectStatement)info.Table.Source, (CorrelatedQueryContext)info.TableContext, writer);
            else
                this.WriteSource(info.Table.Source, writer);
            // The alias is written bare after the source, without brackets.
            if (info.Table.Alias != null) {
                writer.Write(" ").Write(info.Table.Alias);
            }

            WriteTableHint(writer, info.Table);
        }

        private void WriteSourceAndAlias(SimpleJoinInfo info, SqlWriter writer) {
            if (info.SourceContext is CorrelatedQueryContext)
                this.WriteCorrelatedQueryContext((Relational.SimpleSelectStatement)info.Join.Source, (CorrelatedQueryContext)info.SourceContext, writer);
            else
                this.WriteSource(info.Join.Source, writer);
            if (info.Join.Alias != null) {
                writer.Write(" ").Write(info.Join.Alias);
            }

            WriteTableHint(writer, info.Join);
        }

        /// <summary>
        /// Hints apply only to real tables: READPAST skips rows locked by others, and TABLOCK takes
        /// a table-level lock. Other locking values and other source kinds write nothing.
        /// </summary>
        private static void WriteTableHint(SqlWriter writer, Relational.FromClause fromClause) {
            if (fromClause.Source.SourceType == Relational.SourceType.Table) {
                switch (fromClause.Locking) {
                    case Relational.Locking.Skip:
                        writer.Write(" WITH(READPAST)"); break;
                    case Relational.Locking.Table:
                        writer.Write(" WITH(TABLOCK)"); break;
                }
            }
        }

        /// <summary>
        /// Dispatches on the source kind. An unsupported kind throws during the build.
        /// </summary>
        private void WriteSource(Relational.Source source, SqlWriter writer) {
            switch (source.SourceType) {
                case Relational.SourceType.Table:
                    WriteTable((Relational.Table)source, writer); break;
                case Relational.SourceType.Vector:
                    WriteVectorSource((Relational.Vector)source, writer); break;
                case Relational.SourceType.SelectStatement:
                    WriteSelectStatementSource((Relational.SimpleSelectStatement)source, writer); break;
                case Relational.SourceType.TempTable:
                    WriteTempTable((Relational.TempTableBase)source, writer); break;
                case Relational.SourceType.Function:
                    this.WriteFunctionExpression((Relational.FunctionExpression)source, writer);
                    break;
                case Relational.SourceType.FullTextSearch:
                    this.WriteFullTextSearchSource((Relational.FullTextSearchSource)source, writer);
                    break;
                default:
                    throw new NotSupportedException("Unsupported SourceType: " + source.SourceType);
            }
        }

        private void WriteVectorSource(Relational.Vector vector, SqlWriter writer) {
            // Int32 literal lists become a table-valued parameter. Other lists become an inline
            // values table with its own alias.
            if (vector.Expressions.IsAllLiterals && vector.Expressions.ItemDbType == DbType.Int32) {
                this.WriteLiteralIntListSource(vector.Expressions, writer);
            } else {
                this.WriteValueListSource(vector, writer);
            }
        }

        /// <summary>
        /// Produces "ContainsTable(table,[column],term)". The raw pattern is rewritten first and
        /// then written through WriteExpression.
        /// </summary>
        private void WriteFullTextSearchSource(Relational.FullTextSearchSource source, SqlWriter writer) {
            var searchTerm = new ElviRa.Utility.SearchTermRewriter().Rewrite(source.RawPattern);
            var expr = (Relational.Expression)searchTerm;
            writer.Write("ContainsTable(");
            WriteTableName(source.TableName, writer);
            writer.Write(",");
            WriteColumnName(source.Column, writer);
            writer.Write(",");
            WriteExpression(expr, writer);
            writer.Write(")");
        }

        /// <summary>
        /// The subquery is parenthesised, and its closing parenthesis goes on its own line after
        /// the indented select.
        /// </summary>
        private void WriteSelectStatementSource(Relational.SimpleSelectStatement stmt, SqlWriter writer) {
            writer.Write("(");
            writer.Indent();
            this.WriteSimpleSelectExpression(stmt, writer);
            writer.Outdent();
            writer.Write("\n)");
        }

        /// <summary>
        /// The select list comes from the fields enlisted in the correlated context, not from the
        /// statement's own columns, and the from clause comes from that context's base tables.
        /// </summary>
        private void WriteCorrelatedQueryContext(Relational.SimpleSelectStatement parentStatement, CorrelatedQueryContext context, SqlWriter writer) {
            writer.Write("(");
            writer.Indent();
            IFieldContext oldContext = PushContext(context);
            WriteSelectStatementHeader(parentStatement.Distinct, parentStatement.TopOne ? 1 : int.MaxValue, writer);
            WriteEnlistedFields(context.Enlistments, writer);
            var where = FormatPredicate(parentStatement.WhereClause);
            var groupby = FormatGroupByClause(parentStatement.GroupByTerms);
            var orderby = FormatOrderByClause(parentStatement.OrderTerms);
            WriteFromBaseTables(context.BaseTables, writer);
            // Passing null as the second part makes this the same as the one-part where clause.
            WriteWhereClause(where, null, writer);
            writer.Write(groupby);
            // The order by is kept only with top 1, since a derived table accepts order by only
            // together with top.
            if (parentStatement.TopOne) writer.Write(orderby);
            PopContext(oldContext);
            writer.Outdent();
            writer.Write("\n)");
        }

        /// <summary>
        /// Left, inner merge and plain joins take an on clause. Outer and cross apply take none.
        /// For example, a left join gives "left join source alias on P".
        /// </summary>
        private void WriteJoins(BaseTableInfo info, SqlWriter writer) {
            foreach (IJoinInfo joinInfo in info.Joins) {
                string joinOp;
                string onClause = null;
                switch (joinInfo.JoinType) {
                    case Relational.JoinType.LeftJoin:
                        joinOp = "\nleft join ";
                        // OnClause was filled earlier by PrepareOnClauses, under the same base
                        // table's context.
                        onClause = " on " + joinInfo.OnClause;
                        break;
                    case Relational.JoinType.InnerMergeJoin:
                        joinOp = "\ninner merge join ";
                        onClause = " on " + joinInfo.OnClause;
                        break;
                    case Relational.JoinType.OuterApply:
                        joinOp = "\nouter apply ";
                        break;
                    case Relational.JoinType.CrossApply:
                        joinOp = "\ncross apply ";
                        break;
                    default:
                        joinOp = "\njoin ";
                        onClause = " on " + joinInfo.OnClause;
                        break;
                }
                writer.Write(joinOp);
                // A join of any other IJoinInfo type writes only the join keyword.
                if (joinInfo is SimpleJoinInfo)
                    WriteSimpleJoin((SimpleJoinInfo)joinInfo, onClause, writer);
                else if (joinInfo is NestedJoinInfo)
                    WriteNestedJoin((NestedJoinInfo)joinInfo, onClause, writer);
            }
        }

        private void WriteSimpleJoin(SimpleJoinInfo info, string onClause, SqlWriter writer) {
            WriteSourceAndAlias(info, writer);
            if (onClause != null) {
                writer.Write(onClause);
            }
        }

        /// <summary>
        /// Produces a derived table of the enlisted fields over comma-separated sources, such as
        /// "(select a.[X] X1 from S a) J on P". The context is pushed so fields resolve inside the
        /// nested join.
        /// </summary>
        private void WriteNestedJoin(NestedJoinInfo info, string onClause, SqlWriter writer) {
            IFieldContext oldcontext = PushContext(info);
            writer.Write("(select ");
            WriteEnlistedFields(info.Enlistments, writer);
            writer.Indent();
            var any = false;
            foreach (SimpleJoinInfo subInfo in info.Joins) {
                if (any) {
                    writer.Write(",\n");
                } else {
                    writer.Write("\nfrom ");
                    any = true;
                }
                WriteSourceAndAlias(subInfo, writer);
            }
            writer.Write("\n) ").Write(info.Alias);
            if (onClause != null)
                writer.Write(onClause);
            writer.Outdent();
            PopContext(oldcontext);
        }

        private static void WriteEnlistedFields(ICollection enlistments, SqlWriter writer) {
            // With nothing enlisted, the list is "*".
            if (enlistments.Count == 0) {
                writer.Write("*");
                return;
            }
            var any = false;
            foreach (Enlistment enlisted in enlistments) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }

                // Each enlisted field is written as "alias.[Column] OutAlias", so outer references
                // use the output alias.
                WriteAliasDotColumn(enlisted.TableAlias, enlisted.ColumnName, writer);
                writer.Write(" ").Write(enlisted.Alias);
            }
        }

        /// <summary>
        /// On-clauses are formatted before the source is written, while this base table's context
        /// is current.
        /// </summary>
        private void PrepareOnClauses(IEnumerable joins) {
            foreach (IJoinInfo joinInfo in joins) {
                // The formatted text is stored on each join for WriteJoins to place after its
                // source.
                joinInfo.OnClause = FormatPredicate(joinInfo.OnPredicate);
            }
        }

        private void WriteExpression(Relational.Expression expression, SqlWriter writer) {
            // Every expression kind is written through this switch. An unknown kind throws
            // NotImplementedException during the build.
            switch (expression.Type) {
                case Relational.ExpressionType.Null: WriteNullExpression(writer); break;
                case Relational.ExpressionType.Literal: WriteLiteralExpression((Relational.LiteralExpression)expression, writer); break;
                case Relational.ExpressionType.Variable: WriteVariableExpression((Relational.Variable)expression, writer); break;
                case Relational.ExpressionType.IfNull: WriteIfNullExpression((Relational.IfNullExpression)expression, writer); break;
                case Relational.ExpressionType.Switch: WriteSwitchExpression((Relational.SwitchExpression)expression, writer); break;
                case Relational.ExpressionType.Case: WriteCaseExpression((Relational.CaseExpression)expression, writer); break;
                case Relational.ExpressionType.List: WriteListExpression((Relational.ListExpression)expression, writer); break;
                case Relational.ExpressionType.SelectField: WriteSelectFieldExpression((Relational.FromClause.Field)expression, writer); break;
                case Relational.ExpressionType.DeleteField: WriteDeleteFieldExpression((Relational.DeleteStatement.Field)expression, writer); break;
                case Relational.ExpressionType.Subquery: this.WriteSubqueryExpression((Relational.SubqueryExpression)expression, writer); break;
                case Relational.ExpressionType.Function: WriteFunctionExpression((Relational.FunctionExpression)expression, writer); break;
                case Relational.ExpressionType.Addition: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "+", writer); break;
                case Relational.ExpressionType.Subtraction: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "-", writer); break;
                case Relational.ExpressionType.Multiplication: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "*", writer); break;
                case Relational.ExpressionType.Division: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "/", writer); break;
                case Relational.ExpressionType.Modulo: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "%", writer); break;
                case Relational.ExpressionType.BitwiseAnd: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "&", writer); break;
                case Relational.ExpressionType.BitwiseOr: WriteArithmeticExpression((Relational.ArithmeticExpression)expression, "|", writer); break;
                case Relational.ExpressionType.BitwiseNot: WriteUnaryExpression((Relational.UnaryExpression)expression, "~", writer); break;
                case Relational.ExpressionType.Concatenation: WriteConcatenationExpression((Relational.ListExpression)expression, writer); break;
                case Relational.ExpressionType.Count: WriteFunctionExpression((Relational.UnaryExpression)expression, "count", writer); break;
                case Relational.ExpressionType.Sum: WriteFunctionExpression((Relational.UnaryExpression)expression, "sum", writer); break;
                case Relational.ExpressionType.Max: WriteFunctionExpression((Relational.UnaryExpression)expression, "max", writer); break;
                case Relational.ExpressionType.Min: WriteFunctionExpression((Relational.UnaryExpression)expression, "min", writer); break;
                case Relational.ExpressionType.Cast: WriteCastExpression((Relational.CastExpression)expression, writer); break;
                case Relational.ExpressionType.Predicate: WritePredicateExpression((Relational.PredicateExpression)expression, writer); break;
                case Relational.ExpressionType.RowCount: WriteRowCountExpression(writer); break;
                case Relational.ExpressionType.DateDiff: WriteDateDiffExpression((Relational.DateDiffExpression)expression, writer); break;
                case Relational.ExpressionType.DateAdd: WriteDateAddExpression((Relational.DateAddExpression)expression, writer); break;
                case Relational.ExpressionType.NullIf: WriteNullIfExpression((Relational.NullIfExpression)expression, writer); break;
                case Relational.ExpressionType.BlobHandle: WriteBlobHandleExpression((Relational.BlobHandleExpression)expression, writer); break;
                case Relational.ExpressionType.DataLength: WriteDataLengthExpression((Relational.UnaryExpression)expression, writer); break;
                case Relational.ExpressionType.CurrentDate: WriteCurrentDateExpression(writer); break;
                case Relational.ExpressionType.DateValue: WriteDateValueExpression((Relational.UnaryExpression)expression, writer); break;
                case Relational.ExpressionType.DayOfWeek: WriteDayOfWeekExpression((Relational.UnaryExpression)expression, writer); break;
                case Relational.ExpressionType.DateWithoutTime: WriteDateWithoutTimeExpression((Relational.UnaryExpression)expression, writer); break;
                case Relational.ExpressionType.FieldReference: WriteFieldReferenceExpression((Relational.FieldReferenceExpression)expression, writer); break;
                case Relational.ExpressionType.Distinct: WriteFunctionExpression((Relational.UnaryExpression)expression, "distinct", writer); break;
                case Relational.ExpressionType.Upper: WriteFunctionExpression((Relational.UnaryExpression)expression, "upper", writer); break;
                case Relational.ExpressionType.DeletedField: WriteDeletedFieldExpression((Relational.DeleteStatement.DeletedField)expression, writer); break;
                default: throw new NotImplementedException("Unsupported expression type: " + expression.Type);
            }
        }

        /// <summary>
        /// Subtracting one makes the first day of the week 0, counted from the server's datepart
        /// weekday.
        /// </summary>
        private void WriteDayOfWeekExpression(Relational.UnaryExpression expression, SqlWriter writer) {
            // The result ranges from 0 to 6 for the seven weekday numbers.
            writer.Write("datepart(weekday, ");
            WriteExpression(expression.InnerExpression, writer);
            writer.Write(")-1");
        }

        private void WriteDateWithoutTimeExpression(Relational.UnaryExpression expression, SqlWriter writer) {
            // The result has date type, while WriteDateValueExpression keeps the datetime type.
            writer.Write("convert(date, ");
            WriteExpression(expression.InnerExpression, writer);
            writer.Write(")");
        }

        /// <summary>
        /// Casting to float and flooring drops the fraction of a day, which leaves midnight of the
        /// same date.
        /// </summary>
        private void WriteDateValueExpression(Relational.UnaryExpression expression, SqlWriter writer) {
            writer.Write("cast(floor(cast(");
            WriteExpression(expression.InnerExpression, writer);
            writer.Write(" as float)) as datetime)");
        }

        private static void WriteFieldReferenceExpression(Relational.FieldReferenceExpression expression, SqlWriter writer) {
            // The table and column are used as given, with no translation through Context.
            WriteAliasDotColumn(expression.Table, expression.Column, writer);
        }

        private static void WriteCurrentDateExpression(SqlWriter writer) {
            // The UTC clock is used, not the server's local time.
            writer.Write("GETUTCDATE()");
        }

        private void WriteDataLengthExpression(Relational.UnaryExpression expression, SqlWriter writer) {
            writer.Write("DATALENGTH(");
            WriteExpression(expression.InnerExpression, writer);
            writer.Write(")");
        }

        private void WriteBlobHandleExpression(Relational.BlobHandleExpression expression, SqlWriter writer) {
            // The pointer is taken to the blob field resolved through the current context.
            writer.Write("TEXTPTR(");
            this.WriteSelectFieldExpression(expression.BlobField, writer);
            writer.Write(")");
        }

        private void WriteDateDiffExpression(Relational.DateDiffExpression diffExpression, SqlWriter writer) {
            writer.Write("DateDiff(");
            // The DatePart enum member name is written as the datepart argument.
            writer.Write(diffExpression.DatePart.ToString());
            writer.Write(",");
            WriteExpression(diffExpression.BeginDate, writer);
            writer.Write(",");
            WriteExpression(diffExpression.EndDate, writer);
            writer.Write(")");
        }

        private void WriteDateAddExpression(Relational.DateAddExpression addExpression, SqlWriter writer) {
            writer.Write("DateAdd(");
            writer.Write(addExpression.DatePart.ToString());
            writer.Write(",");
            WriteExpression(addExpression.Number, writer);
            writer.Write(",");
            WriteExpression(addExpression.Date, writer);
            writer.Write(")");
        }

        private static void WriteRowCountExpression(SqlWriter writer) {
            // The value is read where this expression runs, so it reflects the statement just
            // before it.
            writer.Write("@@ROWCOUNT");
        }

        private void WritePredicateExpression(Relational.PredicateExpression expression, SqlWriter writer) {
            // Produces a bit: 1 when the predicate is true, and 0 when it is false or unknown.
            writer.Write("cast(case when ");
            WritePredicate(expression.Predicate, writer);
            writer.Write(" then 1 else 0 end as bit)");
        }

        private void WriteCastExpression(Relational.CastExpression expression, SqlWriter writer) {
            writer.Write("cast(");
            WriteExpression(expression.Expression, writer);
            writer.Write(" as ");
            // The target type is written from the DbType by the writer.
            writer.WriteDataType(expression.DbType);
            writer.Write(")");
        }

        private void WriteSubqueryExpression(Relational.SubqueryExpression expression, SqlWriter writer) {
            // The subquery is written as a parenthesised select, with the same order by rule as
            // derived tables.
            WriteSelectStatementSource(expression.SelectStatement, writer);
        }

        private static void WriteNullExpression(SqlWriter writer) {
            writer.Write("null");
        }

        /// <summary>
        /// Most literals become parameters. Byte and Boolean literals, or literals that forbid
        /// parameterization, are inlined as text.
        /// </summary>
        private void WriteLiteralExpression(Relational.LiteralExpression expression, SqlWriter writer) {
            if (DoParameterizeLiteral(expression))
                writer.Write(this.CreateLiteralParameter(expression.DbType, expression.Value));
            else
                writer.Write(SqlTypeMeta.FormatLiteral(expression.DbType, expression.Value));
        }

        private static bool DoParameterizeLiteral(Relational.LiteralExpression expression) {
            // A literal that forbids parameterisation is always inlined, whatever its type.
            if (expression.ParameterizationForbidden) return false;
            DbType type = expression.DbType;
            if (type == DbType.Byte || type == DbType.Boolean)
                return false;
            return true;
        }

        private static void WriteVariableExpression(Relational.Variable variable, SqlWriter writer) {
            writer.Write(variable.Name);
        }

        private void WriteIfNullExpression(Relational.IfNullExpression expression, SqlWriter writer) {
            // isnull replaces a null test value with the replacement, whose value is converted to
            // the test value's type.
            writer.Write("isnull(");
            WriteExpression(expression.Test, writer);
            writer.Write(",");
            WriteExpression(expression.Replacement, writer);
            writer.Write(")");
        }

        /// <summary>
        /// An empty switch reduces to its default, or to null when there is none, because "case"
        /// with no "when" is not valid.
        /// </summary>
        private void WriteSwitchExpression(Relational.SwitchExpression expression, SqlWriter writer) {
            if (expression.Clauses.Count == 0) {
                if (expression.Default == null)
                    WriteNullExpression(writer);
                else
                    WriteExpression(expression.Default, writer);
                return;
            }
            // A simple case compares the test value with each match. For example, "case x when 1
            // then 'a' else 'b' end".
            writer.Write("case ");
            WriteExpression(expression.Test, writer);
            foreach (Relational.SwitchExpression.Clause clause in expression.Clauses) {
                writer.Write(" when ");
                WriteExpression(clause.Match, writer);
                writer.Write(" then ");
                WriteExpression(clause.Result, writer);
            }
            if (expression.Default != null) {
                writer.Write(" else ");
                WriteExpression(expression.Default, writer);
            }
            writer.Write(" end");
        }

        private void WriteCaseExpression(Relational.CaseExpression expression, SqlWriter writer) {
            // A searched case follows the same empty rule: no clauses reduce to the default, or to
            // null.
            if (expression.Clauses.Count == 0) {
                if (expression.Default == null)
                    WriteNullExpression(writer);
                else
                    WriteExpression(expression.Default, writer);
                return;
            }
            writer.Write("case");
            foreach (Relational.CaseExpression.Clause clause in expression.Clauses) {
                writer.Write(" when ");
                this.WritePredicate(clause.Test, writer);
                writer.Write(" then ");
                WriteExpression(clause.Result, writer);
            }
            if (expression.Default != null) {
                writer.Write(" else ");
                WriteExpression(expression.Default, writer);
            }
            writer.Write(" end");
        }

        private void WriteListExpression(Relational.ListExpression expression, SqlWriter writer) {
            // Int32 literal lists become a table-valued parameter subquery, and string literal
            // lists are inlined. Everything else, including mixed or non-literal lists, is written
            // item by item.
            if (expression.IsAllLiterals) {
                switch (expression.ItemDbType) {
                    case DbType.Int32:
                        WriteLiteralIntListExpression(expression, writer);
                        return;

                    case DbType.AnsiString:
                    case DbType.String:
                    case DbType.AnsiStringFixedLength:
                    case DbType.StringFixedLength:
                        WriteInlineLiteralListExpression(expression, writer);
                        return;
                }
            }

            WriteGenericListExpression(expression, writer);
        }

        //This is a perf tweak, the formerly non-parameterized inlines can be converted to rowset, so long as they are literal ints
        private void WriteLiteralIntListExpression(Relational.ListExpression expression, SqlWriter writer) {
            // For example, "(select Value from @v1)", which can follow "in".
            writer.Write("(select Value from ");
            this.WriteLiteralIntListSource(expression, writer);
            writer.Write(")");
        }

        /// <summary>
        /// String literals are inlined through FormatLiteral rather than parameterised, so each
        /// different list gives different statement text.
        /// </summary>
        private static void WriteInlineLiteralListExpression(Relational.ListExpression expression, SqlWriter writer) {
            writer.Write("(");
            var any = false;
            foreach (Relational.LiteralExpression item in expression.Items) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                writer.Write(SqlTypeMeta.FormatLiteral(item.DbType, item.Value));
            }
            writer.Write(")");
        }

        private void WriteGenericListExpression(Relational.ListExpression expression, SqlWriter writer) {
            writer.Write("(");
            var any = false;
            foreach (Relational.Expression item in expression.Items) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteExpression(item, writer);
            }
            writer.Write(")");
        }

        /// <summary>
        /// Items are joined with "+" without parentheses, which is string concatenation for
        /// character operands.
        /// </summary>
        private void WriteConcatenationExpression(Relational.ListExpression expression, SqlWriter writer) {
            var any = false;
            foreach (Relational.Expression item in expression.Items) {
                if (any) {
                    writer.Write("+");
                } else {
                    any = true;
                }
                WriteExpression(item, writer);
            }
        }

        private void WriteSelectFieldExpression(Relational.FromClause.Field field, SqlWriter writer) {
            // The translation depends on the context currently pushed, so a field written outside
            // its select's scope may resolve against the wrong sources.
            FieldInfo info = Context.Translate(field);
            WriteAliasDotColumn(info.TableAlias, info.ColumnName, writer);
        }

        private static void WriteDeleteFieldExpression(Relational.DeleteStatement.Field field, SqlWriter writer) {
            // Delete fields are written as bare column names, which refer to the single table of
            // the delete.
            WriteColumnName(field.ColumnName, writer);
        }

        private static void WriteAliasDotColumn(string tablealias, string columnname, SqlWriter writer) {
            // The alias is written unbracketed and the column bracketed, as in t1.[Name].
            writer.Write(tablealias).Write(".[").Write(columnname).Write("]");
        }

        private static void WriteTableDotColumn(string tablename, string columnname, SqlWriter writer) {
            // Both parts are bracketed, as in [Orders].[Id]. The key condition of the upsert uses
            // this form.
            writer.Write("[").Write(tablename).Write("].[").Write(columnname).Write("]");
        }

        private void WriteFunctionExpression(Relational.FunctionExpression expression, SqlWriter writer) {
            // The function name is written exactly as given, followed by comma-separated
            // arguments.
            writer.Write(expression.Name).Write("(");
            var any = false;
            foreach (Relational.Expression sub in expression.Arguments) {
                if (any) {
                    writer.Write(",");
                } else {
                    any = true;
                }
                WriteExpression(sub, writer);
            }
            writer.Write(")");
        }

        private void WriteArithmeticExpression(Relational.ArithmeticExpression expression, string op, SqlWriter writer) {
            // Each binary operation is parenthesised, so nesting keeps the model's grouping. For
            // example, (a+b)*c is written ((a+b)*c).
            writer.Write("(");
            WriteExpression(expression.Expression1, writer);
            writer.Write(op);
            WriteExpression(expression.Expression2, writer);
            writer.Write(")");
        }

        private void WriteUnaryExpression(Relational.UnaryExpression expression, string op, SqlWriter writer) {
            // The operator is written directly before the operand, with no parentheses.
            writer.Write(op);
            WriteExpression(expression.InnerExpression, writer);
        }

        private void WriteFunctionExpression(Relational.UnaryExpression expression, string name, SqlWriter writer) {
            // Used for aggregates and for distinct. For example, a Count around a Distinct gives
            // "count(distinct(x))".
            writer.Write(name).Write("(");
            WriteExpression(expression.InnerExpression, writer);
            writer.Write(")");
        }

        private void WriteNullIfExpression(Relational.NullIfExpression expression, SqlWriter writer) {
            // nullif returns null when both sides are equal, and the left value otherwise.
            writer.Write("nullif(");
            WriteExpression(expression.Left, writer);
            writer.Write(",");
            WriteExpression(expression.Right, writer);
            writer.Write(")");
        }

        private void WriteDeletedFieldExpression(Relational.DeleteStatement.DeletedField field, SqlWriter writer) {
            // deleted is the pseudo-table of the delete's output clause, so these fields read the
            // removed rows.
            writer.Write("deleted.");
            WriteColumnName(field.ColumnName, writer);
        }

        private string FormatPredicate(Relational.Predicate pred) {
            // A null predicate gives empty text, which the where writers treat as no clause.
            if (pred == null)
                return string.Empty;
            SqlWriter writer = SqlWriter.Create();
            WritePredicate(pred, writer);
            return writer.ToString();
        }

        private void WritePredicate(Relational.Predicate predicate, SqlWriter writer) {
            // Negative polarity is written with the opposite operator. For example, Equal becomes
            // <> and LessThan becomes >=.
            switch (predicate.Type) {
                case Relational.PredicateType.Constant: WriteConstantPredicate(predicate, writer); break;
                case Relational.PredicateType.NullCheck: WriteNullCheckPredicate((Relational.UnaryPredicate)predicate, writer); break;
                case Relational.PredicateType.Equal: WriteBinaryOperatorPredicate((Relational.BinaryOperatorPredicate)predicate, "=", "<>", writer); break;
                case Relational.PredicateType.LessThan: WriteBinaryOperatorPredicate((Relational.BinaryOperatorPredicate)predicate, "<", ">=", writer); break;
                case Relational.PredicateType.LessOrEqual: WriteBinaryOperatorPredicate((Relational.BinaryOperatorPredicate)predicate, "<=", ">", writer); break;
                case Relational.PredicateType.Find: WriteFindPredicate((Relational.FindPredicate)predicate, writer); break;
                case Relational.PredicateType.FullText: WriteFullTextPredicate((Relational.FullTextPredicate)predicate, writer); break;
                case Relational.PredicateType.In: WriteBinaryOperatorPredicate((Relational.BinaryOperatorPredicate)predicate, " in ", " not in ", writer); break;
                case Relational.PredicateType.And: WriteLogicPredicate((Relational.LogicPredicate)predicate, " and ", writer); break;
                case Relational.PredicateType.Or: WriteLogicPredicate((Relational.LogicPredicate)predicate, " or ", writer); break;
                case Relational.PredicateType.BitsSet: WriteBitsSetPredicate((Relational.BinaryOperatorPredicate)predicate, writer); break;
                case Relational.PredicateType.BitsClear: WriteBitsClearPredicate((Relational.BinaryOperatorPredicate)predicate, writer); break;
                case Relational.PredicateType.Exists: WriteExistsPredicate((Relational.ExistsPredicate)predicate, writer); break;
                case Relational.PredicateType.Expression: WriteExpressionPredicate((Relational.UnaryPredicate)predicate, writer); break;
                case Relational.PredicateType.IsTrue: WriteTestForTruePredicate((Relational.TernaryPredicate)predicate, writer); break;
                case Relational.PredicateType.IsFalse: WriteTestForFalsePredicate((Relational.TernaryPredicate)predicate, writer); break;
                case Relational.PredicateType.IsTrueOrFalse: WriteTestForKnownPredicate((Relational.TernaryPredicate)predicate, writer); break;
                default: throw new NotImplementedException("Unsupported predicate type: " + predicate.Type);
            }
        }

        /// <summary>
        /// With polarity false, this is true when the inner predicate is false or unknown. The case
        /// expression turns unknown into 1 rather than null.
        /// </summary>
        private void WriteTestForTruePredicate(Relational.TernaryPredicate predicate, SqlWriter writer) {
            if (predicate.Polarity) {
                WritePredicate(predicate.InnerPredicate, writer);
                return;
            }
            writer.Write("case when ");
            WritePredicate(predicate.InnerPredicate, writer);
            writer.Write(" then 0 else 1 end=1");
        }

        /// <summary>
        /// With polarity true this gives "not(P)". With polarity false, the case form is true when
        /// P is true or unknown.
        /// </summary>
        private void WriteTestForFalsePredicate(Relational.TernaryPredicate predicate, SqlWriter writer) {
            if (predicate.Polarity) {
                writer.Write("not(");
                WritePredicate(predicate.InnerPredicate, writer);
                writer.Write(")");
                return;
            }
            writer.Write("case when not(");
            WritePredicate(predicate.InnerPredicate, writer);
            writer.Write(") then 0 else 1 end=1");
        }

        /// <summary>
        /// With polarity true, a null inner predicate makes both halves unknown, so the row is
        /// filtered out. With polarity false, the case form selects exactly those unknown rows.
        /// </summary>
        private void WriteTestForKnownPredicate(Relational.TernaryPredicate predicate, SqlWriter writer) {
            if (predicate.Polarity) {
                WritePredicate(predicate.InnerPredicate, writer);
                writer.Write(" or not(");
                WritePredicate(predicate.InnerPredicate, writer);
                writer.Write(")");
                return;
            }
            writer.Write("case when ");
            WritePredicate(predicate.InnerPredicate, writer);
            writer.Write(" or not(");
            WritePredicate(predicate.InnerPredicate, writer);
            writer.Write(") then 0 else 1 end=1");
        }

        /// <summary>
        /// A null expression is treated as 0, so it counts as false under positive polarity.
        /// </summary>
        private void WriteExpressionPredicate(Relational.UnaryPredicate predicate, SqlWriter writer) {
            writer.Write("isnull(");
            WriteExpression(predicate.Expression, writer);
            writer.Write(predicate.Polarity ? ",0)<>0" : ",0)=0");
        }

        private void WriteExistsPredicate(Relational.ExistsPredicate predicate, SqlWriter writer) {
            // Negative polarity writes "not exists".
            if (!predicate.Polarity)
                writer.Write("not ");
            writer.Write("exists (");
            writer.Indent();
            this.WriteSimpleSelectExpression(predicate.SelectStatement, writer);
            writer.Outdent();
            writer.Write("\n)");
        }

        /// <summary>
        /// True when every bit of the mask is set. For example, (5 &amp; 4)=4.
        /// </summary>
        private void WriteBitsSetPredicate(Relational.BinaryOperatorPredicate predicate, SqlWriter writer) {
            writer.Write("(");
            WriteExpression(predicate.Expression1, writer);
            writer.Write(" & ");
            WriteExpression(predicate.Expression2, writer);
            writer.Write(predicate.Polarity ? ")=" : ")<>");
            WriteExpression(predicate.Expression2, writer);
        }

        private void WriteBitsClearPredicate(Relational.BinaryOperatorPredicate predicate, SqlWriter writer) {
            // True when none of the mask bits are set. For example, (5 & 2)=0 holds.
            writer.Write("(");
            WriteExpression(predicate.Expression1, writer);
            writer.Write(" & ");
            WriteExpression(predicate.Expression2, writer);
            writer.Write(predicate.Polarity ? ")=0" : ")<>0");
        }

        /// <summary>
        /// An empty term list writes nothing. Callers must check Terms.Count before writing a
        /// "where" or an operator around it.
        /// </summary>
        private void WriteLogicPredicate(Relational.LogicPredicate predicate, string op, SqlWriter writer) {
            if (predicate.Terms.Count == 0)
                return;
            // With a single term there are no parentheses, so negation gives text such as "not
            // A=1".
            if (!predicate.Polarity)
                writer.Write("not ");
            if (predicate.Terms.Count > 1)
                writer.Write("(");
            var any = false;
            foreach (Relational.Predicate term in predicate.Terms) {
                if (any) {
                    writer.Write(op);
                } else {
                    any = true;
                }
                WritePredicate(term, writer);
            }
            if (predicate.Terms.Count > 1)
                writer.Write(")");
        }

        private static void WriteConstantPredicate(Relational.Predicate predicate, SqlWriter writer) {
            // Constant predicates are written as 1=1 or 1=2, so they can stand anywhere a
            // condition is expected.
            if (predicate.Polarity)
                writer.Write("1=1");
            else
                writer.Write("1=2");
        }

        private void WriteNullCheckPredicate(Relational.UnaryPredicate predicate, SqlWriter writer) {
            // Positive polarity writes "is null", and negative polarity writes "is not null".
            WriteExpression(predicate.Expression, writer);
            if (predicate.Polarity) {
                writer.Write(" is null");
            } else {
                writer.Write(" is not null");
            }
        }

        private void WriteBinaryOperatorPredicate(Relational.BinaryOperatorPredicate predicate, string positiveop, string negativeop, SqlWriter writer) {
            // The operator is chosen by polarity, and both expressions are written through
            // WriteExpression.
            WriteExpression(predicate.Expression1, writer);
            writer.Write(predicate.Polarity ? positiveop : negativeop);
            WriteExpression(predicate.Expression2, writer);
        }

        /// <summary>
        /// These characters are LIKE wildcards or the escape character itself, so a pattern taken
        /// from user text matches them literally only once escaped.
        /// </summary>
        private readonly static char[] _escapableChars = new[] { '%', '_', '[', ']', '\\' };

        /// <summary>
        /// Puts a backslash before every %, _, [, ] and backslash. This pairs with the escape '\'
        /// clause added by WriteFindPredicate. For example, 5%_a becomes 5\%\_a. It returns false
        /// when the pattern is unchanged.
        /// </summary>
        private bool Escape(ref string pattern) {
            var found = pattern.IndexOfAny(_escapableChars);
            if (found == -1) return false;
            var builder = new StringBuilder(pattern.Length * 2);
            var index = 0;

            do {
                builder.Append(pattern, index, found - index);
                builder.Append('\\');
                // The index moves to the special character itself, so that character is copied
                // with the next segment, right after its backslash.
                index = found;
            } while ((found = pattern.IndexOfAny(_escapableChars, found + 1)) != -1);
            builder.Append(pattern, index, pattern.Length - index);
            pattern = builder.ToString();
            return true;
        }

        /// <summary>
        /// With IgnoreCase, both sides are wrapped in UPPER. The pattern is then passed as an
        /// expression, so it becomes a parameter like any other literal.
        /// </summary>
        private void WriteFindPredicate(Relational.FindPredicate predicate, SqlWriter writer) {
            WriteExpression(
                predicate.IgnoreCase
                ? Relational.Expression.Function("UPPER", predicate.Expression)
                : predicate.Expression, writer);
            writer.Write(predicate.Polarity ? " like " : " not like ");

            var pattern = predicate.Pattern;
            // Escaping happens before the mode wildcards are added, so the added % signs stay
            // wildcards.
            bool escaped = Escape(ref pattern);
            switch (predicate.Mode) {
                case Relational.FindPredicate.FindMode.Contains:
                    pattern = "%" + pattern + "%";
                    break;
                case Relational.FindPredicate.FindMode.StartsWith:
                    // StartsWith adds only a trailing %. Any other mode leaves the pattern as an
                    // exact match.
                    pattern = "" + pattern + "%";
                    break;
            }

            WriteExpression(
                predicate.IgnoreCase
                ? Relational.Expression.Function("UPPER", pattern)
                : (Relational.Expression)pattern, writer);

            // The escape clause is added only when a character was escaped, so patterns without
            // special characters produce plainer text.
            if (escaped) writer.Write(" escape '\\'");
        }

        private void WriteFullTextPredicate(Relational.FullTextPredicate predicate, SqlWriter writer) {
            // Produces "Contains(field,term)" with the pattern rewritten first. The term is cast
            // to an expression and written like other values.
            var searchTerm = new ElviRa.Utility.SearchTermRewriter().Rewrite(predicate.Pattern);
            var expr = (Relational.Expression)searchTerm;
            writer.Write("Contains(");
            WriteExpression(predicate.Field, writer);
            writer.Write(",");
            WriteExpression(expr, writer);
            writer.Write(")");
        }

        /// <summary>
        /// Runs the prepared script and returns the rows affected. Each result producer is reset
        /// first, so a batch can be run more than once without old rows piling up.
        /// </summary>
        public int Execute(SqlConnection cn, int commandTimeout) {
            // Resetting clears the producers before new sets are added.
            foreach (Relational.IResultProducer rsp in this._resultmap)
                rsp.Reset();

            SqlCommand cmd = this._cmd;

            //If we are non-legacy, and created any unresolved temp tables, then we need to use prepare exec and have to manually drop things off.
            if (_anyUndroppedTempTables && _cmd.Parameters.Count == 0) {
                // The script is passed to sp_executesql as @stmt with size -1, which means
                // nvarchar(max). This path runs only when no parameters exist.
                cmd = new SqlCommand("sp_executesql") {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.Add(new SqlParameter("@stmt", SqlDbType.NVarChar, -1) { Value = _sql });
            } else {
                // The plain path runs the prepared command as text, with the renamed parameters
                // attached.
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = this._sql;
            }

            cmd.Connection = cn;
            cmd.CommandTimeout = commandTimeout;
            SqlDataReader dr;
            int result;
            try {
                // The trace activity gets the database name, the script and the original command's
                // parameters, even when the sp_executesql command is the one that runs.
                using (Tracing.StartSqlActivity(cn.Database, _sql, DataStore.SqlParametersToContext(_cmd.Parameters))) {
                    using (dr = cmd.ExecuteReader()) {
                        // _resultmap holds one entry per expected result set, in script order.
                        // Each entry takes the next set from the reader. A producer that expects
                        // two sets appears twice in a row.
                        foreach (Relational.IResultProducer rsp in _resultmap) {
                            // Each producer gets its own DataTable, and NextResult then moves the
                            // reader to the following set.
                            DataTable result_dt = GetResult(dr);
                            rsp.Add(result_dt);
                            dr.NextResult();
                        }
                        // Output parameter values and RecordsAffected are only filled in once the
                        // reader is closed. So the close must come before reading either.
                        dr.Close();
                        result = dr.RecordsAffected;
                    }
                }
            } catch (SqlException e) {
                // Messages raised by WriteThrowStatement arrive as error 50000. Only those at
                // severity 16 or below become DataException. The severity 17 used for
                // BadStateStatement falls through to the other checks and is rethrown as is.
                if (e.Number == 50000 && e.Class <= 16) {
                    throw new ElviRa.DataException(e.Message, e);
                }
                // attached database truncation case
                if (e.Number == 8152 || e.Number == 2628) {
                    throw new ElviRa.DataException("Violation'ValueTooLarge", e);
                }
                // duplicate key identifier cases
                if (e.Number == 2601 || e.Number == 2627) {
                    throw new UniquenessException(e.Message, e);
                }
                // deadlock case
                if (e.Number == 1205) {
                    throw new RetryableSqlException("Deadlock", e);
                }
                // historyinsertion case
                if (e.Number == 547 && e.Message.Contains("CHK_HistoryIntegrity")) {
                    throw new RetryableSqlException("Concurrent Update", e);
                }
                // Any other SQL error is rethrown unchanged, with its original stack.
                throw;
            }

            // _outputmap is indexed in step with _cmd.Parameters. Every parameter added anywhere
            // also adds one entry here, null when no output is expected. Adding a parameter
            // without its entry would shift every later output onto the wrong variable.
            for (int i = 0; i < _cmd.Parameters.Count; i++) {
                // A null slot means the parameter at that index returns nothing to copy.
                Relational.Variable var = (Relational.Variable)_outputmap[i];
                if (var != null) {
                    // The value read is whatever the parameter holds after the reader has closed.
                    var.Value = _cmd.Parameters[i].Value;
                }
            }

            return result;
        }

        /// <summary>
        /// One row buffer is reused, since LoadDataRow copies its values into the new row.
        /// BeginLoadData suspends constraint checks and index updates during loading.
        /// </summary>
        private static DataTable GetResult(SqlDataReader dr) {
            object[] row = new object[dr.FieldCount];
            DataTable result = PrepareTable(dr);
            result.BeginLoadData();

            while (dr.Read()) {
                dr.GetValues(row);
                result.LoadDataRow(row, true);
            }

            result.EndLoadData();
            return result;
        }

        /// <summary>
        /// Duplicate column names get _index appended. For example, two "Id" columns become Id and
        /// Id_1.
        /// </summary>
        private static DataTable PrepareTable(IDataReader dr) {
            DataTable result = new DataTable();
            for (int fieldCount = dr.FieldCount, i = 0; i < fieldCount; i++) {
                try {
                    // Columns take the reader's names and types. A duplicate name throws
                    // DuplicateNameException, which the catch below handles.
                    result.Columns.Add(dr.GetName(i), dr.GetFieldType(i));
                } catch (DuplicateNameException) {
                    result.Columns.Add(dr.GetName(i) + "_" + i, dr.GetFieldType(i));
                }
            }
            return result;
        }

        // Accumulating tempvars are used e.g., intermediate variables to capture values to.
        private class TempVariables : IEnumerable<Relational.Variable> {
            /// <summary>
            /// The scope of a temp variable says which nested statement holds it. int.MaxValue
            /// marks it free for any later scope.
            /// </summary>
            private class TempVariable : Relational.Variable {
                public int Scope;
                public TempVariable(string name, DbType type)
                    : base(name, type, null, false) {
                }
            }

            /// <summary>
            /// Temps are never removed, so the header declares every temp allocated during the
            /// build.
            /// </summary>
            private readonly IList<TempVariable> _variables = new List<TempVariable>();
            private int _currentscope;

            public void EnterScope() {
                // Scopes nest. The outermost level is 0, and temps taken there are never freed.
                _currentscope++;
            }

            /// <summary>
            /// Freeing only the temps of the current scope leaves those held by enclosing scopes in
            /// use. For example, at scope 2, a temp with scope 2 becomes free, while one with scope
            /// 1 stays taken.
            /// </summary>
            public void LeaveScope() {
                foreach (TempVariable temp in _variables) {
                    if (temp.Scope == _currentscope)
                        temp.Scope = int.MaxValue;
                }
                _currentscope--;
            }

            public Relational.Variable Get(DbType type) {
                // Reuses a free variable of the same type before allocating a new one. For
                // example, two sequential paged selects share the same Int32 temps.
                var result = FindFreeTemp(type) ?? AllocateTemp(type);
                result.Scope = _currentscope;
                return result;
            }

            private TempVariable FindFreeTemp(DbType type) {
                // A temp is free when its scope number is greater than the current scope. That
                // holds for int.MaxValue, and for temps of deeper scopes that were never left.
                return _variables.FirstOrDefault(temp => temp.DbType == type && temp.Scope > _currentscope);
            }

            private TempVariable AllocateTemp(DbType type) {
                // Names are tmp followed by the allocation count, so they are unique within the
                // batch: tmp0, tmp1, and so on.
                var temp = new TempVariable("tmp" + _variables.Count, type);
                _variables.Add(temp);
                return temp;
            }

            /// <summary>
            /// The constructor enumerates the pool to write the declaration of every temp.
            /// </summary>
            IEnumerator<Relational.Variable> IEnumerable<Relational.Variable>.GetEnumerator() {
                return _variables.Cast<Relational.Variable>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return _variables.GetEnumerator();
            }
        }
    }
}
