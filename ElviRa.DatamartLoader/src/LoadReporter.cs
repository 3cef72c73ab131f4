/*
 * Records each loader run as a row in Meta.ETLActivityLog. Begin inserts a row stamped with the
 * UTC start time and keeps its identity. Complete then stamps the finish time on that same row, or
 * Failed stores the exception message there instead. Begin must run before Complete or Failed,
 * because both find the row through the kept ID, which the ID property also exposes. Complete and
 * Failed are virtual, so a subclass can add work around the protected update methods.
 */
using System.Data;
using log4net;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus
{
    public class LoadReporter : ILoadReporter
    {

		public const string OutputTableName = "Meta.ETLActivityLog";
		public DatamartConnection LoadToConnection { get; set; }
		public ILog Log { get; set; }

		private Table _outputTable;
        private int? _reportRecord;


        private static readonly TableSchema _schema = new TableSchema
                                             {
                                                 new PKColumn("ID", SqlDbType.Int){IsIdentity=true},
                                                 new Column("Started", SqlDbType.DateTime),
                                                 new NullableColumn("Completed", SqlDbType.DateTime),
                                                 new NullableColumn("Status", SqlDbType.VarChar, 4000)
                                             };

		public LoadReporter(DatamartConnection loadToConnection, ILog log)
        {
            LoadToConnection = loadToConnection;
            Log = log;
        }

        #region ILoadReporter Members

        public void Begin()
        {
            ReportBegin();
            Log.DebugFormat("Inserted LoadLog record {0}", _reportRecord);
        }

        private void ReportBegin()
        {
            Log.Debug(@"insert Meta.ETLActivityLog(Started) 
							values (GETUTCDATE());
							select SCOPE_IDENTITY();");

            // SCOPE_IDENTITY returns a numeric value, so it is read as a decimal and then narrowed
            // to int.
            _reportRecord = (int) LoadToConnection.GetValue<decimal>(@"insert Meta.ETLActivityLog(Started) 
							values (GETUTCDATE());
							select SCOPE_IDENTITY();");
        }

        public virtual void Complete()
        {
            LoadToComplete();
        }

        protected void LoadToComplete()
        {
            var sql = new ParameterizedSql(@"update Meta.ETLActivityLog set Completed=GETUTCDATE()
								where ID=?", _reportRecord);
            Log.Debug(sql);
            LoadToConnection.Execute(sql);
        }

        public virtual void Failed(System.Exception exception)
        {
            LoadToFailed(exception);
        }

        /// <summary>
        /// Only Status is set here and Completed stays empty, so a failed run's row has a start
        /// time and a message but no finish time.
        /// </summary>
        protected void LoadToFailed(System.Exception exception)
        {
            var sql = new ParameterizedSql(@"update Meta.ETLActivityLog set Status=? 
								where ID=?", exception.Message, _reportRecord);
            Log.Debug(sql);
            LoadToConnection.Execute(sql);
        }

        protected Table OutputTable
        {
            // The table is looked up on first use and cached for later reads.
            get { return _outputTable ?? (_outputTable = LoadToConnection.Table(OutputTableName)); }
        }
        #endregion

        #region ILoad<Audit> Members
        public TableSchema DesiredSchema
        {
            get { return _schema; }
        }
        #endregion

        public int? ID
        {
            get { return _reportRecord; }
        }
    }
}
