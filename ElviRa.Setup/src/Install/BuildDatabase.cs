/*
 * Builds one install sequence that runs every .sql file found under the source path against a
 * database. It first adds either a transaction start or a UseDatabase step, then fourteen phase
 * sequences in a fixed order. Each file is split into batches. The lowercased file-name prefix
 * before the first dot sends a batch straight to the pre, schema, data or post phase, or drops it
 * for "ignore". Any other batch goes to a phase chosen by the first DDL pattern it matches, or to
 * Miscellaneous if none match. Phases and batches hold a reference to this builder, which exposes
 * the connection, database name, cached server info and an ExistingObjects table.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Setup.Actions;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {

    using Progress;

    public class BuildDatabase : InstallSequence, IDatabaseInstaller {

        /// <summary>
        /// Display names for the phases, indexed in step with _phases: 0 is Pre, 9 is Special, 12
        /// is Miscellaneous and 13 is Post.
        /// </summary>
        private static readonly string[] _phasenames;

        static BuildDatabase() {
            _phasenames = new []{
                "Pre",
                "Tables",
                "Schema Changes",
                "Primary Keys",
                "Views",
                "Indexes and Unique Constraints",
                "Checks, Defaults, Functions",
                "Stored Procedures",
                "Data",
                "Special",
                "Foreign Keys",
                "Triggers",
                "Miscellaneous",
                "Post"
            };
            // C# runs static field initializers before the static constructor body, so
            // _rxDDLPatterns is already filled when this loop compiles it.
            _rxDDL = new Regex[_rxDDLPatterns.Length];
            for (int i = 0; i < _rxDDLPatterns.Length; i++) {
                // Multiline lets ^ match at any line start, so a statement can follow comment
                // lines in the batch. ExplicitCapture keeps only the named groups (type, sch, obj,
                // table).
                _rxDDL[i] = new Regex(_rxDDLPatterns[i], RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);
            }
        }

        private readonly string _sqlsource;
        private string SqlSource { get { return _sqlsource; } }
        private readonly string _database;
        private readonly object _cn;

        /// <summary>
        /// There is one slot per phase name, and the order in which the constructor adds them is
        /// the order they run.
        /// </summary>
        private readonly InstallSequence[] _phases = new InstallSequence[14];

        /// <summary>
        /// The shown code only stores this value; it is set and read through ExistingObjects.
        /// </summary>
        private Hashtable _existingobjects;

        /// <summary>
        /// ChooseDDLPhase tries these in order and the first match wins. Each pattern captures the
        /// object kind as "type" and the name as "obj", plus the schema as "sch" where one can
        /// appear; bracketed names are accepted. For ADD CONSTRAINT the type is the constraint
        /// keyword: "ALTER TABLE dbo.T ADD CONSTRAINT PK_T PRIMARY KEY" gives type PRIMARY, sch dbo
        /// and obj PK_T. Only the STATISTICS pattern captures "table".
        /// </summary>
        private static readonly string[] _rxDDLPatterns = new [] {
            @"^\s*CREATE\s+(?<type>TABLE)\s+(((\w+|\[[^\]]+\])\.)?((?<sch>\w+|\[[^\]]+\])\.))?(?<obj>\w+|\[[^\]]+\])\s*\(",
            @"^\s*ALTER\s+TABLE\s+(((\w+|\[[^\]]+\])\.)?((?<sch>\w+|\[[^\]]+\])\.))?(\w+|\[[^\]]+\])\s+(with (no)?check\s+)?ADD\s+CONSTRAINT\s+(?<obj>\w+|\[[^\]]+\])\s+(?<type>PRIMARY|FOREIGN|UNIQUE|CHECK|DEFAULT)\W",
            @"^\s*CREATE\s+(?<type>FUNCTION)\s+((?<sch>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\s*\(",
            @"^\s*CREATE\s+(?<type>VIEW)\s+((?<sch>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\W",
            @"^\s*CREATE(\s+(UNIQUE|CLUSTERED|NONCLUSTERED))*\s+(?<type>INDEX)\s+(?<obj>\w+|\[[^\]]+\])\s+ON",
            @"^\s*CREATE\s+(?<type>PROC)(EDURE)?\s+((?<sch>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\W",
            @"^\s*CREATE\s+(?<type>TRIGGER)\s+((?<sch>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\s+ON",
            @"^\s*ALTER\s+(?<type>INDEX)\s+(?<obj>\w+|\[[^\]]+\])\s+ON\s+(((\w+|\[[^\]]+\])\.)?((?<sch>\w+|\[[^\]]+\])\.))?(\w+|\[[^\]]+\])",
            @"^\s*CREATE\s+(?<type>TYPE)\s+((?<sch>\w+|\[[^\]]+\])\.)?(?<obj>\w+|\[[^\]]+\])\W",
            @"^\s*CREATE\s+(?<type>STATISTICS)\s+(?<obj>\w+|\[[^\]]+\])\s+ON\s+(((\w+|\[[^\]]+\])\.)?((?<sch>\w+|\[[^\]]+\])\.))?(?<table>\w+|\[[^\]]+\])"
        };

        private static readonly Regex[] _rxDDL;

        /// <summary>
        /// Filled on the first read of ServerInfo and reused after that.
        /// </summary>
        private IDictionary _serverinfo;

        public BuildDatabase(string sqlsource, string database, object cn) : this(sqlsource, database, cn, true) {}

        public BuildDatabase(string sqlsource, string database, object cn, bool transacted) {
            _sqlsource = sqlsource;
            _database = database;
            _cn = cn;
            // The first step works on the given database and connection, either by starting a
            // transaction or by a UseDatabase step.
            if (transacted) {
                Add(new StartTransaction(_database, _cn));
            }
            else {
                Add(new UseDatabase(_database, _cn));
            }
            // Only the Pre phase is given a back-reference to this builder.
            Add(_phases[0] = new DatabasePrePhase(this, _phasenames[0]));
            for (int i = 1; i < _phases.Length; i++) {
                _phases[i] = new DatabasePhase(_phasenames[i]);
            }
            // Slot 9 is replaced with a plain InstallSequence that holds the steps from
            // AddArbitraryDatabaseStep. ChooseDDLPhase never picks index 9, so the DatabasePhase
            // cast it uses never meets this object.
            _phases[9] = new InstallSequence("Phase: Special");
            // Phases are added only after slot 9 is replaced, so the sequence that runs is the
            // same one that later receives steps.
            for (int i = 1; i < _phases.Length; i++) {
                Add(_phases[i]);
            }
            // Batches are added to phases that are already in the sequence. Within a phase, the
            // order of the files returned here decides the order of the batches.
            foreach(string file in FileSys.GetFiles(SqlSource, "*.sql", true)) {
                AddSqlFile(file);
            }
        }

        public override string Description { get { return String.Format("Build database {0}",_database); } }

        public void AddArbitraryDatabaseStep(InstallStep step) {
            _phases[9].Add(step);
        }

        private void AddSqlFile(string filepath) {
            string filename = Path.GetFileName(filepath);
            // The *.sql filter ensures a dot exists. For example, "Schema.Orders.sql" gives the
            // prefix "schema".
            string prefix = filename.Substring(0,filename.IndexOf('.')).ToLowerInvariant();
            string sql;
            using (StreamReader source = File.OpenText(filepath)) {
                sql = source.ReadToEnd();
            }
            // Each batch is passed with its starting line number, which SqlBatch and the error
            // messages carry.
            Utility.Database.ForEachBatch(sql, (batch,linenumber) => AddSqlBatch(prefix, filename, linenumber, batch));
        }

        private void AddSqlBatch(string prefix, string filename, int linenumber, string sql) {
            AddSqlBatch(prefix, filename, linenumber, sql, null);
        }

        /// <summary>
        /// The prefix controls routing; any prefix not listed falls through to DDL classification.
        /// </summary>
        public void AddSqlBatch(string prefix, string filename, int linenumber, string sql, params object[] parameters) {
            SqlBatch batch = new SqlBatch(filename, linenumber, sql, parameters, this);
            switch (prefix) {
                case "pre":
                    _phases[0].Add(batch);
                    break;
                case "schema":
                    _phases[2].Add(batch);
                    break;
                case "data":
                    _phases[8].Add(batch);
                    break;
                case "post":
                    _phases[13].Add(batch);
                    break;
                // Batches from "ignore" files are discarded.
                case "ignore":
                    break;
                default:
                    ChooseDDLPhase(batch);
                    break;
            }
        }

        private void ChooseDDLPhase(SqlBatch batch) {
            // If no pattern matches, match stays unsuccessful and the batch goes to Miscellaneous.
            Match match = Match.Empty;
            foreach (Regex rx in _rxDDL) {
                match = rx.Match(batch.Sql);
                if (match.Success) {
                    break;
                }
            }
            // Batches that match no pattern, such as INSERT or GRANT statements, go to phase 12.
            if (!match.Success) {
                _phases[12].Add(batch);
                return;
            }
            string type = match.Groups["type"].Value.ToUpperInvariant();
            // Only leading and trailing brackets are trimmed, so "[Order Lines]" becomes "Order
            // Lines".
            string obj = match.Groups["obj"].Value.Trim(new[]{'[',']'});
            string sch = match.Groups["sch"].Value.Trim(new[]{'[',']'});
            string table = match.Groups["table"].Value.Trim(new[]{'[',']'});
            // An unqualified name is given the schema "dbo".
            if (sch == "") sch = "dbo";

            // For example, "CREATE UNIQUE NONCLUSTERED INDEX IX_A ON dbo.T(c)" matches the index
            // pattern with type INDEX and goes to phase 5.
            int phaseindex = -1;
            switch (type) {
                case "TABLE":
                    phaseindex = 1;
                    break;
                case "PRIMARY":
                    phaseindex = 3;
                    break;
                case "VIEW":
                    phaseindex = 4;
                    break;
                case "INDEX":
                case "UNIQUE":
                case "STATISTICS":
                    phaseindex = 5;
                    break;
                case "CHECK":
                case "DEFAULT":
                case "TYPE":
                case "FUNCTION":
                    phaseindex = 6;
                    break;
                case "PROC":
                    phaseindex = 7;
                    break;
                case "FOREIGN":
                    phaseindex = 10;
                    break;
                case "TRIGGER":
                    phaseindex = 11;
                    break;
            }

            // Every type the current patterns can capture is mapped above, so this is reached only
            // if a pattern yields a new type.
            if (phaseindex < 0) {
                throw new ApplicationException(String.Format("Unrecognized DDL statement: {0} ({1})",batch.Filename,batch.LineNumber));
            }

            ((DatabasePhase)_phases[phaseindex]).Add(batch, type, DescriptorName(obj, table), sch);
        }

        /// <summary>
        /// A table name is present only for STATISTICS; it gives "Orders.ST_Date" for table Orders
        /// and object ST_Date, and otherwise the bare object name is used.
        /// </summary>
        private static string DescriptorName(string objectname, string table) {
            if (!String.IsNullOrEmpty(table)) {
                return table + "." + objectname;
            }
            return objectname;
        }

        public Hashtable ExistingObjects {
            get { return _existingobjects; }
            set { _existingobjects = value; }
        }

        public object Connection { get { return _cn; } }
        public string DatabaseName { get { return _database; } }


        public IDictionary ServerInfo {
            // The first read queries the server through the connection; later reads return the
            // cached dictionary.
            get { return _serverinfo ?? (_serverinfo = Utility.Database.GetServerInfo(Connection)); }
        }
    }

}
