/*
 * Loads one dimension table from the enterprise database into the datamart, driven entirely by a
 * DimensionSpecification and a Moment. The extraction query selects each field's expression from
 * the spec's source tables and attaches each source row's first and last audit. It appends each
 * field's own join and keeps only rows whose audit range covers the moment's Id. Each field's
 * ExtendTransform then reshapes the rows. OnLoaded inserts a blank record and a not-applicable
 * record, loads the spec's trees and runs its post commands, in that order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Loaders
{
    public class DimensionLoader : ExtractTransformLoader
    {
        /// <summary>
        /// Source of the table name, fields, source tables, trees, foreign keys and post commands;
        /// every query and record this loader builds derives from it.
        /// </summary>
        private readonly DimensionSpecification _specification;
        /// <summary>
        /// Its Id bounds every audit range in the extraction and the cross-applied tables, and it
        /// is passed to each field's JoinAtClause.
        /// </summary>
        private readonly Moment _moment;

        public DimensionLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, DimensionSpecification specification, Moment moment)
            : base(extractFromConnection, loadToConnection)
        {
            _specification = specification;
            _moment = moment;
        }

        public override string OutputTableName => _specification.TableName;

        public override string Description => _specification.Description;

        /// <summary>
        /// Rebuilt on every access, one column per field in spec order, so DesiredSchema hands out
        /// a fresh instance each time.
        /// </summary>
        private TableSchema Schema
        {
            get
            {
                var schema = new TableSchema();
                foreach (var field in _specification.Fields)
                    schema.Add(field.GetColumn());
                return schema;
            }
        }

        public override TableSchema DesiredSchema => Schema;

        protected override ParameterizedSql ExtractionSql
        {
            get
            {
                // Fields whose SelectExpression is null or empty are dropped, so the joined list
                // has no blank entries between commas.
                var selectExps = _specification.Fields
                    .Select(fieldSpecification => fieldSpecification.SelectExpression)
                    .Where(ex => !string.IsNullOrEmpty(ex));
                var selects = string.Join(",\n", selectExps.ToArray());
                var joins = GetMainJoins(_specification.SourceTables, _specification.OptionalTables);
                // AAFirst and AALast pick the lowest and highest AuditID recorded in AssetAudit
                // for the source ID, and the joins expose those rows as FirstAudit and LastAudit.
                // Because these are cross apply and inner joins, a source row with no AssetAudit
                // entry drops out of the result.
                ParameterizedSql sql = string.Format(@"
					select
						{0}
					from
						{1}
						cross apply (select top 1 AuditID from AssetAudit where ID={2} order by AuditID asc) AAFirst
						cross apply (select top 1 AuditID from AssetAudit where ID={2} order by AuditID desc) AALast
						join Audit FirstAudit on FirstAudit.ID=AAFirst.AuditID
						join Audit LastAudit on LastAudit.ID=AALast.AuditID",
                    selects, joins, _specification.SourceID);

                // Field joins come after the audit joins, each built for the same moment.
                foreach (var field in _specification.Fields)
                    sql += field.JoinAtClause(_moment);

                // Only the first source table's audit window is checked, combined with the spec's
                // where clause: with moment 120, a row with AuditBegin 100 and AuditEnd 150 is
                // kept, while a row with AuditEnd 120 is excluded because the end is exclusive.
                sql += _specification.WhereClause.And(string.Format(" {0}.AuditBegin<={1} and ({0}.[AuditEnd] is null or {1}<{0}.[AuditEnd])",
                    _specification.SourceTables[0], _moment.Id));

                return sql;
            }
        }

        /// <summary>
        /// The first table becomes the base, aliased to itself. Each later table is cross-applied
        /// as its newest version with AuditBegin at or before the moment for the same ID, so a row
        /// missing from any required table drops out. Optional tables use outer apply, which keeps
        /// the row with nulls. Example: tables [A, B] and optional [C] give "A A", a cross apply on
        /// B.ID=A.ID, then an outer apply on C.ID=A.ID.
        /// </summary>
        private string GetMainJoins(IEnumerable<string> assetTypes, IEnumerable<string> optionalTypes)
        {
            var sb = new StringBuilder();
            string baseTable = null;
            foreach (var type in assetTypes)
            {
                if (baseTable == null)
                {
                    baseTable = type;
                    sb.AppendFormat("{0} {0}", type).AppendLine();
                }
                else
                    sb.AppendFormat(@"cross apply (select top 1 * from {0} where {0}.ID={1}.ID and {0}.[AuditBegin]<={2} order by {0}.[AuditBegin] desc) {0}",
                        type, baseTable, _moment.Id).AppendLine();
            }
            foreach (var type in optionalTypes)
                sb.AppendFormat(@"outer apply (select top 1 * from {0} where {0}.ID={1}.ID and {0}.[AuditBegin]<={2} order by {0}.[AuditBegin] desc) {0}",
                    type, baseTable, _moment.Id).AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Replaces the base Oid-to-Key conversion entirely; each field adds its own computed
        /// columns to outputReader.
        /// </summary>
        protected override void Transform(IDataReader inputReader, TransformReader outputReader)
        {
            foreach (var field in _specification.Fields)
                field.ExtendTransform(inputReader, outputReader);
        }

        /// <summary>
        /// One entry per field, holding that field's blank value under its column name.
        /// </summary>
        protected IEnumerable<KeyValuePair<string, object>> GetNullRecord()
        {
            return _specification.Fields.Select(field => new KeyValuePair<string, object>(field.ColumnName, field.GetBlankValue()));
        }

        protected IEnumerable<KeyValuePair<string, object>> GetNotApplicableRecord()
        {
            return _specification.Fields.Select(field => new KeyValuePair<string, object>(field.ColumnName, field.GetNotApplicableValue()));
        }

        /// <summary>
        /// The two special records go in before the trees load, and the post commands run last,
        /// after the table and its trees are complete.
        /// </summary>
        protected sealed override void OnLoaded()
        {
            InsertRecord(GetNullRecord());
            InsertRecord(GetNotApplicableRecord());
            LoadTrees();
            PostProcess();
        }

        /// <summary>
        /// Each tree runs through logger, initialization, update-and-load, primary key and
        /// statistics in this fixed order, so the key is set only after the data is in.
        /// </summary>
        private void LoadTrees()
        {
            foreach (var tree in Trees)
            {
                tree.SetLogger(Log);
                tree.Initialize();
                tree.UpdateAndLoad();
                tree.SetPrimaryKey();
                tree.UpdateStats();
            }
        }

        /// <summary>
        /// Creates new TreeLoader objects on every enumeration, so two passes over Trees yield
        /// different instances.
        /// </summary>
        public IEnumerable<TreeLoader> Trees
        {
            get { return _specification.Trees.Select(tree => new TreeLoader(LoadToConnection, tree)); }
        }

        public override IEnumerable<ForeignKeySpecification> GetForeignKeys()
        {
            return _specification.ForeignKeys;
        }

        /// <summary>
        /// Runs the spec's post commands in order against the datamart connection, with a debug
        /// entry before and after each one.
        /// </summary>
        private void PostProcess()
        {
            foreach (var sql in _specification.PostCommands)
            {
                Log.Debug("Post Command Begin");
                LoadToConnection.Execute(sql);
                Log.Debug("Post Command End");
            }
        }

        public override bool ExcludedFromAdHoc => _specification.ExcludedFromAdHoc;
    }
}
