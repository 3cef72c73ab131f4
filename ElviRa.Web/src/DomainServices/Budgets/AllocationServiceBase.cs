/*
 * Builds budget allocation trees from scope or strategic-theme sources, compares them with the
 * allocations already stored for a budget, and saves the resulting create, save and delete
 * actions. The two service classes query the mapping builder for candidate sources under a scope
 * and for a budget's stored top-level allocations. The factory picks a strategy from the budget's
 * allocation strategy value, and each strategy feeds its service's lists to the shared diff logic
 * in BaseAllocationStrategy. A caller first gets a tree with each node's Action set, from
 * CreateDiffAllocations or CreateAllAllocations, then passes it to SaveAllocations.
 * SaveAllocations walks the tree parent first, so each stored parent oid is known before its
 * children are written.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models.Budget;

namespace ElviRa.Web.DomainServices.Budgets
{
    /// <summary>
    /// Derived services must assign MappingBuilder in their constructors, because the base class
    /// never sets it and every query goes through it.
    /// </summary>
    public abstract class AllocationServiceBase<T> : IAllocationService<T> where T : IAllocationSource, new()
    {
        protected IMappingBuilder MappingBuilder;

        public abstract IList<IAllocation> GetAvailableSources(string scopeOidToken, string scopeLabelOidToken);

        public abstract IList<IAllocation> GetExistingSources(string budgetOidToken);
    }

    public class ProjectService : AllocationServiceBase<ScopeAllocationSource>
    {
        public ProjectService(IMappingBuilder mappingBuilder)
        {
            MappingBuilder = mappingBuilder;
        }

        public override IList<IAllocation> GetExistingSources(string budgetOidToken)
        {
            // Only the budget's root allocations (Parent is null) that are not dead come back;
            // deeper allocations are reached later through each root's Flatten.
            return MappingBuilder.For<ScopeAllocation>()
                .Where("Budget", budgetOidToken)
                .Where("Parent", Oid.Null)
                .WhereNotDead()
                .Retrieve()
                .Cast<IAllocation>()
                .ToList();
        }

        public override IList<IAllocation> GetAvailableSources(string scopeOidToken, string scopeLabelOidToken)
        {
            // With no label, the direct children of the scope become root allocations, each with
            // the null oid token as its parent asset token.
            if (scopeLabelOidToken == null)
            {
                return MappingBuilder.For<ScopeAllocationSource>()
                    .Where("Parent", scopeOidToken)
                    .WhereNotDead()
                    .Retrieve()
                    .Select(x => GetAllocation(x, Oid.Null.Token))
                    .ToList();
            }

            return MappingBuilder.For<ScopeAllocationSource>()
                .Filter2Token(
                    "Scope.ParentMeAndUp.ScopeLabels=$ScopeLabel;Scope.Parent=$BudgetScope|Scope.ScopeLabels=$ScopeLabel;Scope.ParentAndUp=$BudgetScope")
                .WithFilterContext("$ScopeLabel", scopeLabelOidToken == Oid.Null.Token ? null : Helper.ToOid(scopeLabelOidToken))
                .WithFilterContext("$BudgetScope", scopeOidToken)
                .WhereNotDead()
                .Retrieve()
                .Select(x => GetAllocation(x, Oid.Null.Token))
                .ToList();
        }

        /// <summary>
        /// Builds the allocation tree recursively from the source tree. Example: source A with
        /// child B yields allocation A with the null parent token and allocation B whose parent
        /// token is A's AssetOidToken.
        /// </summary>
        private static IAllocation GetAllocation(ScopeAllocationSource source, string parentAllocationAssetOidToken)
        {
            var allocation = new ScopeAllocation(source, parentAllocationAssetOidToken);
            // The parent allocation must exist before its children are built, because each child
            // takes allocation.AssetOidToken as its parent token.
            allocation.Children = source.Children.Select(child => GetAllocation(child, allocation.AssetOidToken)).ToList();

            return allocation;
        }
    }

    public class StrategicThemeService : AllocationServiceBase<StrategicThemeAllocationSource>
    {
        public StrategicThemeService(IMappingBuilder mappingBuilder)
        {
            MappingBuilder = mappingBuilder;
        }

        public override IList<IAllocation> GetExistingSources(string budgetOidToken)
        {
            // Same query as for scopes, but stored allocations whose Asset is null are also left
            // out, so they never enter the diff.
            return MappingBuilder.For<StrategicThemeAllocation>()
                .Where("Budget", budgetOidToken)
                .Where("Parent", Oid.Null)
                .WhereNot("Asset", Oid.Null)
                .WhereNotDead()
                .Retrieve()
                .Cast<IAllocation>()
                .ToList();
        }

        public override IList<IAllocation> GetAvailableSources(string scopeOidToken, string scopeLabelOidToken /* NOTE KNOWN ISSUE: Not used in query */)
        {
            // Results are flat: each theme source becomes a root allocation with the null parent
            // token, and no children are built here.
            return MappingBuilder.For<StrategicThemeAllocationSource>()
                .Filter2Token("StrategicTheme.Scope.ChildrenMeAndDown=$Scope")
                .WithFilterContext("$Scope", scopeOidToken)
                .WhereNotDead()
                .Retrieve()
                .Select(GetAllocation)
                .ToList();
        }

        private static IAllocation GetAllocation(StrategicThemeAllocationSource source)
        {
            return new StrategicThemeAllocation(source, Oid.Null.Token);
        }
    }

    public class AllocationStrategyFactory : IAllocationStrategyFactory
    {
        /// <summary>
        /// Strategies come from the service locator, so their constructor dependencies are resolved
        /// there; any enum value other than the two handled throws ArgumentOutOfRangeException.
        /// </summary>
        public IAllocationStrategy Create(BudgetAllocationStrategy strategy)
        {
            switch (strategy)
            {
                case BudgetAllocationStrategy.Scope: return ServiceLocator.Locator.Resolve<ScopeAllocationStrategy>();
                case BudgetAllocationStrategy.StrategicTheme: return ServiceLocator.Locator.Resolve<StrategicThemeAllocationStrategy>();
                default: throw new System.ArgumentOutOfRangeException(nameof(strategy), strategy, null);
            }
        }
    }

    public abstract class BaseAllocationStrategy : IAllocationStrategy
    {
        protected readonly IServices Services;
        protected readonly IAssetType AllocationAssetType;
        protected readonly IOperation DeleteOperation;
        protected readonly IMetaModel Meta;

        /// <summary>
        /// The Allocation asset type and its Delete operation are looked up once here and reused
        /// for every save and delete.
        /// </summary>
        protected BaseAllocationStrategy(IMetaModel meta, IServices services)
        {
            AllocationAssetType = meta.GetAssetType("Allocation");
            DeleteOperation = meta.GetOperation("Allocation.Delete");
            Meta = meta;
            Services = services;
        }

        public abstract IEnumerable<IAllocation> CreateAllAllocations(string scopeOidToken, string program);
        public abstract IEnumerable<IAllocation> CreateDiffAllocations(string scopeOidToken, string budgetOidToken,
            string token);

        protected abstract IAllocation ToDeletableAllocation(string allocationOidToken);

        /// <summary>
        /// Recursive, parent first: the oid left in allocationOid after the switch becomes
        /// parentOid for that allocation's children. parentOid defaults to null, which makes the
        /// top-level allocations roots.
        /// </summary>
        public void SaveAllocations(IEnumerable<IAllocation> allocations, Oid budgetOid, Oid parentOid = null)
        {
            foreach (var allocation in allocations)
            {
                var allocationOid = Oid.FromToken(allocation.AllocationOidToken, Meta);
                switch (allocation.Action)
                {
                    case AllocationAction.Save:
                    case AllocationAction.Create:
                        // SaveAllocation returns the saved oid, so children of a newly created
                        // allocation point at the new asset rather than at the null token they
                        // started with.
                        allocationOid = SaveAllocation(allocation, budgetOid, parentOid);
                        break;
                    case AllocationAction.Delete:
                        // Children of a deleted allocation are still visited, with the deleted oid
                        // as their parent.
                        DeleteAllocation(allocationOid);
                        break;
                    case AllocationAction.None:
                        break;
                    default:
                        // Any action value not handled above stops the walk with an exception;
                        // allocations already processed stay saved.
                        throw new System.ArgumentOutOfRangeException();
                }

                SaveAllocations(allocation.Children, budgetOid, allocationOid);
            }
        }
        private Oid SaveAllocation(IAllocation allocation, Oid budgetOid, Oid parentOid)
        {
            Asset result;
            // A null allocation token means the allocation is not stored yet. A new asset gets its
            // Budget and, unless the asset token is the null oid token, its Asset.
            if (allocation.AllocationOidToken == null)
            {
                result = Services.GetNewAsset(AllocationAssetType, Oid.Null);
                result.SetAttributeValue("Budget", budgetOid);
                if (allocation.AssetOidToken != Oid.Null.Token)
                {
                    result.SetAttributeValue("Asset", allocation.AssetOidToken);
                }
            }
            else
            {
                // An existing allocation is loaded by oid, and only its Parent is written below.
                result = new StandardAsset(Oid.FromToken(allocation.AllocationOidToken, Meta));
            }

            result.SetAttributeValue("Parent", parentOid);

            // The momentless form of the saved oid is written back onto the allocation, so later
            // steps and callers see the stored token.
            var newOid = Services.Save(result).Momentless;
            allocation.AllocationOidToken = newOid.Token;

            return newOid;
        }

        public void DeleteAllocation(Oid allocationOid)
        {
            Services.Execute(DeleteOperation, allocationOid, null);
        }

        /// <summary>
        /// Returns the available tree itself, mutated: every node gets an action, and delete
        /// entries for stale stored allocations are appended at the top level.
        /// </summary>
        protected IEnumerable<IAllocation> CreateDiffAllocations<T>(IAllocationService<T> service, string scopeOidToken,
            string budgetOidToken, string scopeLabelOidToken) where T : IAllocationSource
        {
            var availableSources = service.GetAvailableSources(scopeOidToken, scopeLabelOidToken);
            var existingSourcesNested = service.GetExistingSources(budgetOidToken);
            // Stored allocations are flattened because matching by asset token must reach every
            // depth, while GetExistingSources returns only roots.
            var existingSources = existingSourcesNested.SelectMany(e => e.Flatten()).ToList();

            // Actions must be set first: RemoveIrrelevantSources then appends delete entries to
            // the same list, and those entries must not pass through this matching.
            ModifyAvailableFromExisting(existingSources, availableSources);
            RemoveIrrelevantSources(existingSources, availableSources);

            return availableSources;
        }

        /// <summary>
        /// Matches each available node, at every depth, to a stored allocation by asset token,
        /// taking the first match. No match gives Create if the asset is open and None if it is
        /// closed. A match copies the stored allocation token, then gives Save if the parent asset
        /// token changed and None if not.
        /// </summary>
        private static void ModifyAvailableFromExisting(IList<IAllocation> allExistingSources, IList<IAllocation> availableSources)
        {
            foreach (var available in availableSources)
            {
                var existingAllocation = allExistingSources.FirstOrDefault(e => e.AssetOidToken == available.AssetOidToken);
                if (existingAllocation == null)
                {
                    if (!available.AssetIsClosed)
                    {
                        available.Action = AllocationAction.Create;
                    }
                    else
                    {
                        available.Action = AllocationAction.None;
                    }
                }
                else
                {
                    available.AllocationOidToken = existingAllocation.AllocationOidToken;
                    if (available.ParentAllocationAssetOidToken != existingAllocation.ParentAllocationAssetOidToken)
                    {
                        available.Action = AllocationAction.Save;
                    }
                    else
                    {
                        available.Action = AllocationAction.None;
                    }
                }

                ModifyAvailableFromExisting(allExistingSources, available.Children.ToList());
            }
        }

        /// <summary>
        /// A stored allocation is dropped if its asset no longer appears anywhere in the available
        /// tree. The exception is a closed asset whose stored parent still equals the asset's own
        /// parent; that allocation is kept.
        /// </summary>
        private void RemoveIrrelevantSources(IList<IAllocation> allExistingSources, IList<IAllocation> availableSources)
        {
            var flatAvailable = availableSources.SelectMany(e => e.Flatten()).ToList();
            foreach (var existing in allExistingSources)
            {
                if (
                    flatAvailable.Any(available => available.AssetOidToken == existing.AssetOidToken)) continue;

                if (!existing.AssetIsClosed || existing.ParentAllocationAssetOidToken != existing.AssetParentOidToken)
                {
                    // The delete entry carries only the allocation token and is added at the root
                    // list, so SaveAllocations deletes it regardless of where it sat in the stored
                    // tree.
                    availableSources.Add(ToDeletableAllocation(existing.AllocationOidToken));
                }
            }
        }

        /// <summary>
        /// Used when rebuilding from scratch: every open asset's allocation is saved and every
        /// closed one that was saved is deleted.
        /// </summary>
        protected static void MarkOpenAssetAllocationsForSave(IList<IAllocation> allocations)
        {
            // Flattening sets actions on every depth. An open asset with no stored allocation gets
            // Save, and SaveAllocation then creates it because its token is null.
            foreach (var allocation in allocations.SelectMany(a => a.Flatten()))
            {
                allocation.Action = !allocation.AssetIsClosed
                    ? AllocationAction.Save
                    : allocation.AllocationOidToken == null ? AllocationAction.None : AllocationAction.Delete;
            }
        }
    }

    public class ScopeAllocationStrategy : BaseAllocationStrategy
    {
        /// <summary>
        /// Source service used both for diffing against stored allocations and for rebuilding all
        /// allocations.
        /// </summary>
        private readonly IAllocationService<ScopeAllocationSource> _scopeService;

        public ScopeAllocationStrategy(
            IAllocationService<ScopeAllocationSource> scopeService,
            IMetaModel meta, IServices services) : base(meta, services)
        {
            _scopeService = scopeService;
        }

        public override IEnumerable<IAllocation> CreateDiffAllocations(string scopeOidToken, string budgetOidToken, string scopeLabelOidToken)
        {
            return CreateDiffAllocations(_scopeService, scopeOidToken, budgetOidToken, scopeLabelOidToken);
        }

        /// <summary>
        /// Only the token and the Delete action are set, which is all SaveAllocations needs to run
        /// the delete operation.
        /// </summary>
        protected override IAllocation ToDeletableAllocation(string allocationOidToken)
        {
            return new ScopeAllocation
            {
                AllocationOidToken = allocationOidToken,
                Action = AllocationAction.Delete
            };
        }

        /// <summary>
        /// Rebuilds without looking at stored allocations: every source comes straight from the
        /// service and is marked by asset state alone.
        /// </summary>
        public override IEnumerable<IAllocation> CreateAllAllocations(string scopeOidToken, string scopeLabelOidToken)
        {
            var sources = _scopeService.GetAvailableSources(scopeOidToken, scopeLabelOidToken);
            MarkOpenAssetAllocationsForSave(sources);
            return sources;
        }
    }

    public class StrategicThemeAllocationStrategy : BaseAllocationStrategy
    {
        private readonly IAllocationService<StrategicThemeAllocationSource> _strategicThemeService;

        public StrategicThemeAllocationStrategy(
            IAllocationService<StrategicThemeAllocationSource> strategicThemeService,
            IMetaModel meta, IServices services) : base(meta, services)
        {
            _strategicThemeService = strategicThemeService;
        }

        public override IEnumerable<IAllocation> CreateDiffAllocations(string scopeOidToken, string budgetOidToken, string scopeLabelOidToken)
        {
            return CreateDiffAllocations(_strategicThemeService, scopeOidToken, budgetOidToken, scopeLabelOidToken);
        }

        protected override IAllocation ToDeletableAllocation(string allocationOidToken)
        {
            return new StrategicThemeAllocation
            {
                AllocationOidToken = allocationOidToken,
                Action = AllocationAction.Delete
            };
        }

        public override IEnumerable<IAllocation> CreateAllAllocations(string scopeOidToken, string scopeLabelOidToken)
        {
            var sources = _strategicThemeService.GetAvailableSources(scopeOidToken, scopeLabelOidToken);
            MarkOpenAssetAllocationsForSave(sources);
            // One extra entry with only Action set is appended. It has no allocation token, so
            // SaveAllocations creates one more allocation asset for the budget, under whatever
            // parent SaveAllocations is given.
            sources.Add(new StrategicThemeAllocation
            {
                Action = AllocationAction.Save
            });
            return sources;
        }
    }
}
