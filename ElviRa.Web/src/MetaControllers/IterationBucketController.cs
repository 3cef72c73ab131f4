/*
 * Drives an iteration bucket view, which closes the current timebox or rolls its work forward into
 * the next one. Two lazily cached queries, both narrowed by query modifiers keyed on the bucket
 * ID, fetch the current timebox and the earliest timebox that begins after it. The next-iteration
 * query reads the current iteration's begin date, so the current query always runs first.
 * ActionInfo, NextIterationInfo and CreateInfo package the query results, localized texts and
 * predicate checks for rendering.
 */
using ElviRa.Meta;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.EntityStorage;
using System;
using ElviRa.Web.Config;

namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// Describes the action offered for the current iteration. Action selects the case, and the
    /// remaining fields are filled only where that case uses them.
    /// </summary>
    public class ActionInfo
    {
        public string Message;
        public string ButtonText;
        public IterationBucketAction Action;
        public string CurrentIterationToken;
        public string NextIterationToken;
        public bool IsCloseValid;
    }

    /// <summary>
    /// Display data for the next iteration. Begin and End are date values already formatted as
    /// strings.
    /// </summary>
    public class NextIterationInfo
    {
        public Oid Oid;
        public string Name;
        public string Begin;
        public string End;
        public string DragTip;
    }

    /// <summary>
    /// Describes the link for creating a new iteration. IsValid is the result of the bucket's
    /// CanAddIf predicate.
    /// </summary>
    public class CreateInfo
    {
        public string Path;
        public string ButtonText;
        public bool IsValid;
    }

    public class IterationBucketController : IIterationBucketController
    {
        private IterationBucket _bucket;
        private IPredicateEvaluator _predicateEvaluator = NoopPredicateEvaluator.Default;
        private Asset _current;
        private QueryResult _result;
        private IAssetType _timeboxAssetType;
        
        public ILocalizer Localizer { private get; set; }
        public IMetaModel MetaModel { private get; set; }
        public IPredicateEvaluator PredicateEvaluator { private get { return _predicateEvaluator; } set { _predicateEvaluator = value; } }
        public IContextManager ContextManager { private get; set; }
        public IQueryModifierRetriever QueryModifierRetriever { private get; set; }
        public IDataRetriever DataRetriever { private get; set; }

        public IEntity Entity { set { _bucket = (IterationBucket) value; } }

        /// <summary>
        /// Reads the aggregate count attribute selected by the current-iteration query and converts
        /// it to an int.
        /// </summary>
        protected virtual int OpenWorkitemsCount
        {
            get
            {
                var attribute = CurrentIteration.GetAttribute(TimeboxWorkitemsAttribDef);
                
                return Convert.ToInt32(attribute.Value);
            }
        }

        protected virtual Asset CurrentIteration
        {
            get
            {
                if (_current == null)
                {
                    // The query selects only the workitem count, begin date and name, which are
                    // the fields this controller reads from the current iteration.
                    var query = new Query2(TimeboxAssetType)
                    {
                        Selection = new AttributeSelection { TimeboxWorkitemsAttribDef, TimeboxBeginDate, TimeboxNameAttribDef }
                    };

                    // The modifier registered as "<bucket ID>/CurrentIteration" must narrow the
                    // query to the current timebox. The first returned asset is used and cached
                    // for the life of this controller.
                    var mod = QueryModifierRetriever.GetQueryModifier(_bucket.ID + "/CurrentIteration");
                    mod.ModifyQuery(query);

                    _current = DataRetriever.Retrieve(query).Assets[0];
                }

                return _current;
            }
        }

        protected virtual Asset NextIteration
        {
            get
            {
                // Paging limits the result to at most one asset, so this is the next iteration. It
                // should only be read when NextIterationExists is true.
                return NextIterationQueryResult.Assets[0];
            }
        }

        public virtual bool NextIterationExists
        {
            get
            {
                // NeedTotal makes TotalAvailable count every match and not just the single page
                // returned.
                return NextIterationQueryResult.TotalAvailable > 0;
            }
        }

        private QueryResult NextIterationQueryResult
        {
            get
            {
                if (_result == null)
                {
                    // Page size 1 combined with ascending begin-date order returns the earliest
                    // matching timebox.
                    var query = new Query2(TimeboxAssetType)
                                    {
                                        Selection = new AttributeSelection {TimeboxNameAttribDef, TimeboxBeginDate, TimeboxEndDate},
                                        Paging = new Paging(0, 1),
                                        NeedTotal = true,
                                        OrderBy = new OrderBy(TimeboxBeginDate, Order.Ascending)
                                    };

                    // The modifier is applied before the begin-date filter is set.
                    var mod = QueryModifierRetriever.GetQueryModifier(_bucket.ID + "/NextIteration");
                    mod.ModifyQuery(query);

                    // This keeps only timeboxes that start strictly after the current one begins.
                    // For example, if the current iteration begins on day 10, a timebox beginning
                    // on day 10 is excluded and the first one beginning after day 10 is chosen.
                    query.Filter2.FromToken("BeginDate>$StartDate", TimeboxAssetType);
                    // Binds $StartDate to the current iteration's begin date, which triggers the
                    // current-iteration query if it has not run yet.
                    query.FilterContext.Add("$StartDate", CurrentIteration.GetAttribute(TimeboxBeginDate).Value);

                    _result = DataRetriever.Retrieve(query);
                }
                return _result;
            }
        }

        public virtual string ScheduleContext
        {
            get
            {
                return ContextManager.ScheduleContext.Token;
            }
        }

        private IAttributeDefinition TimeboxBeginDate
        {
            get
            {
                return TimeboxAssetType.GetAttributeDefinition("BeginDate");
            }
        }

        private IAttributeDefinition TimeboxEndDate
        {
            get
            {
                return TimeboxAssetType.GetAttributeDefinition("EndDate");
            }
        }

        private IAttributeDefinition TimeboxNameAttribDef
        {
            get
            {
                return TimeboxAssetType.NameAttribute;
            }
        }

        private IAttributeDefinition TimeboxWorkitemsAttribDef
        {
            get
            {
                // Counts only workitems that are active and not in the Dead state. Closed or
                // inactive items therefore do not block closing.
                return TimeboxAssetType.GetAttributeDefinition("Workitems[IsInactive='false';AssetState!='Dead'].@Count");
            }
        }

        private IAssetType TimeboxAssetType
        {
            get
            {
                // The Timebox asset type is resolved from the meta model once and then reused.
                return _timeboxAssetType ?? (_timeboxAssetType = MetaModel.GetAssetType("Timebox"));
            }
        }

        public ActionInfo ActionInfo
        {
            get
            {
                // Open work blocks every close option. For example, with 3 open items the result
                // is Action None, carrying only the current token and a message to close or move
                // the remaining work.
                if (OpenWorkitemsCount > 0)
                {
                    return new ActionInfo
                    {
                        Action = IterationBucketAction.None,
                        CurrentIterationToken = CurrentIteration.Oid.Token,
                        Message = Localizer.Resolve("Message'CloseOrMoveRemainingWork")
                    };
                }

                var currentName = (string)CurrentIteration.GetAttribute(TimeboxNameAttribDef).Value;
                string linkText = Localizer.Resolve("Link'Inactivate'Timebox");
                // The CanCloseIf result is passed to the view as IsCloseValid. It does not change
                // which action is chosen.
                bool canClose = PredicateEvaluator.Evaluate(_bucket.CanCloseIf);

                // With no open work, the action is RollForward when a later timebox exists and
                // CloseCurrent otherwise.
                if (NextIterationExists)
                {
                    var nextName = (string)NextIteration.GetAttribute(TimeboxNameAttribDef).Value;
                    // The format produces "<no open items>  <current name> <close text>  (<next
                    // name> <roll forward text>)", with the double spaces kept from the format
                    // string.
                    string message = String.Format("{0}  {1} {2}  ({3} {4})",
                                                   Localizer.Resolve("Message'NoOpenTimeboxItems"),
                                                   currentName,
                                                   Localizer.Resolve("Message'Close Timebox"),
                                                   nextName,
                                                   Localizer.Resolve("Message'Roll Forward Activate"));
                    return new ActionInfo
                    {
                        Action = IterationBucketAction.RollForward,
                        ButtonText = linkText,
                        CurrentIterationToken = CurrentIteration.Oid.Token,
                        NextIterationToken = NextIteration.Oid.Token,
                        IsCloseValid = canClose,
                        Message = message
                    };
                }

                // Same as the roll-forward message, but without the parenthesized next-iteration
                // part.
                string simpleMessage = String.Format("{0}  {1} {2}",
                                               Localizer.Resolve("Message'NoOpenTimeboxItems"),
                                               currentName,
                                               Localizer.Resolve("Message'Close Timebox"));

                return new ActionInfo
                {
                    Action = IterationBucketAction.CloseCurrent,
                    ButtonText = linkText,
                    CurrentIterationToken = CurrentIteration.Oid.Token,
                    IsCloseValid = canClose,
                    Message = simpleMessage
                };
            }
        }

        /// <summary>
        /// Reads NextIteration, so a next timebox must exist. DragTip is null when no open work
        /// remains in the current iteration.
        /// </summary>
        public NextIterationInfo NextIterationInfo
        {
            get
            {
                return new NextIterationInfo
                {
                    DragTip = (OpenWorkitemsCount > 0
                                   ? Localizer.Resolve("Message'Drag to next tip")
                                   : null),
                    Oid = NextIteration.Oid,
                    Name = (string)NextIteration.GetAttribute(TimeboxNameAttribDef).Value,
                    Begin = new DB.DateTime(NextIteration.GetAttribute(TimeboxBeginDate).Value).ToString(),
                    End = new DB.DateTime(NextIteration.GetAttribute(TimeboxEndDate).Value).ToString()
                };
            }
        }

        public CreateInfo CreateInfo
        {
            get
            {
                return new CreateInfo
                {
                    Path = _bucket.AddLink,
                    ButtonText = Localizer.Resolve("Message'Create Next Iteration"),
                    IsValid = PredicateEvaluator.Evaluate(_bucket.CanAddIf)
                };
            }
        }

        /// <summary>
        /// This is the same token as ScheduleContext, taken from the context manager's current
        /// schedule context.
        /// </summary>
        public string BubbleListToken
        {
            get
            {
                return ScheduleContext;
            }
        }

        public string RightTitle
        {
            get
            {
                return Localizer.Resolve("Title'Next Timebox");
            }
        }
    }
}
