/*
 * Builds a database from .sql scripts by sorting each script batch into twelve ordered phases,
 * which are added to this sequence as steps and so run Pre, Tables, Schema Changes and so on
 * through Post, whatever order the files come in. The constructor adds its first step, then all
 * phases, and only then reads the .sql files returned by FileSys.GetFiles. Each file is split into
 * batches. The lowercased filename prefix before the first dot sends a batch to a fixed phase.
 * Other batches are matched against DDL regexes and placed by object type. The Pre phase receives
 * this object, which exposes the connection and ExistingObjects through IDatabaseInstaller.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;
using Setup.Actions;

namespace ElviRa.Morpheus.Setup.Install
{
    public class BuildDatabase : InstallSequence, IDatabaseInstaller
    {
        /// <summary>
        /// Index i names _phases[i], and AddSqlBatch and ChooseDDLPhase hard-code these indexes: 0
        /// Pre, 2 Schema Changes, 7 Data, 10 Miscellaneous, 11 Post.
        /// </summary>
        private static readonly string[] _phasenames;
        private readonly string _sqlsource;
        private string _database;
        private object _cn;
        /// <summary>
        /// Only the ExistingObjects property reads or writes this; nothing in this class fills it,
        /// so it stays null until a caller assigns it.
        /// </summary>
        private Hashtable _existingobjects;

        private string SqlSource { get { return _sqlsource; } }

        static BuildDatabase()
        {
            _phasenames = new[]
            {
                "Pre", "Tables", "Schema Changes", "Primary Keys",
                "Indexes and Unique Constraints", "Checks, Defaults, Functions, and Views",
                "Stored Procedures", "Data", "Foreign Keys", "Triggers", "Miscellaneous", "Post"
            };

            // Every pattern captures type and obj and may capture schema, and ChooseDDLPhase takes
            // the first pattern that matches, so order matters. For "CREATE TABLE db.dbo.Orders ("
            // the table pattern gives schema dbo and obj Orders. For "ALTER TABLE t ADD CONSTRAINT
            // PK_t PRIMARY KEY" obj is the constraint name PK_t and type is PRIMARY.
            _rxDDLPatterns = new[]
            {
                @"^\s*CREATE\s+(?<type>TABLE)\s+(((\w+|\[[^\]]+\])\.)?((?<schema>\w+|\[[^\]]+\])\.))?(?<obj>\w+|\[[^\]]+\])\s*\(",
                @"^\s*ALTER\s+TABLE\s+(((\w+|\[[^\]]+\])\.)?((?<schema>\w+|\[[^\]]+\])\.))?(\w+|\[[^\]]+\])\s+ADD\s+CONSTRAINT\s+(?<obj>\w+|\[[^\]]+\])\s+(?<type>PRIMARY|FOREIGN|UNIQUE|CHECK|DEFAULT)\W",
                @"^\s*CREATE\s+(?<type>FUNCTION)\s+((?<schema>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\s*\(",
                @"^\s*CREATE\s+(?<type>VIEW)\s+((?<schema>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\W",
                @"^\s*CREATE(\s+(UNIQUE|CLUSTERED|NONCLUSTERED))*\s+(?<type>INDEX)\s+(?<obj>\w+|\[[^\]]+\])\s+ON\s+((?<schema>\w+|\[[^\]]+\])\.)?(\w+|\[[^\]]+\])\W",
                @"^\s*CREATE\s+(?<type>PROC)(EDURE)?\s+((?<schema>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\W",
                @"^\s*CREATE\s+(?<type>TRIGGER)\s+((?<schema>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\s+ON",
            };

            _rxDDL = new Regex[_rxDDLPatterns.Length];
            for (int i = 0; i < _rxDDLPatterns.Length; i++)
            {
                // With Multiline, ^ matches at any line start, so a statement after leading
                // comment lines still matches. ExplicitCapture keeps only the named groups, and
                // IgnoreCase accepts lowercase keywords.
                _rxDDL[i] = new Regex(_rxDDLPatterns[i], RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);
            }
        }

        public BuildDatabase(string sqlsource, string database, object cn)
            : this(sqlsource, database, cn, true)
        {
            //nothing
        }

        /// <summary>
        /// Add order fixes run order: the transaction or database-switch step first, then phases 0
        /// to 11, so every batch runs after that first step.
        /// </summary>
        public BuildDatabase(string sqlsource, string database, object cn, bool transacted)
        {
            _sqlsource = sqlsource;
            _database = database;
            _cn = cn;
            if (transacted)
            {
                // The transacted flag only chooses whether StartTransaction or UseDatabase is the
                // first step; the phases are the same either way.
                Add(new StartTransaction(_database, _cn));
            }
            else
            {
                Add(new UseDatabase(_database, _cn));
            }

            // Only the Pre phase is given this builder; the other phases get just their name.
            _phases[0] = new DatabasePrePhase(this, _phasenames[0]);
            Add(_phases[0]);
            for (int i = 1; i < _phases.Length; i++)
            {
                _phases[i] = new DatabasePhase(_phasenames[i]);
                Add(_phases[i]);
            }

            // Phases already exist here, so each batch lands in a phase by prefix or content.
            // Within a phase, batches keep the order in which files and batches are added.
            string[] files = FileSys.GetFiles(SqlSource, "*.sql", true);
            foreach (string file in files)
            {
                AddSqlFile(file);
            }
        }

        #region Overrides

        public override string Description { get { return string.Format("Build database {0}", _database); } }

        #endregion

        #region Private

        private void AddSqlFile(string filepath)
        {
            string filename = Path.GetFileName(filepath);
            // The text before the first dot is lowercased: "Schema.Orders.sql" gives "schema",
            // while "Tables.sql" gives "tables" and falls to the DDL match.
            string prefix = filename.Substring(0, filename.IndexOf('.')).ToLower(CultureInfo.InvariantCulture);

            string sql;
            using (StreamReader reader = File.OpenText(filepath))
            {
                sql = reader.ReadToEnd();
            }

            // Holds the 1-based line in the file where the current batch starts, so SqlBatch and
            // error messages can point into the file.
            int line = 1;
            foreach (string batch in Database.SplitSqlBatches(sql))
            {
                string batchSql = batch.Trim();
                // Blank batches are skipped, but line still advances past them below.
                if (batchSql != string.Empty)
                {
                    AddSqlBatch(prefix, filename, line, batchSql);
                }

                line += LineCount(batch);
            }
        }

        private void AddSqlBatch(string prefix, string filename, int linenumber, string sql)
        {
            SqlBatch batch = new SqlBatch(filename, linenumber, sql, this);
            // Prefixes pre, schema, data and post pin a batch to a phase without inspecting its
            // SQL; ignore drops the whole file.
            switch (prefix)
            {
                case "pre":
                    _phases[0].Add(batch);
                    break;
                case "schema":
                    _phases[2].Add(batch);
                    break;
                case "data":
                    _phases[7].Add(batch);
                    break;
                case "post":
                    _phases[11].Add(batch);
                    break;
                case "ignore":
                    //do nothing, intentionally ignore this file
                    break;
                default:
                    ChooseDDLPhase(batch);
                    break;
            }
        }

        private void ChooseDDLPhase(SqlBatch batch)
        {
            // Stops at the first matching regex, so match holds that pattern's groups; if none
            // matches, match is the last failed one.
            Match match = Match.Empty;
            foreach (Regex regex in _rxDDL)
            {
                match = regex.Match(batch.Sql);
                if (match.Success)
                {
                    break;
                }
            }

            if (!match.Success)
            {
                // SQL that fits no DDL pattern, such as an UPDATE, goes to Miscellaneous, which
                // runs after Triggers and before Post.
                _phases[10].Add(batch);
                return;
            }

            string type = match.Groups["type"].Value.ToUpper(CultureInfo.InvariantCulture);
            // Brackets are stripped, so "[Order Details]" becomes "Order Details".
            string obj = match.Groups["obj"].Value.Trim('[', ']');
            // An unmatched group yields an empty string, not null, so its Success flag decides
            // whether "dbo" applies when no schema is written.
            string schema = (match.Groups["schema"].Success ? match.Groups["schema"].Value : "dbo").Trim('[', ']');
            // Example: "ALTER TABLE t ADD CONSTRAINT FK_x FOREIGN KEY ..." yields FOREIGN and
            // phase 8, after Data; "CREATE UNIQUE INDEX ix ON t(c)" yields INDEX and phase 4.
            int phase = -1;
            switch (type)
            {
                case "TABLE":
                    phase = 1;
                    break;
                case "PRIMARY":
                    phase = 3;
                    break;
                case "INDEX":
                case "UNIQUE":
                    phase = 4;
                    break;
                case "CHECK":
                case "DEFAULT":
                case "FUNCTION":
                case "VIEW":
                    phase = 5;
                    break;
                case "PROC":
                    phase = 6;
                    break;
                case "FOREIGN":
                    phase = 8;
                    break;
                case "TRIGGER":
                    phase = 9;
                    break;
            }

            // Every type the current patterns can capture has a case above, so this throw is
            // reached only if a pattern gains a type with no case.
            if (phase < 0)
            {
                throw new ApplicationException(string.Format("Unrecognized DDL statement: {0} ({1})", batch.Filename, batch.LineNumber));
            }

            _phases[phase].Add(batch, type, obj, schema);
        }

        /// <summary>
        /// Returns newline count plus one: "a\nb\n" has two newlines and gives 3.
        /// </summary>
        private static int LineCount(string s)
        {
            int count = 1;
            for (int i = s.IndexOf('\n', 0); i >= 0; i = s.IndexOf('\n', i + 1))
            {
                count++;
            }

            return count;
        }

        #endregion

        #region IDatabaseInstaller Members

        /// <summary>
        /// Shared through IDatabaseInstaller so other steps can read or replace the table.
        /// </summary>
        public Hashtable ExistingObjects { get { return _existingobjects; } set { _existingobjects = value; } }
        public object Connection { get { return _cn; } }


        #endregion

        #region Fields

        private readonly static string[] _rxDDLPatterns;

        private static readonly Regex[] _rxDDL;

        /// <summary>
        /// Twelve slots, one for each name in _phasenames; the constructor fills all of them before
        /// any file is read.
        /// </summary>
        private readonly DatabasePhase[] _phases = new DatabasePhase[12];


        #endregion
    }
}
