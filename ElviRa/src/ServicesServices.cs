/*
 * Central service over a meta model and a data store for retrieving, saving, creating and
 * operating on assets. Retrieval asks the meta model for a select statement, ConfigureStatement
 * fills it from the query (recursing into sub-, group and sub-select queries), and grouped results
 * are folded into a tree. Saves build a batch stamped with the logged-in member, reason and
 * comment; ExecuteUpdateAndProcessResults runs it, records LastAudit and queues its events.
 * Execute reads LastAudit before and after an operation to decide whether to queue an operation
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Data;
using ElviRa.Eventing;

namespace ElviRa
{
	public class ServicesServices : IServices, IAssetSaver, IServicesOperationExecutor, IRetrieveData, IDataImporter {
		private readonly IMetaModel _meta;
		private readonly IDataStore _data;
		private readonly IEventQueue _eventQueue;
		/// <summary>
		/// Used as the batch user and passed to every select statement, so results and changes are
		/// scoped to this member.
		/// </summary>
		private readonly Oid _loggedIn;
        
		public ServicesServices(IMetaModel metaModel, IDataStore dataStore, IEventQueue eventQueue, Oid memberOid) {
			_meta = metaModel;
			_data = dataStore;
			_eventQueue = eventQueue;
			_loggedIn = memberOid;
		}

		/// <summary>
		/// Left unchanged when a batch reports no audit; Execute relies on it rising to detect that
		/// an operation wrote something.
		/// </summary>
		public int LastAudit { get; private set; }
		public Oid LoggedIn { get { return _loggedIn; } }
		/// <summary>
		/// A new list is built on each access.
		/// </summary>
		public TimeboxStateList TimeboxStateList { get { return new TimeboxStateList(_meta); } }


        #region Retrieve

		public QueryResult Retrieve(IQuery2 query) {
            return Retrieve(query, StandardAssetCreator.Singleton);            
        }

        public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) {
            return _Retrieve(query, assetCreator);
        }

		private QueryResult _Retrieve(IQuery2 query, IAssetCreator assetCreator)
		{
			ISelectStatement stmt;
			object momentslice = query.MomentSlice;
            
			// A root-relation query needs a non-null RootOid; a null-valued Oid skips the type
			// check, and recursive relations are rejected.
			if(query.RootRelation != null)
			{
				if(query.RootOid == null) {
					throw new ArgumentNullException("query.RootOid");
				}
                
				if (!query.RootOid.IsNull && !query.RootOid.AssetType.Is(query.RootRelation.AssetType))
				{
					throw new OidException("Invalid root for relation " + query.RootRelation.Token, query.RootOid.Token);
				}

				if(query.Recursive) {
					throw new NotImplementedException("Recursive RootRelation Query is not implemented");
				}
                
				stmt = _meta.GetRootRelationSelectStatement(query.RootRelation, query.RootOid, query.ConsiderDeleted, momentslice, query.FilterContext, LoggedIn);
			}
			else
			{
				stmt = _meta.GetSelectStatement(query.AssetType, query.ConsiderDeleted, momentslice, LoggedIn);
			}

			ConfigureStatement(stmt, query, momentslice);

			int total;
			// Paging start and size go straight to the statement, which fills total, counting only
			// when NeedTotal is set.
			AssetList retrievedassets = stmt.Execute(_data, query.Paging.Start, query.Paging.Size, out total, query.NeedTotal, assetCreator);

			// Grouping reshapes only the returned list; total still comes from the ungrouped
			// statement.
			if (query.GroupBy == null || query.GroupBy == GroupBy.Empty)
			{
				return new QueryResult(query, retrievedassets, total);
			}
			else
			{
				AssetList groups = new AssetList();
				BuildGroupByTree(0, query.GroupBy, groups, retrievedassets);
				return new QueryResult(query, groups, total);
			}
		}

		private static void ConfigureStatement(ISelectStatement stmt, IQuery2 query, object momentslice) {
			stmt.ParentRelation = query.ParentRelation;
			stmt.FilterContext = query.FilterContext;
            
            IList orderByNames = new ArrayList();

			// Each group term first takes order terms joined by it, then orders by its ".ID"
			// attribute, so rows of one group come out adjacent, which BuildGroupByTree needs to
			// collect them into one group; orderByNames keeps later ordering from repeating them.
			foreach (GroupBy.OrderTerm term in query.GroupBy) {
                foreach (OrderBase.OrderTerm orderByTerm in query.OrderBy)
                {
                    if(orderByTerm.AttributeDefinition.IsJoinedBy(term.AttributeDefinition))
                    {
                        IAttributeDefinition orderByAttribute = orderByTerm.AttributeDefinition.OrderByAttribute;
                        stmt.OrderBy(orderByAttribute, orderByTerm.Direction);
                        orderByNames.Add(orderByAttribute);
                    }
                }
				stmt.OrderBy(term.AttributeDefinition.AssetType.GetAttributeDefinition(term.AttributeDefinition.Name + ".ID"), term.Direction);
                orderByNames.Add(term.AttributeDefinition);				
				stmt.Select(term.AttributeDefinition);
			}

			foreach (IAttributeDefinition attrDef in query.Selection)
			{
				stmt.Select(attrDef);
			}

			foreach (QueryContext.Term term in query.Context.Terms)
			{
				stmt.Context(query.Context.Map, term.Polarity, term.AssetType, term.Values);
			}

			//Legacy query filter
			foreach (QueryFilter.Term term in query.Filter.Terms)
			{
				stmt.Where(term.Polarity, term.Definition, term.Values);
			}

			// The structured filter is applied after the legacy terms, into the same statement
			// filter.
			query.Filter2.ConfigureQueryFilter(stmt.Filter);

			if(query.ParentOid != null && !query.ParentOid.IsNull && query.ParentRelation != null) {
				// The cast throws if ParentRelation is any other kind of definition.
				IAttributeDefinition andUp = ((ParentRelationDefinition)query.ParentRelation).AndUp;
				stmt.Where(true, andUp, query.ParentOid);
			}

			if (query.Find != null)
			{
				// Find is only allowed on current data; any moment slice other than DB.Null
				// throws.
				if(momentslice != DB.Null) {
					throw new NotSupportedException("Historical Find is not supported");
				}
				stmt.Find(query.Find.Fields, query.Find.Value);
			}

            // Order terms not already placed by the grouping loop are appended in their original
            // order.
            foreach (OrderBase.OrderTerm term in query.OrderBy)
            {
                IAttributeDefinition attrDef = term.AttributeDefinition.OrderByAttribute;
                if(!orderByNames.Contains(attrDef))
                {
                    stmt.OrderBy(attrDef, term.Direction);
                }
            }
	        
			// Each nested statement is configured with its own query and moment slice.
			if(query.SubQuery != null) {
				ISelectStatement subquery = stmt.GetChildStatement(query.SubQuery.RootRelation, query.SubQuery.Recursive);
				ConfigureStatement(subquery, query.SubQuery, query.SubQuery.MomentSlice);
			}

	        foreach (IQuery2 nextGroupQueryDefinition in query.GroupQueries)
	        {
	            ISelectStatement groupQuery = stmt.GetGroupStatement(nextGroupQueryDefinition.RootRelation);
                ConfigureStatement(groupQuery, nextGroupQueryDefinition, nextGroupQueryDefinition.MomentSlice);
	        }

	        foreach (IQuery2 nextSubquery in query.SubSelects)
	        {
	            ISelectStatement subQuery = stmt.GetSubSelect(nextSubquery.RootRelation, nextSubquery.Recursive);
                // A sub-select the statement cannot build comes back null and is skipped.
                if(subQuery != null) {
	                ConfigureStatement(subQuery, nextSubquery, nextSubquery.MomentSlice);
	            }
	        }
        }

		/// <summary>
		/// Groups consecutive leaves by the Oid of the level's attribute: leaves with values A, A,
		/// B give groups A (2 children) and B (1), while A, B, A would give three groups, so input
		/// must be ordered by the group attribute.
		/// </summary>
		private static void BuildGroupByTree(int level, GroupBy groupby, AssetList parentassets, AssetList leafassets) {
			IAttributeDefinition attrDef = groupby[level].AttributeDefinition;
			ArrayList numeric = null;
			Asset currentgroup = null;
			
            foreach (Asset leafasset in leafassets) {
				// The numeric, single-valued attributes to total are taken from the first leaf
				// only.
				if(numeric == null) {
					numeric = new ArrayList();
					foreach(IAttribute attribute in leafasset.Attributes) {
						IAttributeDefinition attrdef = attribute.Definition;
						if(attrdef.AttributeType == AttributeType.Numeric && !attrdef.IsMultivalue) {
							numeric.Add(attrdef);
						}
					}
				}

				Oid currentOid = (Oid) leafasset.GetAttribute(attrDef).Value;
				if(currentgroup == null || currentgroup.Oid != currentOid ) {
					currentgroup = new GroupAsset(attrDef, currentOid);

					foreach(IAttribute donkey in leafasset.Attributes) {
						IAttributeDefinition attrdef = donkey.Definition;

						// A group copies the grouping attribute and any leaf attribute with the
						// same name or joined by it.
						if(attrDef == attrdef || attrDef.Name.Equals(attrdef.Name) || attrdef.IsJoinedBy(attrDef)) {
							currentgroup.LoadAttribute(attrdef, donkey.Value);
						}
					}
					
					parentassets.Add(currentgroup);
					currentgroup.LoadChildren(new AssetList());
				}

				currentgroup.Children.Add(leafasset);
				foreach (IAttributeDefinition def in numeric) {
					object val = leafasset.GetAttribute(def).Value;
					// DB.Null values are left out of the group sums.
					if (val != DB.Null)
						currentgroup.SumAttribute(def, val);
				}
			}

			parentassets.AcceptChanges();

			// For each deeper GroupBy term, every group's leaves are taken out and regrouped into
			// subgroups that replace its children, down to the last term.
			if(++level < groupby.Count) {
				foreach (Asset parentasset in parentassets) {
					leafassets = parentasset.Children.Clone();
					parentasset.Children.Clear();
					BuildGroupByTree(level, groupby, parentasset.Children, leafassets);
				}
			}
		}

        #endregion
        

        #region IDataImporter

        /// <summary>
        /// Saves everything in one transaction: a DataException is recorded with its list index as
        /// Source and saving continues, while any other exception stops at once. Any error rolls
        /// back the whole import, so oids is returned only when every asset saved, each at its list
        /// position.
        /// </summary>
        Oid[] IDataImporter.Import(AssetList list, Services.SaveReason reason, string comment)
        {
            var errors = new List<Exception>();
            var oids = new Oid[list.Count];
                       
            _data.BeginTransaction();
            try
            {
                for (var i = 0; i < list.Count; i++)
                {
                    try
                    {
                        oids[i] = Save(list[i], reason, comment);
                    }
                    catch (DataException exception)
                    {
                        exception.Source = i.ToString();
                        errors.Add(exception);
                    }
                }

                if (errors.Count > 0)
                {
                    throw new MultipleException(errors);
                }
            }
            catch
            {
                _data.RollbackTransaction();
                throw;
            }

            _data.CommitTransaction();

            return oids;
        }

		#endregion

		#region IAssetSaver

		public Oid Save(Asset asset) {
			return Save(asset, null);
		}

		public Oid Save(Asset asset, string changecomment) {
			return Save(asset, Services.SaveReason.SaveAsset, changecomment);
		}

		/// <summary>
		/// The returned Oid is read from the asset after the batch save has run.
		/// </summary>
		public Oid Save(Asset asset, Services.SaveReason reason, string changecomment) {

			IBatch batch = CreateBatch(reason, changecomment);

		    var saving = new SingleBatchSave(batch, this, asset);
            saving.Execute();

		    return asset.Oid;
		}

		/// <summary>
		/// The returned saver shares one batch built with this reason and comment.
		/// </summary>
		public Services.IBatchSave SaveBatch(Services.SaveReason reason, string changecomment) {
			IBatch batch = CreateBatch(reason, changecomment);
            return new MultiBatchSave(batch, this);
		}

        private IBatch CreateBatch(Services.SaveReason reason, string changecomment)
        {
            var batch = _meta.GetBatch();
            batch.UserID = LoggedIn;
            // The reason is stored as the enum member's name.
            batch.Reason = reason.ToString();
            batch.Comment = changecomment;
            return batch;
        }

        /// <summary>
        /// The batch runs first, so the audit and events it reports are read after execution.
        /// </summary>
        internal void ExecuteUpdateAndProcessResults(IBatch batch)
        {
            batch.Execute(_data);
            UpdateLastAudit(batch);
            QueueEvents(batch);
        }

		private void UpdateLastAudit(IBatch batch) {
			var lastAudit = batch.Audit;
			if(lastAudit.HasValue) {
				LastAudit = lastAudit.Value;
			}
		}

        private void QueueEvents(IBatch batch)
        {
            // With no event queue the batch events are not queued.
            if (_eventQueue != null) 
            {
                _eventQueue.Enqueue(batch.Events);
            }
        }

		#endregion

		#region IAssetCreator

		/// <summary>
		/// An initializer that returns true completes the asset. Otherwise, with a context Oid, the
		/// asset's primary relation to the context's type is set, or added when multivalued; with
		/// no such relation the asset stays unlinked.
		/// </summary>
		public Asset GetNewAsset(IAssetType assetType, Oid context) {
			Asset newasset = new CandidateAsset(assetType);

			IAssetInitializer initializer = _meta.GetInitializer(assetType);
			if(initializer != null && initializer.InitializeNewAsset(newasset, context, this, _meta)) {
				return newasset;
			}

			if(context == null || context.IsNull) {
				return newasset;
			}

			IAttributeDefinition parentRelationToTargetAssetType = newasset.AssetType.PrimaryRelation(context.AssetType);
			if(parentRelationToTargetAssetType != null) {
				if(parentRelationToTargetAssetType.IsMultivalue) {
					newasset.AddAttributeValue(parentRelationToTargetAssetType, context);
				}
				else {
					newasset.SetAttributeValue(parentRelationToTargetAssetType, context);
				}
			}

			return newasset;
		}

		/// <summary>
		/// Copies the writable, non-rank attributes, except BlockingIssues and Ideas, from an
		/// existing asset into a new candidate; multivalued attributes are copied value by value,
		/// and a missing source throws DataException.
		/// </summary>
		public Asset GetDuplicateAsset(IAssetType assetType, Oid oid)
		{
			Asset newasset = new CandidateAsset(assetType);

			IQuery2 query = new Query2(oid);
		    string[] extraAttributes = new[] {"BlockingIssues", "Ideas"};

            foreach (IAttributeDefinition attrdef in assetType.GetAllAttributeDefinitions())
			{
                if (!attrdef.IsReadOnly && attrdef.AttributeType != AttributeType.Rank && !Array.Exists(extraAttributes, item => item.Equals(attrdef.Name)))
                {
				    query.Select(attrdef);
                }
			}
            
			QueryResult results = Retrieve(query);
			if(results.Assets.Count < 1)
			{
				throw new DataException(string.Format("No such asset to duplicate: '{0}'", oid));
			}

			Asset dupasset = results.Assets[0];
			foreach(IAttribute attribute in dupasset.Attributes)
			{
				IAttributeDefinition attrdef = attribute.Definition;
				if(!attrdef.IsMultivalue)
				{
					newasset.SetAttributeValue(attrdef, attribute.Value);
				}
				else
				{
					foreach(object o in attribute.Values)
					{
						newasset.AddAttributeValue(attrdef, o);
					}
				}
			}

			return newasset;
		}

        /// <summary>
        /// No contexts and one context go through GetNewAsset; with two or more, only the
        /// initializer's list method fills the asset, else it is returned bare.
        /// </summary>
        public Asset GetNewAssetFromContextList(IAssetType assetType, OidCollection contextList)
        {
            if (contextList == null || contextList.Count == 0)
            {
                return GetNewAsset(assetType, null);
            }

            if (contextList.Count == 1)
            {
                return GetNewAsset(assetType, contextList.First());
            }

            var newAsset = new CandidateAsset(assetType);

            var initializer = _meta.GetInitializer(assetType);
            if (initializer != null)
            {
                initializer.InitializeNewAssetFromContextList(newAsset, contextList, this, _meta);
                return newAsset;
            }

            return newAsset;
        }

		#endregion

		#region IOperationExecutor

		public object Execute(IOperation operationDefinition, Oid oid, IDictionary args, string changeComment) {
            if(oid == null || oid.IsNull)
            {
                throw new ArgumentNullException("oid");
            }

            if(!oid.AssetType.Is(operationDefinition.AssetType))
            {
                throw new ArgumentException(string.Format("{1} is not a valid argument for {0}", operationDefinition.Token, oid.Token));
            }

            // The operation is looked up again by name on the Oid's own type, so a subtype's
            // definition is the one used.
            operationDefinition = oid.AssetType.GetOperation(operationDefinition.Name);

            if (!operationDefinition.IsLicensed)
            {
                throw new DataException("Violation'Licensing'" + operationDefinition.Token);
            }

            var metaAccess = (IMetaOperation) operationDefinition;
            var previousAudit = LastAudit;
            var result = GetOperationResult(metaAccess.Implementation, oid, args, changeComment);

            // An event is queued only when the operation raised LastAudit; its Oid carries that
            // new audit moment as well as the key.
            if(_eventQueue != null && operationDefinition.EventDefinition != null && previousAudit < LastAudit) {
                _eventQueue.Enqueue(new[] { new EventEntry(new Oid(oid.AssetType, (int)oid.Key, LastAudit), LastAudit, LoggedIn, operationDefinition.EventDefinition) });
            }

            // OnExecuted runs after any event is queued and before the result is returned.
            metaAccess.OnExecuted(oid, args, result);
            return result;
		}

        private object GetOperationResult(Meta.IOperationExecutor executor, Oid oid, IDictionary args, string changeComment)
        {
            object result;

            // Commit sits outside the try, so only failures while beginning the transaction or
            // executing trigger the rollback.
            if (executor.IsTransactional)
            {
                try
                {
                    _data.BeginTransaction();
                    result = executor.Execute(oid, args, this, changeComment);
                }
                catch (Exception)
                {
                    _data.RollbackTransaction();
                    throw;
                }
                _data.CommitTransaction();
            }
            else
            {
                result = executor.Execute(oid, args, this, changeComment);
            }

            return result;
        }

		#endregion

	}
}
