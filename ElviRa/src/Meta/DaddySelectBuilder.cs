/*
 * Builds a two-phase batch for one asset type. A paged selection statement picks the rows, and a
 * projection statement reads back from the KeySet table, correlated as _SELECTION, to join the
 * asset tables again. The constructor's order matters: resolving a DateTime slice may first add an
 * audit lookup to the batch, then the selection main join is created, then the projection
 * statement is appended and its main join is wired to key set columns. Replacing SelectionMain
 * re-parents the old main join and rebuilds the projection statement in the same batch slot.
 * PreExecute carries any selection ordering over to the projection through a row-number column.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
    internal class DaddySelectBuilder : SelectBuilder
    {
        #region Variable Declarations
        private readonly SelectStatement _selectionStatement;
        private SimpleSelectStatement _projectionStatement;
        private readonly WhereFilterTermGroup _filter;
        private AssetJoin _selectionMain;
        private AssetJoin _projectionMain;
        private FromClause _selectionCorrelation;
        #endregion


        public DaddySelectBuilder(AssetType assettype, object momentslice, Oid instigator)
            : base(new Hashtable(), new Relational.Batch(), AliasGenerator.Create(), Expression.Infer(instigator.Key))
        {
            // Stores the batch in the shared map under the "Batch" key.
            Map["Batch"] = Batch;
            _selectionStatement = new PagedSelectStatement();
            _filter = new WhereFilterTermGroup(_selectionStatement);
            // Resolved before any join is created, because a DateTime slice appends its lookup
            // statement to the batch and that must precede the selection.
            Expression momentsliceexpr = GetMomentSliceExpression(momentslice);
            Batch.Comment(assettype.Token + " Selection");
            CreateSelectionMainAssetJoin(assettype, momentsliceexpr);
            // KeySet is fetched before the projection statement is appended to the batch.
            KeySet keyset = KeySet;
            _projectionStatement = new SimpleSelectStatement();
            Batch.Comment(assettype.Token + " Projection");
            Batch.Statements.Add(_projectionStatement);
            CreateProjectionMainAssetJoin(keyset, assettype, momentsliceexpr);
        }

        /// <summary>
        /// A null slice means full history. The selection's root becomes AssetAuditWithNext,
        /// limited by asset type when configured, and each row's AuditID serves as the slice. The
        /// main table is then inner-joined to that row on ID and AssetType, and begin and end
        /// audits come from the same row instead of a separate moment table. With a given slice,
        /// moments stays null and none of this wiring happens.
        /// </summary>
        private void CreateSelectionMainAssetJoin(AssetType assettype, Expression momentsliceexpr)
        {
            bool wasinferred = false;
            FromClause moments = null;
            if (momentsliceexpr == null)
            {
                moments = _selectionStatement.From("AssetAuditWithNext", Generate.Alias("Moment"));
                LimitHistoricalByAssetType(moments, assettype);
                momentsliceexpr = moments["AuditID"];
                wasinferred = true;
            }
            _selectionMain = new AssetJoin(assettype, _selectionStatement, moments, this, momentsliceexpr, () => SelectionMain.Identity){IsFullHistorical = wasinferred};
            if (moments != null)
            {
                _selectionMain.BeginAudits = moments["AuditID"];
                _selectionMain.EndAuditsValueProvider = () =>
                {
                    return moments["NextAuditID"];
                };

                _selectionMain.PromoteToInner();
                _selectionMain.MainTable.OnFieldEqual("ID", moments["ID"]);
                _selectionMain.MainTable.OnFieldEqual("AssetType", moments["AssetType"]);
            }

        }

        private static void LimitHistoricalByAssetType(FromClause moments, AssetType assettype)
        {
            // Restriction applies only when MetaConfiguration.HistoricalAssetTypeLimiting is on;
            // otherwise moment rows of every asset type are read.
            if (MetaConfiguration.HistoricalAssetTypeLimiting)
            {
                moments.On(moments["AssetType"].Is(assettype.ConcreteTokenExpressions));
            }
        }

        /// <summary>
        /// Correlates the key set table as _SELECTION. For a historical slice, the projection reads
        /// its slice from the key set column for the last selection key. The projection's main
        /// asset table is finally joined on ID to the key set column for the first selection key.
        /// </summary>
        private void CreateProjectionMainAssetJoin(KeySet keyset, AssetType assettype, Expression momentsliceexpr)
        {
            RecordKey formals = EnlistSelectionKey();
            _selectionCorrelation = _projectionStatement.From(keyset.Table, Generate.Alias("_SELECTION"));
            if (momentsliceexpr != Expression.Null())
            {
                momentsliceexpr = _selectionCorrelation[keyset.EnlistKey(formals[formals.Count - 1])];
            }
            // Created with AlreadySecure = true, so ApplyViewSecurity does nothing on the
            // projection join.
            _projectionMain = new AssetJoin(assettype, _projectionStatement, _selectionCorrelation, this, momentsliceexpr, () => ProjectionMain.Identity, true){AlreadySecure = true};
            if (_selectionMain.IsFullHistorical)
            {
                _projectionMain.BeginAudits = momentsliceexpr;
                // Lazy, so the selection's end audit is copied into the key set only if the
                // projection asks for AuditEnd. The cast requires that AuditEnd be a
                // FromClause.Field, as moments["NextAuditID"] is.
                _projectionMain.EndAuditsValueProvider = () => _selectionCorrelation[keyset.EnlistKey((FromClause.Field)_selectionMain.AuditEnd)];
            }
            _projectionMain.PromoteToInner();
            assettype.EnlistAssetTable(_projectionMain).OnFieldEqual("ID", _selectionCorrelation[keyset.EnlistKey(formals[0])]);
        }

        public override SelectStatement SelectionStatement
        {
            get
            {
                return _selectionStatement;
            }
        }

        public override SimpleSelectStatement ProjectionStatement
        {
            get
            {
                return _projectionStatement;
            }
        }

        protected override WhereFilterTermGroup Filter
        {
            get
            {
                return _filter;
            }
        }

        public override AssetJoin SelectionMain
        {
            get
            {
                return _selectionMain;
            }
            // The new main join is promoted to inner and adopts the old main join as a child, and
            // the link from old to new is removed. Then the selection key and key set are reset,
            // and the projection statement is replaced at the same batch index and rebuilt against
            // the new main join.
            set
            {
                value.PromoteToInner();
                value.SaveJoinedAsset(_selectionMain);
                _selectionMain.ForgetJoinedAsset(value);
                _selectionMain = value;
                ResetSelectionKey();
                KeySet.Reset();
                int index = Batch.Statements.IndexOf(_projectionStatement);
                Batch.Statements.RemoveAt(index);
                //Replacing the existing batch instructions
                Batch.Statements.Insert(index, _projectionStatement = new SimpleSelectStatement());
                CreateProjectionMainAssetJoin(KeySet, _selectionMain.AssetType, _selectionMain.MomentSlice);
            }
        }

        public override AssetJoin ProjectionMain
        {
            get
            {
                return _projectionMain;
            }
        }

        /// <summary>
        /// Null means full history and returns null. DB.Null means the current state and returns
        /// Expression.Null(). An int becomes an Int32 literal. Any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Expression GetMomentSliceExpression(object momentslice)
        {
            if (momentslice == null)
            {
                return null;
            }
            if (momentslice == DB.Null)
            {
                return Expression.Null();
            }
            if (momentslice is int)
            {
                return Expression.Literal(momentslice, DbType.Int32);
            }
            if (momentslice is DateTime)
            {
                DateTime timeslice = (DateTime)momentslice;
                // A DateTime slice must be UTC. It adds a TOP 1 query over Audit, ordered by
                // ChangeDateUTC descending, that assigns the latest audit ID at or before that
                // time into a parameter whose default is int.MaxValue.
                timeslice.MustBeUtc("datetime");
                var premoment = Batch.InputParameter(Generate.Alias("Moment"),  DbType.Int32, int.MaxValue);
                var findmoment = new SimpleSelectStatement{TopOne = true};
                FromClause audit = findmoment.From("Audit", Generate.Alias("Audit"));
                findmoment.Where(Predicate.LessOrEqual(audit["ChangeDateUTC"], Expression.Literal(timeslice, DbType.DateTime)));
                findmoment.Assign(premoment, audit["ID"]);
                findmoment.OrderBy(audit["ChangeDateUTC"], Sort.Descending);
                Batch.Comment("Moment Slice");
                Batch.Statements.Add(findmoment);
                return premoment;
            }
            throw new ArgumentOutOfRangeException("momentslice", string.Format("unsupported type {0}", momentslice.GetType()));
        }

        protected override void PreExecute()
        {
            // Only when the selection has ORDER BY terms: a row-number identity column is added to
            // the key set, and the projection is sorted by it ascending, so the projection keeps
            // the selection's order.
            if (_selectionStatement.OrderTerms.Any())
            {
                TableColumn rownumCol = KeySet.CreateRowNumber();
                FromClause.Field rownumField = _selectionCorrelation[rownumCol.Name];
                _projectionStatement.OrderBy(rownumField, Sort.Ascending);
            }
        }
    }
}
