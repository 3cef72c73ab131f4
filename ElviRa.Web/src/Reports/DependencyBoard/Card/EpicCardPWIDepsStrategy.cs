/*
 * Builds dependency-board cards for epics. One query fetches in-scope epics with their descendant
 * primary work items, which are grouped into one row card per row asset per epic. The work items
 * they depend on are fetched wave by wave into a shared Oid-to-asset index, and each row's items
 * are expanded into a dependency tree over that index. The trees are then flattened into epic
 * cards with per-row dependency lists, plus separate dependent work-item cards. The row relation
 * strings resolved first are reused by every query and lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ElviRa.DB;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Reports.DependencyBoard.Column;

namespace ElviRa.Web.Reports.DependencyBoard.Card
{
    public class EpicCardPWIDepsStrategy : ACardStrategy
    {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _services;
        private readonly IList<Oid> _scopeContext;
        private readonly AColumnStrategy _columnStrategy;
        /// <summary>
        /// Its Token, compared with "Scope" and "Team", selects the row relation and decides
        /// whether items without a row fall back to their Scope.
        /// </summary>
        private readonly IAssetType _rowAssetType;
        /// <summary>
        /// When true, every work item weighs 1 in the progress totals; otherwise its Estimate is
        /// used, with a missing estimate counting as 0.
        /// </summary>
        private readonly bool _byCount;
        private readonly Context _context;
        /// <summary>
        /// When false, work items whose timebox state code is CLSD are excluded from the subquery
        /// and the dependency query, and the epic query gains a timebox-state filter.
        /// </summary>
        private readonly bool _showClosedTimeboxes;
        private readonly bool _showClosedProjects;
        /// <summary>
        /// When true, a row lists only dependencies on items in other rows; same-row items are
        /// looked through to whatever they depend on.
        /// </summary>
        private readonly bool _onlyCrossRowDependencies;

        public EpicCardPWIDepsStrategy(
            IMetaModel meta,
            IDataRetriever services,
            IList<Oid> scopeContext,
            AColumnStrategy columnStrategy,
            IAssetType rowAssetType,
            Context context,
            bool byCount,
            bool showClosedTimeboxes = true,
            bool showClosedProjects = false,
            bool onlyCrossRowDependencies = true)
        {
            _meta = meta;
            _services = services;
            _scopeContext = scopeContext;
            _columnStrategy = columnStrategy;
            _rowAssetType = rowAssetType;
            _byCount = byCount;
            _context = context;
            _showClosedTimeboxes = showClosedTimeboxes;
            _showClosedProjects = showClosedProjects;
            _onlyCrossRowDependencies = onlyCrossRowDependencies;
        }

        /// <summary>
        /// Returns one parent card per epic that ends up with rows; childCards gets one card per
        /// work item listed as a dependency, and endTimeslices gets the column keys of the row
        /// cards. Both outs are assigned first, so the early return leaves them empty.
        /// </summary>
        public override List<CardViewModel> GetCards(out List<CardViewModel> childCards, out ICollection<string> endTimeslices)
        {
            childCards = new List<CardViewModel>();
            endTimeslices = new HashSet<string>();

            string primaryRowRelation;
            string fallbackRowRelation;
            ResolveRowAssetRelations(out primaryRowRelation, out fallbackRowRelation);

            AssetList trackedEpics = GetTrackedEpics(primaryRowRelation);

            if (trackedEpics.IsEmpty())
            {
                return new List<CardViewModel>();
            }

            var epicRootCards = ProcessTrackedEpicDetails(
                trackedEpics,
                primaryRowRelation,
                out List<Oid> pendingDependencyOids,
                out var assetIndex);

            // Must finish before the graph is built, because BuildDependencyGraph follows only
            // dependencies already in the index and drops any it cannot find, such as items the
            // dependency query filtered out.
            CrawlAndIndexDependencies(pendingDependencyOids, assetIndex, primaryRowRelation, fallbackRowRelation);

            foreach (var epicStructure in epicRootCards)
            {
                foreach (var card in epicStructure)
                {
                    BuildDependencyGraph(card, assetIndex, primaryRowRelation, fallbackRowRelation);
                }
            }

            // Keyed by work item Oid; the int is the dependency count of the stored card, so
            // AddPrimaryWorkitem can keep the fuller version when one item is reached along
            // several paths.
            var dependantRowCards = new Dictionary<Oid, Tuple<int, CardViewModel>>();
            var parentCards = new List<CardViewModel>();

            foreach (var epicStructure in epicRootCards)
            {
                endTimeslices.AddRange(epicStructure.Select(card => card.EndColumn.ColumnKey));
                CompileEpicTree(parentCards, dependantRowCards, epicStructure);
            }

            childCards = dependantRowCards.Values.Select(item => item.Item2).ToList();
            return parentCards;
        }

        /// <summary>
        /// Chooses the attribute path that names each item's row. With a non-null Program and Scope
        /// rows, the row is the item's Scope only if it carries $ScopeLabel, with plain Scope as
        /// the fallback. Otherwise Team rows use Team, and Scope rows use whichever of Scope and
        /// its ancestors has $PrimaryScopeContext as Parent; there is no separate fallback in that
        /// case.
        /// </summary>
        private void ResolveRowAssetRelations(out string primaryRelation, out string fallbackRelation)
        {
            if (_context.Program != null && !_context.Program.IsNull && _rowAssetType.Token == "Scope")
            {
                primaryRelation = "Scope[ScopeLabels=$ScopeLabel]";
                fallbackRelation = "Scope";
                return;
            }

            primaryRelation = (_rowAssetType.Token == "Team") ? "Team" : "Scope.ParentMeAndUp[Parent=$PrimaryScopeContext]";
            fallbackRelation = primaryRelation;
        }

        public AssetList GetTrackedEpics(string rowAssetRelation)
        {
            IQuery2 query = BuildEpicQuery(rowAssetRelation);
            return _services.Retrieve(query).Assets;
        }

        /// <summary>
        /// Layers every filter onto one query: scope, state and optional owner and epic filters
        /// here, then team and program filters and the work item subquery in the helpers called at
        /// the end. The row relation is selected on the epic itself so that a childless epic can
        /// still be placed in a row.
        /// </summary>
        private IQuery2 BuildEpicQuery(string rowAssetRelation)
        {
            IAssetType epicType = _meta.GetAssetType("Epic");
            var query = new Query2(epicType)
            {
                IsHistorical = false,
                Selection =
                {
                    epicType.GetAttributeDefinition("ID"),
                    epicType.GetAttributeDefinition("Name"),
                    epicType.GetAttributeDefinition("Number"),
                    epicType.GetAttributeDefinition("Category"),
                    epicType.GetAttributeDefinition("AssetState"),
                    epicType.GetAttributeDefinition("EffectiveAssetState"),
                    epicType.GetAttributeDefinition(rowAssetRelation)
                }
            };

            query.Filter.Exclude(epicType.GetAttributeDefinition("AssetState"), AssetState.Dead);
            query.Filter.Include(epicType.GetAttributeDefinition("Scope"), _scopeContext);

            if (_context.Owner != null)
            {
                query.Filter.Include(epicType.GetAttributeDefinition("Owners"), _context.Owner);
            }

            if (_context.Epic != null)
            {
                query.Filter.Include(epicType.GetAttributeDefinition("SuperMeAndUp"), _context.Epic);
            }

            query.Filter2.FromToken("-SuperAndUp:Epic[Scope=$ScopeContext]", epicType);
            query.FilterContext.Add("$ScopeContext", _scopeContext);
            query.FilterContext.Add("$PrimaryScopeContext", _context.PrimaryScopeContext);

            if (!_showClosedTimeboxes)
            {
                // Applied only when closed timeboxes are hidden: a token of alternatives joined by
                // |, covering descendant work items, including those with no Timebox and those
                // whose timebox state code is FUTR or ACTV.
                query.Filter2.FromToken("-SubsMeAndDown:PrimaryWorkitem|SubsMeAndDown:PrimaryWorkitem[-Timebox]|SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code='FUTR']|SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code='ACTV']", epicType);
            }

            ConfigureQueryTeamAndProgramFilters(query, epicType);
            ConfigureQuerySubQuery(query, epicType, rowAssetRelation);

            return query;
        }

        private void ConfigureQueryTeamAndProgramFilters(IQuery2 query, IAssetType epicType)
        {
            // For Scope rows with no Program, keeps only epics that have a descendant work item
            // under $PrimaryScopeContext, which matches the row relation those rows use.
            bool isProgramLevelScope = _rowAssetType.Token == "Scope" && (_context.Program == null || _context.Program.IsNull);
            if (isProgramLevelScope)
            {
                query.Filter2.FromToken("SubsMeAndDown:PrimaryWorkitem[Scope.ParentMeAndUp[Parent=$PrimaryScopeContext]]", epicType);
            }

            if (_context.Team != null)
            {
                // A null Team reference means no team filter. Oid.Null is a real value and takes
                // the next branch, which keeps epics with no non-deleted descendant work items or
                // with some whose Team equals $Team.
                query.FilterContext.Add("$Team", _context.Team);

                if (_context.Team == Oid.Null)
                {
                    query.Filter2.FromToken("SubsAndDown:PrimaryWorkitem[AssetState!='Deleted'].@Count='0'|SubsAndDown:PrimaryWorkitem[Team=$Team;AssetState!='Deleted']", epicType);
                }
                else
                {
                    if (!_showClosedProjects)
                    {
                        query.FilterContext.Add("$Closed", AssetState.Closed);
                    }
                    query.Filter2.FromToken("SubsAndDown:PrimaryWorkitem[AssetState!='Deleted';Scope.AssetState!=$Closed].Team=$Team", epicType);
                }
            }

            if (_context.Program != null)
            {
                query.FilterContext.Add("$ScopeLabel", _context.Program);
            }
        }

        /// <summary>
        /// Attaches a subquery so that each epic asset comes back with its non-dead descendant
        /// primary work items as Children. It selects every field that ProcessTrackedEpicDetails
        /// and EvaluateWorkitemTimeline read, plus the row relation, and repeats the context
        /// filters on the children.
        /// </summary>
        private void ConfigureQuerySubQuery(IQuery2 parentQuery, IAssetType epicType, string rowAssetRelation)
        {
            IAssetType workitemType = _meta.GetAssetType("PrimaryWorkitem");
            IAttributeDefinition childrenAttribute = epicType.GetAttributeDefinition("SubsAndDown:PrimaryWorkitem[AssetState!='Dead']");
            var workitemsQuery = parentQuery.GetSubQuery(childrenAttribute, false);

            var selectFields = new List<string>
            {
                "Timebox", "Timebox.BeginDate", "Timebox.EndDate", "Team", "AssetState",
                "EffectiveAssetState", "Estimate", "Name", "Number", "ID", "Dependencies", "Scope", rowAssetRelation
            };

            foreach (var field in selectFields)
            {
                workitemsQuery.Selection.Add(workitemType.GetAttributeDefinition(field));
            }

            if (_context.Team != null)
            {
                workitemsQuery.Filter.Include(workitemType.GetAttributeDefinition("Team"), _context.Team);
            }
            if (!_showClosedTimeboxes)
            {
                workitemsQuery.Filter.Exclude(workitemType.GetAttributeDefinition("Timebox.State.Code"), "CLSD");
            }
            if (!_showClosedProjects)
            {
                workitemsQuery.Filter.Exclude(workitemType.GetAttributeDefinition("Scope.AssetState"), AssetState.Closed);
            }
            if (_context.Program != null && !_context.Program.IsNull && _rowAssetType.Token == "Scope")
            {
                workitemsQuery.Filter.Include(workitemType.GetAttributeDefinition("Scope.ScopeLabels"), _context.Program);
            }

            // Order matters: EvaluateWorkitemTimeline sets a row's column only while it is still
            // null, so the first child in this order decides the planned column unless OutOfScope
            // overrides it.
            workitemsQuery.OrderBy = new OrderBy(workitemType.GetAttributeDefinition("Timebox.EndDate"), Order.Descending);
        }

        /// <summary>
        /// Turns each epic into a map from row Oid to a row card that carries the epic's identity
        /// and holds one child card per work item in that row. Along the way it indexes every work
        /// item asset and collects the distinct Oids of their dependencies, which seed the crawl.
        /// </summary>
        private IList<IEnumerable<DependencyCard>> ProcessTrackedEpicDetails(AssetList epics, string rowAssetRelation, out List<Oid> dependenciesToQuery, out Dictionary<Oid, Asset> assetIndex)
        {
            dependenciesToQuery = new List<Oid>();
            assetIndex = new Dictionary<Oid, Asset>();
            var epicRootCards = new List<IEnumerable<DependencyCard>>();

            foreach (var epicAsset in epics)
            {
                var rootedCardsMap = new Dictionary<Oid, DependencyCard>();
                // Values is a live view of the dictionary, so adding it before the map is filled
                // still exposes every row card added later.
                epicRootCards.Add(rootedCardsMap.Values);

                var epicOid = epicAsset.Oid;
                var epicState = (AssetState)epicAsset.GetAttributeValue("AssetState");
                var epicEffectiveState = (AssetState)epicAsset.GetAttributeValue("EffectiveAssetState");
                var name = (string)epicAsset.GetAttributeValue("Name");
                var number = (string)epicAsset.GetAttributeValue("Number");
                var category = (Oid)epicAsset.GetAttributeValue("Category");

                // An epic with no qualifying work items still gets one Unplanned row: its own row
                // relation value for Scope rows, and Oid.Null for Team rows.
                if (epicAsset.Children.IsEmpty())
                {
                    Oid rowOid = (_rowAssetType.Token == "Scope") ? (Oid)epicAsset.GetAttributeValue(rowAssetRelation) : Oid.Null;
                    rootedCardsMap[rowOid] = new DependencyCard(epicOid, epicState, epicEffectiveState, rowOid, name, number, null, category, AColumnStrategy.TargetColumn.Unplanned);
                    continue;
                }

                foreach (var asset in epicAsset.Children)
                {
                    var workitemOid = asset.Oid;
                    if (!assetIndex.ContainsKey(workitemOid))
                    {
                        assetIndex[workitemOid] = asset;
                    }

                    var rowOid = (Oid)asset.GetAttributeValue(rowAssetRelation);
                    // Scope rows need a row. With a Program set, an item outside the labelled
                    // scopes is skipped entirely and counts towards nothing; without one, the
                    // item's own Scope becomes its row.
                    if (rowOid.IsNull && _rowAssetType.Token == "Scope")
                    {
                        if (_context.Program != null && !_context.Program.IsNull)
                        {
                            continue;
                        }
                        rowOid = (Oid)asset.GetAttributeValue("Scope");
                    }

                    if (!rootedCardsMap.TryGetValue(rowOid, out var rowCard))
                    {
                        rowCard = new DependencyCard(epicOid, epicState, epicEffectiveState, rowOid, name, number, null, category, null);
                        rootedCardsMap.Add(rowOid, rowCard);
                    }

                    EvaluateWorkitemTimeline(asset, rowCard);

                    var dependencyCollection = asset.GetAttributeValues("Dependencies").Cast<Oid>();
                    foreach (var dependencyOid in dependencyCollection)
                    {
                        if (!dependenciesToQuery.Contains(dependencyOid))
                        {
                            dependenciesToQuery.Add(dependencyOid);
                        }
                    }

                    // The item's card starts its dependency chain with the epic Oid and copies the
                    // row's column as it stands right after this item was evaluated; a later item
                    // that moves the row to OutOfScope does not update earlier item cards.
                    rowCard.Dependencies.Add(new DependencyCard(
                        workitemOid,
                        (AssetState)asset.GetAttributeValue("AssetState"),
                        (AssetState)asset.GetAttributeValue("EffectiveAssetState"),
                        rowOid,
                        (string)asset.GetAttributeValue("Name"),
                        (string)asset.GetAttributeValue("Number"),
                        new List<Oid> { epicOid },
                        null,
                        rowCard.EndColumn));
                }
            }

            return epicRootCards;
        }

        /// <summary>
        /// Adds one work item's weight to its row card and fixes the row's column. Example with
        /// byCount false: estimates 2 (closed) and 4 give WorkitemsValue 6 and DoneWorkitemsValue
        /// 2, shown as 33 percent; with byCount true the same items give 2 and 1, shown as 50.
        /// </summary>
        private void EvaluateWorkitemTimeline(Asset childAsset, DependencyCard rootCard)
        {
            var startTime = new DB.DateTime(childAsset.GetAttributeValue("Timebox.BeginDate"));
            var endTime = new DB.DateTime(childAsset.GetAttributeValue("Timebox.EndDate"));
            var timeboxOid = (Oid)childAsset.GetAttributeValue("Timebox");
            var effectiveState = (AssetState)childAsset.GetAttributeValue("EffectiveAssetState");
            var estimate = childAsset.GetAttributeValueOrDefault<double>("Estimate", 0d);
            var scopeOid = (Oid)childAsset.GetAttributeValue("Scope");

            var weight = _byCount ? 1 : estimate;

            // A null end date means no planned timebox: the item counts as unplanned and, if the
            // row has no column yet, puts it in Unplanned.
            if (endTime.IsNull)
            {
                rootCard.UnplannedWorkitemsCount++;
                if (rootCard.EndColumn == null)
                {
                    rootCard.EndColumn = AColumnStrategy.TargetColumn.Unplanned;
                }
            }
            else
            {
                rootCard.PlannedWorkitemsCount++;
                if (rootCard.EndColumn == null)
                {
                    rootCard.EndColumn = _columnStrategy.DeterminePlannedColumn(timeboxOid.Token, new AColumnStrategy.TimeRange { BeginDate = startTime, EndDate = endTime });
                }
            }

            // Any item whose Scope lies outside the context forces the whole row to OutOfScope,
            // overriding a column set earlier, and later items cannot undo this because the column
            // is only set while null.
            if (!_scopeContext.Contains(scopeOid))
            {
                rootCard.EndColumn = AColumnStrategy.TargetColumn.OutOfScope;
            }

            rootCard.WorkitemsValue += weight;
            if (effectiveState == AssetState.Closed)
            {
                rootCard.DoneWorkitemsValue += weight;
            }
        }

        /// <summary>
        /// Fetches dependencies in waves. Each round queries only the pending Oids not yet indexed,
        /// indexes the results, and takes those assets' dependencies as the next pending set. Oids
        /// that the query filters out never enter the index and are not retried. Example: work item
        /// W depends on B, and B depends on C and W. Round one fetches B; round two skips the
        /// already indexed W and fetches C; round three finds nothing new and stops.
        /// </summary>
        private void CrawlAndIndexDependencies(IEnumerable<Oid> pendingOids, Dictionary<Oid, Asset> assetIndex, string rowAssetRelation, string fallbackAssetRelation)
        {
            IAssetType workitemType = _meta.GetAssetType("PrimaryWorkitem");
            IAttributeDefinition dependenciesAttribute = workitemType.GetAttributeDefinition("Dependencies");

            while (true)
            {
                var unindexedOids = pendingOids.WhereNot(assetIndex.ContainsKey).ToList();
                if (unindexedOids.Count == 0)
                {
                    break;
                }

                IQuery2 dependencyQuery = CreateDependencyQuery(workitemType, unindexedOids, rowAssetRelation, fallbackAssetRelation);
                QueryResult result = _services.Retrieve(dependencyQuery);

                foreach (var asset in result.Assets)
                {
                    assetIndex[asset.Oid] = asset;
                }

                pendingOids = result.Assets.SelectMany(a => a.GetAttributeValues(dependenciesAttribute).Cast<Oid>());
            }
        }

        /// <summary>
        /// Queries exactly the given work item Oids, excluding closed items and applying the same
        /// project, timebox and program filters as the epic subquery. Both row relations are
        /// selected so that ResolveGraphNodeRowOid can fall back, and their placeholders are bound
        /// in this query's FilterContext.
        /// </summary>
        private IQuery2 CreateDependencyQuery(IAssetType assetType, List<Oid> oids, string rowAssetRelation, string fallbackAssetRelation)
        {
            var query = new Query2(assetType) { IsHistorical = false };

            var selectFields = new[] { "ID", "Dependencies", "Timebox", "Timebox.BeginDate", "Timebox.EndDate", "AssetState", "EffectiveAssetState", "Number", "Name", "Scope", "Team", "Estimate", rowAssetRelation, fallbackAssetRelation };
            foreach (var field in selectFields)
            {
                query.Selection.Add(assetType.GetAttributeDefinition(field));
            }

            query.Filter2.FromToken("ID=$Workitems", assetType);
            query.FilterContext.Add("$Workitems", oids);
            query.Filter.Exclude(_meta.GetAttributeDefinition("BaseAsset.AssetState"), AssetState.Closed);

            if (!_showClosedProjects)
            {
                query.Filter.Exclude(assetType.GetAttributeDefinition("Scope.AssetState"), AssetState.Closed);
            }
            if (_context.Program != null)
            {
                query.FilterContext.Add("$ScopeLabel", _context.Program);
            }
            query.FilterContext.Add("$ScopeContext", _scopeContext);
            if (_context.PrimaryScopeContext != null)
            {
                query.FilterContext.Add("$PrimaryScopeContext", _context.PrimaryScopeContext);
            }
            if (!_showClosedTimeboxes)
            {
                query.Filter.Exclude(assetType.GetAttributeDefinition("Timebox.State.Code"), "CLSD");
            }
            if (_context.Program != null && !_context.Program.IsNull && _rowAssetType.Token == "Scope")
            {
                query.Filter.Include(assetType.GetAttributeDefinition("Scope.ScopeLabels"), _context.Program);
            }

            return query;
        }

        /// <summary>
        /// Expands the tree depth-first with an explicit stack, starting from the row card's work
        /// item cards. For each indexed, non-closed dependency it appends a new card whose
        /// ParentChain is the path so far, then pushes that card for expansion. Cards are created
        /// per path, so an item reached along two paths appears twice.
        /// </summary>
        private void BuildDependencyGraph(DependencyCard parentNode, Dictionary<Oid, Asset> assetIndex, string rowAssetRelation, string fallbackAssetRelation)
        {
            IAssetType assetType = _meta.GetAssetType("PrimaryWorkitem");
            var dependencyQueue = new Stack<DependencyCard>(parentNode.Dependencies);

            while (dependencyQueue.Count > 0)
            {
                var current = dependencyQueue.Pop();
                if (!assetIndex.TryGetValue(current.Oid, out Asset childAsset))
                {
                    continue;
                }

                var subDependencies = childAsset.GetAttributeValues(assetType.GetAttributeDefinition("Dependencies")).Cast<Oid>();

                foreach (var depChildOid in subDependencies)
                {
                    if (!assetIndex.TryGetValue(depChildOid, out Asset depAsset))
                    {
                        continue;
                    }

                    // A dependency that is already on the path, or is the item itself, still gets
                    // a card so the edge is shown, but it is never pushed. This stops cycles and
                    // keeps the recursion in DetermineDependencies finite.
                    bool isCyclicReference = current.ParentChain.Contains(depChildOid) || current.Oid.Equals(depChildOid);
                    var depState = (AssetState)depAsset.GetAttributeValue(assetType.GetAttributeDefinition("AssetState"));

                    // Closed dependencies are dropped here because the index can hold closed epic
                    // work items; only the dependency query excludes closed items.
                    if (depState == AssetState.Closed)
                    {
                        continue;
                    }

                    var chain = new List<Oid>(current.ParentChain) { current.Oid };
                    var depRowOid = ResolveGraphNodeRowOid(depAsset, assetType, rowAssetRelation, fallbackAssetRelation);

                    var timeboxOid = (Oid)depAsset.GetAttributeValue(assetType.GetAttributeDefinition("Timebox"));
                    var timeRange = new AColumnStrategy.TimeRange
                    {
                        BeginDate = new DB.DateTime(depAsset.GetAttributeValue(assetType.GetAttributeDefinition("Timebox.BeginDate"))),
                        EndDate = new DB.DateTime(depAsset.GetAttributeValue(assetType.GetAttributeDefinition("Timebox.EndDate")))
                    };

                    var childCard = new DependencyCard(
                        depChildOid,
                        depState,
                        (AssetState)depAsset.GetAttributeValue(assetType.GetAttributeDefinition("EffectiveAssetState")),
                        depRowOid,
                        (string)depAsset.GetAttributeValue(assetType.GetAttributeDefinition("Name")),
                        (string)depAsset.GetAttributeValue(assetType.GetAttributeDefinition("Number")),
                        chain,
                        null,
                        _columnStrategy.DeterminePlannedColumn(timeboxOid.Token, timeRange));

                    current.Dependencies.Add(childCard);

                    if (!isCyclicReference)
                    {
                        dependencyQueue.Push(childCard);
                    }
                }
            }
        }

        /// <summary>
        /// For Scope rows, tries the primary relation, then the fallback relation, then the item's
        /// own Scope; for Team rows, returns the primary value even when it is null. Unlike
        /// ProcessTrackedEpicDetails, which skips unlabelled items when a Program is set, this
        /// always gives a dependency a row.
        /// </summary>
        private Oid ResolveGraphNodeRowOid(Asset childAsset, IAssetType assetType, string rowAssetRelation, string fallbackAssetRelation)
        {
            var rowOid = (Oid)childAsset.GetAttributeValue(assetType.GetAttributeDefinition(rowAssetRelation));
            if (rowOid.IsNull && _rowAssetType.Token == "Scope")
            {
                var fallbackOid = (Oid)childAsset.GetAttributeValue(assetType.GetAttributeDefinition(fallbackAssetRelation));
                rowOid = !fallbackOid.IsNull ? fallbackOid : (Oid)childAsset.GetAttributeValue(assetType.GetAttributeDefinition("Scope"));
            }
            return rowOid;
        }

        /// <summary>
        /// Produces one epic card from an epic's row cards. Each row shows its column (Unplanned
        /// when none), its unplanned count, its done percentage and the dependency Oids from
        /// DetermineDependencies, which also fills workitemData with cards for those dependencies.
        /// </summary>
        private void CompileEpicTree(ICollection<CardViewModel> epicData, Dictionary<Oid, Tuple<int, CardViewModel>> workitemData, IEnumerable<DependencyCard> epicDepsDict)
        {
            var rowViewModels = new List<CardRowViewModel>();
            // A row map can be empty when a Program is set and every work item was skipped; such
            // an epic produces no card at all.
            if (epicDepsDict.IsEmpty())
            {
                return;
            }

            var metadataSource = epicDepsDict.First();

            foreach (var card in epicDepsDict)
            {
                double currentSpentValue = card.WorkitemsValue;
                double currentDoneValue = card.DoneWorkitemsValue;

                var rowDependencies = DetermineDependencies(card.Dependencies, workitemData, card.Row);

                rowViewModels.Add(new CardRowViewModel
                {
                    oid = card.Row,
                    sprint = (card.EndColumn ?? AColumnStrategy.TargetColumn.Unplanned).ToString(),
                    unplanned = card.UnplannedWorkitemsCount,
                    donepercentage = MakePercentage(currentDoneValue, currentSpentValue),
                    dependencies = FormatDependencies(rowDependencies)
                });
            }

            epicData.Add(new CardViewModel
            {
                name = metadataSource.AssetName,
                displayid = metadataSource.DisplayId,
                oid = metadataSource.Oid,
                epictype = metadataSource.Type,
                assetstate = metadataSource.AssetState,
                effectiveassetstate = metadataSource.EffectiveAssetState,
                rows = rowViewModels
            });
        }

        /// <summary>
        /// Collects the dependency Oids shown on one row and registers a card for each. With
        /// _onlyCrossRowDependencies set, same-row cards are not listed but looked through into the
        /// same list. Example: row A's item W1 depends on W2 (row A), which depends on W3 (row B),
        /// so row A lists only W3. With the flag off, every card is listed, including the row's own
        /// work items.
        /// </summary>
        private List<Oid> DetermineDependencies(IEnumerable<DependencyCard> dependencyCards, Dictionary<Oid, Tuple<int, CardViewModel>> workitemData, Oid rowOid, List<Oid> dependencies = null)
        {
            if (dependencies == null)
            {
                dependencies = new List<Oid>();
            }

            foreach (var card in dependencyCards)
            {
                if (!_onlyCrossRowDependencies || card.Row != rowOid)
                {
                    if (!dependencies.Contains(card.Oid))
                    {
                        dependencies.Add(card.Oid);
                    }
                    AddPrimaryWorkitem(workitemData, card, DetermineDependencies(card.Dependencies, workitemData, card.Row));
                }
                else
                {
                    DetermineDependencies(card.Dependencies, workitemData, rowOid, dependencies);
                }
            }

            return dependencies;
        }

        private static List<CardRowDependencyViewModel> FormatDependencies(IEnumerable<Oid> dependencies)
        {
            return dependencies.Select(oid => new CardRowDependencyViewModel { oid = oid }).ToList();
        }

        /// <summary>
        /// Returns a whole percentage from a ratio rounded to two places; a whole of zero or less
        /// gives 0 instead of dividing. Example: 1 of 3 gives 0.33, so 33.
        /// </summary>
        private static int MakePercentage(double part, double whole)
        {
            return whole <= 0.0 ? 0 : Convert.ToInt32((Math.Round(part / whole, 2)) * 100);
        }

        /// <summary>
        /// Stores a single-row card for a dependency work item. If the Oid is already stored, the
        /// new card replaces it only when it has at least as many dependencies: with 3 stored, a
        /// new card with 2 is ignored, while one with 3 or more replaces it.
        /// </summary>
        private static void AddPrimaryWorkitem(IDictionary<Oid, Tuple<int, CardViewModel>> data, DependencyCard card, IEnumerable<Oid> dependencies)
        {
            var serializedDependencies = FormatDependencies(dependencies).ToList();

            if (data.ContainsKey(card.Oid))
            {
                int existingCount = data[card.Oid].Item1;
                if (serializedDependencies.Count < existingCount)
                {
                    return;
                }
            }

            data[card.Oid] = new Tuple<int, CardViewModel>(serializedDependencies.Count, new CardViewModel
            {
                name = card.AssetName,
                displayid = card.DisplayId,
                oid = card.Oid,
                assettype = card.AssetType.Token,
                assetstate = card.AssetState,
                effectiveassetstate = card.EffectiveAssetState,
                rows = new List<CardRowViewModel>
                {
                    new CardRowViewModel
                    {
                        oid = card.Row,
                        sprint = card.EndColumn.ToString(),
                        dependencies = serializedDependencies
                    }
                }
            });
        }

        /// <summary>
        /// Optional board filters, where a null field disables its filter. For Team, Oid.Null is a
        /// separate value with its own epic filter; the Program row-relation branches run only when
        /// Program is neither null nor IsNull.
        /// </summary>
        public class Context
        {
            public Oid Team;
            public Oid PrimaryScopeContext;
            public Oid Epic;
            public Oid Program;
            public Oid Owner;
        }
    }
}
