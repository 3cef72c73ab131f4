/*
 * Builds a lookup from string profile paths to factory methods that create filter applicators, and
 * answers lookups by path through CreateApplicator. The static constructor scans the assembly once
 * for static methods tagged with ApplicatorNameAttribute and stores a delegate to each under every
 * path it is tagged with. Most factories pair a resolver, which takes a value from the filter
 * metadata or its context, with a modifier inside a DefaultApplicator. A few methods have no tag
 * or take other arguments; they are reached only by direct calls. Some of these combine several
 * applicators into a MultiApplicator.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager {
        /// <summary>
        /// Runs once, before the class is first used. The field initializer for _filterItemIndex
        /// runs before this body even though the field is declared below it, so the dictionary
        /// already exists here. Any exception thrown here becomes a TypeInitializationException,
        /// and every later use of the class then fails.
        /// </summary>
        static ApplicatorManager() {
            // Every type in the executing assembly is scanned, not only this class. A tagged
            // static method on any other type in the assembly is registered as well.
            foreach(var type in Assembly.GetExecutingAssembly().GetTypes()) {
                // DeclaredOnly keeps each method to the type that declares it, so a static method
                // is not found a second time through a derived type. Instance methods are left out
                // because the delegate below is created with no target.
                const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach(var method in type.GetMethods(bindingFlags)) {
                    // A method can carry several attributes and is then stored once per path. For
                    // example, Common_Workitem_Owners_Include_AssetContext is reachable both as
                    // "Common/Workitem/Owners/Include/AssetContext" and as
                    // "Common/Theme/Owners/Include/AssetContext".
                    foreach(var attribute in method.GetCustomAttributes<ApplicatorNameAttribute>()) {
                        // CreateDelegate throws if the tagged method's signature does not fit
                        // Func<IFilterMeta, IFilterApplicator>. One tagged method that takes other
                        // parameters therefore breaks type initialization for the whole class.
                        var factory = (Func<IFilterMeta, IFilterApplicator>)Delegate.CreateDelegate(typeof(Func<IFilterMeta, IFilterApplicator>), method);
                        // Dictionary.Add throws on a duplicate key. Two tags that use the same
                        // profile path anywhere in the assembly stop the class from initializing.
                        _filterItemIndex.Add(attribute.ProfilePath, factory);
                    }
                }
            }
        }
        
        /// <summary>
        /// Written only by the static constructor and only read after that. Keys use the default
        /// string comparer, so lookups are case-sensitive and must match the attribute text
        /// exactly.
        /// </summary>
        private static readonly IDictionary<string, Func<IFilterMeta, IFilterApplicator>> _filterItemIndex = new Dictionary<string, Func<IFilterMeta, IFilterApplicator>>();
        
        /// <summary>
        /// Returns a new applicator built by the registered factory on each call, or null when no
        /// method is tagged with the name. Callers must check for null. A null name throws from
        /// TryGetValue.
        /// </summary>
        internal static IFilterApplicator CreateApplicator(string name, IFilterMeta filterMeta) {
            if(_filterItemIndex.TryGetValue(name, out var factory))
                return factory(filterMeta);
            return null;
        }
        /// <summary>
        /// "Not dead" is expressed by resolving the Dead asset state and handing it to an Exclude
        /// modifier. The other NotX paths follow the same pattern with their own state.
        /// </summary>
        [ApplicatorName("Common/MessageReceipt/AssetState/NotDead")]
        internal static IFilterApplicator Common_MessageReceipt_AssetState_NotDead(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.MessageReceipt.AssetState.Exclude());
        }

        [ApplicatorName("Common/MessageReceipt/AssetState/NotClosed")]
        internal static IFilterApplicator Common_MessageReceipt_AssetState_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.MessageReceipt.AssetState.Exclude());
        }

        /// <summary>
        /// The value comes from the shared True resolver, and the Include modifier of the receipt
        /// property applies it. The IsRead, IsUnarchived and IsArchived variants below differ only
        /// in which modifier they use.
        /// </summary>
        [ApplicatorName("Common/MessageReceipt/IsUnread/True")]
        internal static IFilterApplicator Common_MessageReceipt_IsUnread_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.Common.MessageReceipt.IsUnread.Include());
        }

        [ApplicatorName("Common/MessageReceipt/IsRead/True")]
        internal static IFilterApplicator Common_MessageReceipt_IsRead_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.Common.MessageReceipt.IsRead.Include());
        }

        [ApplicatorName("Common/MessageReceipt/IsUnarchived/True")]
        internal static IFilterApplicator Common_MessageReceipt_IsUnarchived_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.Common.MessageReceipt.IsUnarchived.Include());
        }

        [ApplicatorName("Common/MessageReceipt/IsArchived/True")]
        internal static IFilterApplicator Common_MessageReceipt_IsArchived_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.Common.MessageReceipt.IsArchived.Include());
        }

        /// <summary>
        /// Here the boolean comes from a resolver specific to the property, and the modifier is
        /// Include in both cases. The False and True paths therefore differ only in the resolver
        /// they use.
        /// </summary>
        [ApplicatorName("Common/MessageReceipt/IsDeletable/False")]
        internal static IFilterApplicator Common_MessageReceipt_IsDeletable_False(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.MessageReceipt.IsDeletable.False(filterMeta), ModifierManager.Common.MessageReceipt.IsDeletable.Include());
        }

        [ApplicatorName("Common/MessageReceipt/IsDeletable/True")]
        internal static IFilterApplicator Common_MessageReceipt_IsDeletable_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.MessageReceipt.IsDeletable.True(filterMeta), ModifierManager.Common.MessageReceipt.IsDeletable.Include());
        }

        /// <summary>
        /// The asset from the filter context is given to the ParentMeAndUp modifier of workitem
        /// scope. The next path uses the same resolver with the Workitems modifier nested under
        /// ParentMeAndUp.
        /// </summary>
        [ApplicatorName("Common/Workitem/Scope/ParentMeAndUp/Include/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Scope_ParentMeAndUp_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Scope.ParentMeAndUp.Include());
        }

        [ApplicatorName("Common/Workitem/Scope/ParentMeAndUp/Workitems/Include/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Scope_ParentMeAndUp_Workitems_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Scope.ParentMeAndUp.Workitems.Include());
        }

        [ApplicatorName("Common/Workitem/Scope/Include/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Scope_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// Uses the same modifier as the AssetContext variant above, but the value is resolved from
        /// the scope context instead of the asset context.
        /// </summary>
        [ApplicatorName("Common/Workitem/Scope/Include/ScopeContext")]
        internal static IFilterApplicator Common_Workitem_Scope_Include_ScopeContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Common/Workitem/Scope/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Scope_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Scope.Exclude());
        }

        /// <summary>
        /// Closed is excluded through the asset-state modifier nested under workitem scope, not
        /// through the workitem's own asset state.
        /// </summary>
        [ApplicatorName("Common/Workitem/Scope/NotClosed")]
        internal static IFilterApplicator Common_Workitem_Scope_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.Workitem.Scope.AssetState.Exclude());
        }

        [ApplicatorName("Common/Workitem/Scope/NotDead")]
        internal static IFilterApplicator Common_Workitem_Scope_NotDead(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.Workitem.Scope.AssetState.Exclude());
        }

        [ApplicatorName("Common/Workitem/Goals/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Goals_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Goals.Exclude());
        }

        [ApplicatorName("Common/Workitem/Goals/Include/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Goals_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Goals.Include());
        }

        [ApplicatorName("Common/Workitem/Parent/Include/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Parent_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
        }

        [ApplicatorName("Common/Workitem/Parent/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Parent_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Parent.Exclude());
        }

        /// <summary>
        /// Carries two tags, so one factory serves both the workitem path and the theme path. Both
        /// produce the same workitem Owners include modifier.
        /// </summary>
        [ApplicatorName("Common/Workitem/Owners/Include/AssetContext")]
        [ApplicatorName("Common/Theme/Owners/Include/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Owners_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Owners.Include());
        }

        [ApplicatorName("Common/Workitem/Owners/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Workitem_Owners_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Owners.Exclude());
        }

        /// <summary>
        /// The CheckInactivate and CheckReactivate pairs follow the same rule as the other
        /// booleans: the property-specific True or False resolver carries the value, and the
        /// modifier is always Include.
        /// </summary>
        [ApplicatorName("Common/Workitem/CheckInactivate/True")]
        internal static IFilterApplicator Common_Workitem_CheckInactivate_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.Workitem.CheckInactivate.True(filterMeta), ModifierManager.Common.Workitem.CheckInactivate.Include());
        }

        [ApplicatorName("Common/Workitem/CheckInactivate/False")]
        internal static IFilterApplicator Common_Workitem_CheckInactivate_False(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.Workitem.CheckInactivate.False(filterMeta), ModifierManager.Common.Workitem.CheckInactivate.Include());
        }

        [ApplicatorName("Common/Workitem/CheckReactivate/True")]
        internal static IFilterApplicator Common_Workitem_CheckReactivate_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.Workitem.CheckReactivate.True(filterMeta), ModifierManager.Common.Workitem.CheckReactivate.Include());
        }

        [ApplicatorName("Common/Workitem/CheckReactivate/False")]
        internal static IFilterApplicator Common_Workitem_CheckReactivate_False(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.Workitem.CheckReactivate.False(filterMeta), ModifierManager.Common.Workitem.CheckReactivate.Include());
        }

        [ApplicatorName("Common/BaseAsset/AssetState/NotDead")]
        internal static IFilterApplicator Common_BaseAsset_AssetState_NotDead(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Shares the Dead resolver with NotDead above; only the modifier switches from Exclude to
        /// Include. Closed and NotClosed below are paired the same way.
        /// </summary>
        [ApplicatorName("Common/BaseAsset/AssetState/Dead")]
        internal static IFilterApplicator Common_BaseAsset_AssetState_Dead(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Common/BaseAsset/AssetState/NotClosed")]
        internal static IFilterApplicator Common_BaseAsset_AssetState_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Common/BaseAsset/AssetState/Closed")]
        internal static IFilterApplicator Common_BaseAsset_AssetState_Closed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Common/BaseAsset/Key/Include/AssetContext")]
        internal static IFilterApplicator Common_BaseAsset_Key_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BaseAsset.Key.Include());
        }

        [ApplicatorName("Common/BaseAsset/ID/Exclude/AssetContext")]
        internal static IFilterApplicator Common_BaseAsset_ID_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BaseAsset.ID.Exclude());
        }

        /// <summary>
        /// Same ID exclusion as the AssetContext variant, but the value comes from the asset-list
        /// context resolver.
        /// </summary>
        [ApplicatorName("Common/BaseAsset/ID/Exclude/AssetListContext")]
        internal static IFilterApplicator Common_BaseAsset_ID_Exclude_AssetListContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.Context.AssetListContext(filterMeta), ModifierManager.Common.BaseAsset.ID.Exclude());
        }

        [ApplicatorName("Common/BaseAsset/IsReadOnly/False")]
        internal static IFilterApplicator Common_BaseAsset_IsReadOnly_False(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.BaseAsset.IsReadOnly.False(filterMeta), ModifierManager.Common.BaseAsset.IsReadOnly.Include());
        }

        [ApplicatorName("Common/BaseAsset/IsReadOnly/True")]
        internal static IFilterApplicator Common_BaseAsset_IsReadOnly_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.BaseAsset.IsReadOnly.True(filterMeta), ModifierManager.Common.BaseAsset.IsReadOnly.Include());
        }

        [ApplicatorName("Common/BaseAsset/IsDeletable/False")]
        internal static IFilterApplicator Common_BaseAsset_IsDeletable_False(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.BaseAsset.IsDeletable.False(filterMeta), ModifierManager.Common.BaseAsset.IsDeletable.Include());
        }

        [ApplicatorName("Common/BaseAsset/IsDeletable/True")]
        internal static IFilterApplicator Common_BaseAsset_IsDeletable_True(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Common.BaseAsset.IsDeletable.True(filterMeta), ModifierManager.Common.BaseAsset.IsDeletable.Include());
        }

        /// <summary>
        /// Builds the same resolver and modifier pair as "Common/List/AssetState/Exclude/Closed".
        /// The two paths are separate keys that yield equal applicators.
        /// </summary>
        [ApplicatorName("Common/List/AssetState/NotClosed")]
        internal static IFilterApplicator Common_List_AssetState_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.List.AssetState.Exclude());
        }

        /// <summary>
        /// The composite list filters below call this method directly to add the closed-state
        /// exclusion.
        /// </summary>
        [ApplicatorName("Common/List/AssetState/Exclude/Closed")]
        internal static IFilterApplicator Common_List_AssetState_Exclude_Closed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.List.AssetState.Exclude());
        }

        /// <summary>
        /// Scope context resolved and passed to the Scopes include modifier nested under
        /// SelectedInSchemes on lists.
        /// </summary>
        [ApplicatorName("Common/List/SelectedInSchemes/Scopes/Include/ScopeContext")]
        internal static IFilterApplicator Common_List_SelectedInSchemes_Scopes_Include_ScopeContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// Has no tag, so CreateApplicator cannot reach it. It uses the same list scope modifier as
        /// above, with a scope value taken from the EpicMVR dependencies assign resolver.
        /// </summary>
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_TypeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// The dependants counterpart of the method above. It is also untagged and only used by the
        /// composite below.
        /// </summary>
        internal static IFilterApplicator EpicMVR_Dependants_Assign_TypeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// Takes an OidCollection instead of IFilterMeta, so it cannot be registered by path. The
        /// lambda captures teams and reads teams.Token each time the resolver asks for its value,
        /// not when the applicator is built.
        /// </summary>
        internal static IFilterApplicator Common_FilterContext_Team(OidCollection teams) {
            return new DefaultApplicator(new ElviRa.Web.Filters.Resolvers.LambdaResolver(new ElviRa.Web.Filters.Resolvers.LambdaResolver.Configuration {
                GetValue = () => teams.Token,
            }), ModifierManager.Common.Context.Team());
        }

        /// <summary>
        /// The resolver is not fixed here. The metadata supplies it for its own context through
        /// GetResolver, and the team include modifier on lists applies it.
        /// </summary>
        [ApplicatorName("Common/List/Include/Team")]
        internal static IFilterApplicator Common_List_Include_Team(IFilterMeta filterMeta) {
            return new DefaultApplicator(filterMeta.GetResolver(filterMeta.Context), ModifierManager.Common.List.Team.Include());
        }

        /// <summary>
        /// Untagged composite that groups two applicators, both built from the same metadata: the
        /// closed-state exclusion and the scope-context inclusion on lists.
        /// </summary>
        internal static IFilterApplicator Common_List_Filter_Active_In_ScopeContext(IFilterMeta filterMeta) {
            return new MultiApplicator(null, 
                Common_List_AssetState_Exclude_Closed(filterMeta),
                Common_List_SelectedInSchemes_Scopes_Include_ScopeContext(filterMeta));
        }

        /// <summary>
        /// Same closed-state exclusion, combined with the EpicMVR dependencies scope applicator in
        /// place of the plain scope context.
        /// </summary>
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_TypeDropdown_Scope_Contexts(IFilterMeta filterMeta) {
            return new MultiApplicator(null,
                Common_List_AssetState_Exclude_Closed(filterMeta),
                EpicMVR_Dependencies_Assign_TypeDropdown_Scope(filterMeta));
        }

        /// <summary>
        /// Dependants counterpart of the composite above, built the same way.
        /// </summary>
        internal static IFilterApplicator EpicMVR_Dependants_Assign_TypeDropdown_Scope_Contexts(IFilterMeta filterMeta) {
            return new MultiApplicator(null,
                Common_List_AssetState_Exclude_Closed(filterMeta),
                EpicMVR_Dependants_Assign_TypeDropdown_Scope(filterMeta));
        }

        /// <summary>
        /// Combines three applicators. The first two come from the metadata: the closed exclusion
        /// and a scope-context filter. The third is a team filter built from the teams argument, so
        /// it does not depend on the metadata.
        /// </summary>
        internal static IFilterApplicator Common_List_Filter_Active_With_Scope_And_Team_Contexts(IFilterMeta filterMeta, OidCollection teams) {
            return new MultiApplicator(null, 
                Common_List_AssetState_Exclude_Closed(filterMeta),
                Common_FilterContext_Scope_ScopeContext(filterMeta),
                Common_FilterContext_Team(teams));
        }

        /// <summary>
        /// Closed-state exclusion combined with the team include, whose resolver is supplied by the
        /// metadata.
        /// </summary>
        internal static IFilterApplicator Common_List_Filter_Active_In_Team(IFilterMeta filterMeta) {
            return new MultiApplicator(null, 
                Common_List_AssetState_Exclude_Closed(filterMeta),
                Common_List_Include_Team(filterMeta));
        }

        /// <summary>
        /// The member filters below all follow the same shape: a context value goes to the Include
        /// or Exclude modifier of a member relation, such as owned workitems, owned regression
        /// tests, scopes, works-on or labels.
        /// </summary>
        [ApplicatorName("Common/Member/OwnedWorkitems/Include/AssetContext")]
        internal static IFilterApplicator Common_Member_OwnedWorkitems_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.OwnedWorkitems.Include());
        }

        [ApplicatorName("Common/Member/OwnedWorkitems/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Member_OwnedWorkitems_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.OwnedWorkitems.Exclude());
        }

        [ApplicatorName("Common/Member/OwnedRegressionTests/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Member_OwnedRegressionTests_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.OwnedRegressionTests.Exclude());
        }

        [ApplicatorName("Common/Member/OwnedRegressionTests/Include/AssetContext")]
        internal static IFilterApplicator Common_Member_OwnedRegressionTests_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.OwnedRegressionTests.Include());
        }

        /// <summary>
        /// Workitems nested under member scopes, with the asset from the context as the value. The
        /// RegressionTests variant below differs only in the nested modifier.
        /// </summary>
        [ApplicatorName("Common/Member/Scopes/Workitems/Include/AssetContext")]
        internal static IFilterApplicator Common_Member_Scopes_Workitems_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.Scopes.Workitems.Include());
        }

        [ApplicatorName("Common/Member/Scopes/RegressionTests/Include/AssetContext")]
        internal static IFilterApplicator Common_Member_Scopes_RegressionTests_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.Scopes.RegressionTests.Include());
        }

        [ApplicatorName("Common/Member/Scopes/Include/AssetContext")]
        internal static IFilterApplicator Common_Member_Scopes_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }

        /// <summary>
        /// The primary scope resolver replaces the asset context as the value for the member Scopes
        /// include. WorksOn below uses the same resolver.
        /// </summary>
        [ApplicatorName("Common/Member/Scopes/Include/PrimaryScope")]
        internal static IFilterApplicator Common_Member_Scopes_Include_PrimaryScope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }

        /// <summary>
        /// Same member Scopes include modifier, with the value taken from the scope context
        /// resolver.
        /// </summary>
        [ApplicatorName("Common/Member/Scopes/Include/ScopeContext")]
        internal static IFilterApplicator Common_Member_Scopes_Include_ScopeContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }

        [ApplicatorName("Common/Member/Scopes/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Member_Scopes_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.Scopes.Exclude());
        }

        [ApplicatorName("Common/Member/WorksOn/Include/PrimaryScope")]
        internal static IFilterApplicator Common_Member_WorksOn_Include_PrimaryScope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Member.WorksOn.Include());
        }

        [ApplicatorName("Common/Member/MemberLabels/Include/AssetContext")]
        internal static IFilterApplicator Common_Member_MemberLabels_Include_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
        }

        [ApplicatorName("Common/Member/MemberLabels/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Member_MemberLabels_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Member.MemberLabels.Exclude());
        }

        /// <summary>
        /// The shortest path. It passes the resolved scope context to the BaseAsset ID include
        /// modifier, with no modifier specific to scopes.
        /// </summary>
        [ApplicatorName("Common/Scope")]
        internal static IFilterApplicator Common_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.BaseAsset.ID.Include());
        }

        /// <summary>
        /// Uses the scope-label resolver from the context together with the ScopeLabels include
        /// modifier on scopes.
        /// </summary>
        [ApplicatorName("Common/Scope/ScopeLabels/Include")]
        internal static IFilterApplicator Common_Scope_ScopeLabels_Include(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.ScopeLabel(filterMeta), ModifierManager.Common.Scope.ScopeLabels.Include());
        }                
    }
}
