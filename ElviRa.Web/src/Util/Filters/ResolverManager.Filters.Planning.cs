/*
 * Builds named filter resolvers for planning screens. Each static method takes an IFilterMeta and
 * creates a resolver whose configuration Name is the same path string as its ResolverName
 * attribute. It passes that resolver through Inject and returns the result. The nested static
 * classes repeat the path segments of those strings, so a resolver's place in the class tree
 * matches its registered name. Most resolvers are PendingProfileValueResolver instances that are
 * given filterMeta. TeamCommon's Team uses a ProfileValueResolver, and DefaultAssetTypes is a
 * LambdaResolver that computes its value from HideEpics. Apart from that lambda, the
 * configurations differ only in Name, DefaultValue and AllowReset.
 */
using static ElviRa.DB;
using ElviRa.Web.Filters;
using Resolvers = ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    partial class ResolverManager{
        internal static partial class Planning {
            internal static partial class ReleasePlanning {
                internal static partial class ReleaseSchedulingList {
                	internal static partial class Filter {
                		/// <summary>
                		/// Team filter for the release scheduling list. The attribute string and
                		/// the configuration Name below hold the same path. If you edit one without
                		/// the other, the registered name and the resolver's configured name no
                		/// longer match. No DefaultValue is set here, so the configuration keeps
                		/// whatever default its type gives.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team")]
                		internal static IFilterResolver Team(IFilterMeta filterMeta) {
                		    // filterMeta is handed to the pending resolver together with the
                		    // configuration, so the resolver is built for the filter context the
                		    // caller supplies. This method keeps no instance of its own and
                		    // creates a new resolver on every call.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Team",
                		    }));
                		}
                		/// <summary>
                		/// Theme filter for the same list, set up exactly like Team; only the Name
                		/// path differs.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme")]
                		internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme",
                		    }));
                		}
                		/// <summary>
                		/// Epic filter, with the same shape as Team and no default value.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Epic")]
                		internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Epic",
                		    }));
                		}
                		/// <summary>
                		/// Owner filter; like most resolvers in this class, it sets only Name.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner")]
                		internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner",
                		    }));
                		}
                		/// <summary>
                		/// Status filter. It has no DefaultValue, so nothing in this method seeds
                		/// an initial status choice.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Status")]
                		internal static IFilterResolver Status(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Status",
                		    }));
                		}
                		/// <summary>
                		/// Flag that DefaultAssetTypes reads to choose between the two default
                		/// asset type sets.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/HideEpics")]
                		internal static IFilterResolver HideEpics(IFilterMeta filterMeta) {
                		    // DefaultValue is given as the string "false", not a bool, because
                		    // DefaultValue is written as a string throughout this class.
                		    // DefaultAssetTypes wraps whatever HideEpics loads in a Bit before it
                		    // tests the value.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/HideEpics",
                		        DefaultValue="false",
                		    }));
                		}
                		/// <summary>
                		/// Inactive flag, which defaults to the string "false" like HideEpics.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Inactive")]
                		internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Inactive",
                		        DefaultValue="false",
                		    }));
                		}
                		/// <summary>
                		/// Asset type filter with no default of its own. DefaultAssetTypes below
                		/// derives a default set separately.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/AssetType")]
                		internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/AssetType",
                		    }));
                		}
                		/// <summary>
                		/// This value is computed, not stored as a profile value. It comes from
                		/// HideEpics and the Default.AssetType multi-value resolvers each time
                		/// GetValue runs.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/DefaultAssetTypes")]
                		internal static IFilterResolver DefaultAssetTypes(IFilterMeta filterMeta) {
                		    // Unlike the other resolvers here, the LambdaResolver is not given
                		    // filterMeta directly. Instead, the lambda captures filterMeta from
                		    // this method's parameter and uses it to build the resolvers it
                		    // consults.
                		    return Inject(new Resolvers.LambdaResolver(new Resolvers.LambdaResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/DefaultAssetTypes",
                		        GetValue=()=>{
                		            // Builds a new HideEpics resolver for the same filterMeta and
                		            // loads its value. This lookup runs when GetValue is invoked,
                		            // not when DefaultAssetTypes is called, so the result reflects
                		            // HideEpics at evaluation time.
                		            var hideEpics = new Bit(HideEpics(filterMeta).LoadValue());
                		            // Only a Bit for which HasValueAndIsTrue holds selects
                		            // PrimaryWorkitemTypes. Any other outcome selects
                		            // PrimaryWorkitemAndEpic. Both branches load their multi-value
                		            // result through the same captured filterMeta, so the chosen
                		            // set comes from the same filter context as the flag.
                		            return hideEpics.HasValueAndIsTrue
                		                ? Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta).LoadValue()
                		                : Default.AssetType.MultiValue.PrimaryWorkitemAndEpic(filterMeta).LoadValue();
                		        },
                		    }));
                		}
                		/// <summary>
                		/// Effective asset state filter with no default, configured the same way as
                		/// AssetType.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/EffectiveAssetState")]
                		internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/ReleaseSchedulingList/Filter/EffectiveAssetState",
                		    }));
                		}
                	}
                }
                /// <summary>
                /// This class is not declared partial, unlike ReleaseSchedulingList. Every resolver
                /// for this list must therefore be written in this one declaration.
                /// </summary>
                internal static class TeamAssignmentList {
                	internal static class Filter {
                		/// <summary>
                		/// Team filter for the team assignment list. Unlike the scheduling list's
                		/// Team, it sets a default.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Team")]
                		internal static IFilterResolver Team(IFilterMeta filterMeta) {
                		    // The default is Oid.Null.Token, so when no other value is supplied
                		    // the filter starts from the null Oid's token rather than from an
                		    // empty setting.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/Team",
                		        DefaultValue=Oid.Null.Token,
                		    }));
                		}
                		/// <summary>
                		/// Theme filter with no default, configured like its counterpart in the
                		/// scheduling list.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme")]
                		internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme",
                		    }));
                		}
                		/// <summary>
                		/// Owner filter; only Name is set.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner")]
                		internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner",
                		    }));
                		}
                		/// <summary>
                		/// Status filter; only Name is set.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Status")]
                		internal static IFilterResolver Status(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/Status",
                		    }));
                		}
                		/// <summary>
                		/// Inactive flag with the string default "false", matching the scheduling
                		/// list's Inactive.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Inactive")]
                		internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/Inactive",
                		        DefaultValue="false",
                		    }));
                		}
                		/// <summary>
                		/// Asset type filter for this list. No DefaultAssetTypes companion exists
                		/// in this class, so no derived default set accompanies it here.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/AssetType")]
                		internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/AssetType",
                		    }));
                		}
                		/// <summary>
                		/// Effective asset state filter without a default.
                		/// </summary>
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentList/Filter/EffectiveAssetState")]
                		internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentList/Filter/EffectiveAssetState",
                		    }));
                		}
                	}
                }
                /// <summary>
                /// Holds a single page-level filter for team assignment, kept apart from the list
                /// filters above.
                /// </summary>
                internal static class TeamAssignmentPage {
                	internal static class Filter {
                		[ResolverName("Planning/ReleasePlanning/TeamAssignmentPage/Filter/Iteration")]
                		internal static IFilterResolver Iteration(IFilterMeta filterMeta) {
                		    // AllowReset is set to false, the only setting besides Name for this
                		    // iteration filter. TeamCommon's Team makes the same choice.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/ReleasePlanning/TeamAssignmentPage/Filter/Iteration",
                		        AllowReset=false,
                		    }));
                		}
                	}
                }
            }
            /// <summary>
            /// This class sits directly under Planning, outside ReleasePlanning and Adapting, so
            /// its resolver name starts with Planning/TeamCommon.
            /// </summary>
            internal static class TeamCommon {
            	internal static class Filter {
            		[ResolverName("Planning/TeamCommon/Filter/Team")]
            		internal static IFilterResolver Team(IFilterMeta filterMeta) {
            		    // Uses ProfileValueResolver itself instead of PendingProfileValueResolver,
            		    // and filterMeta is not passed to it. The resolver is therefore built from
            		    // its configuration alone, with AllowReset false.
            		    return Inject(new Resolvers.ProfileValueResolver(new Resolvers.ProfileValueResolver.Configuration{
            		        Name="Planning/TeamCommon/Filter/Team",
            		        AllowReset=false,
            		    }));
            		}
            	}
            }
            /// <summary>
            /// Resolvers for the adapting screens: the retrospectives list, the iteration close
            /// lists and the retro planner issue list.
            /// </summary>
            internal static class Adapting {
                internal static class RetrospectivesList {
                	internal static class Filter {
                		/// <summary>
                		/// Timebox filter with no default value.
                		/// </summary>
                		[ResolverName("Planning/Adapting/RetrospectivesList/Filter/Timebox")]
                		internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/Adapting/RetrospectivesList/Filter/Timebox",
                		    }));
                		}
                		[ResolverName("Planning/Adapting/RetrospectivesList/Filter/ShowClosed")]
                		internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
                		    // ShowClosed defaults to the string "false", the same string default
                		    // used by the other boolean flags in this file.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/Adapting/RetrospectivesList/Filter/ShowClosed",
                		        DefaultValue="false",
                		    }));
                		}
                	}
                }
                /// <summary>
                /// Groups the closed and open item lists. Both declare the same filter names under
                /// different paths, so each resolver still gets a distinct registered name.
                /// </summary>
                internal static class CloseIteration {
                    internal static class ClosedItemsList {
                    	internal static class Filter {
                    		/// <summary>
                    		/// Theme filter for closed items, with no default.
                    		/// </summary>
                    		[ResolverName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Theme")]
                    		internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Theme",
                    		    }));
                    		}
                    		[ResolverName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Owner")]
                    		internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Owner",
                    		    }));
                    		}
                    		[ResolverName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Status")]
                    		internal static IFilterResolver Status(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Status",
                    		    }));
                    		}
                    		/// <summary>
                    		/// Closed flag that defaults to "false". OpenItemsList has a separately
                    		/// named resolver with the same default.
                    		/// </summary>
                    		[ResolverName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Closed")]
                    		internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Closed",
                    		        DefaultValue="false",
                    		    }));
                    		}
                    		/// <summary>
                    		/// Top-level asset type for the closed items list. Its path differs
                    		/// from the SubQuery asset type below only by the missing SubQuery
                    		/// segment.
                    		/// </summary>
                    		[ResolverName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/AssetType")]
                    		internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/ClosedItemsList/Filter/AssetType",
                    		    }));
                    		}
                    	}
                    	/// <summary>
                    	/// SubQuery nests a second Filter class so the sub-query's asset type gets
                    	/// its own name, with SubQuery placed just before Filter in the path.
                    	/// </summary>
                    	internal static class SubQuery {
                    		internal static class Filter {
                    			[ResolverName("Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Filter/AssetType")]
                    			internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                    			    // Same configuration as the outer AssetType; only the longer
                    			    // Name separates the two.
                    			    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    			        Name="Planning/Adapting/CloseIteration/ClosedItemsList/SubQuery/Filter/AssetType",
                    			    }));
                    			}
                    		}
                    	}
                    }
                    /// <summary>
                    /// Mirrors ClosedItemsList filter for filter: Theme, Owner, Status, Closed,
                    /// AssetType and a SubQuery AssetType. The only difference is the OpenItemsList
                    /// path segment.
                    /// </summary>
                    internal static class OpenItemsList {
                    	internal static class Filter {
                    		[ResolverName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Theme")]
                    		internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/OpenItemsList/Filter/Theme",
                    		    }));
                    		}
                    		[ResolverName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Owner")]
                    		internal static IFilterResolver Owner(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/OpenItemsList/Filter/Owner",
                    		    }));
                    		}
                    		[ResolverName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Status")]
                    		internal static IFilterResolver Status(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/OpenItemsList/Filter/Status",
                    		    }));
                    		}
                    		/// <summary>
                    		/// Closed flag for open items, which also defaults to "false".
                    		/// </summary>
                    		[ResolverName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Closed")]
                    		internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/OpenItemsList/Filter/Closed",
                    		        DefaultValue="false",
                    		    }));
                    		}
                    		[ResolverName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/AssetType")]
                    		internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/CloseIteration/OpenItemsList/Filter/AssetType",
                    		    }));
                    		}
                    	}
                    	/// <summary>
                    	/// Sub-query asset type for open items, named in parallel with the closed
                    	/// items sub-query.
                    	/// </summary>
                    	internal static class SubQuery {
                    		internal static class Filter {
                    			[ResolverName("Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Filter/AssetType")]
                    			internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                    			    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    			        Name="Planning/Adapting/CloseIteration/OpenItemsList/SubQuery/Filter/AssetType",
                    			    }));
                    			}
                    		}
                    	}
                    }
                }
                /// <summary>
                /// The retro planner issue list holds one QuickAdd filter.
                /// </summary>
                internal static class RetroPlannerIssueList {
                    internal static class QuickAdd {
                    	internal static class Filter {
                    		[ResolverName("Planning/Adapting/RetroPlannerIssueList/QuickAdd/Filter/Scope")]
                    		internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                    		    // Scope filter for quick add, with no default value.
                    		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                    		        Name="Planning/Adapting/RetroPlannerIssueList/QuickAdd/Filter/Scope",
                    		    }));
                    		}
                    	}
                    }
                }
            }
            internal static partial class IterationPlanning {
                /// <summary>
                /// Capacity list filters under IterationPlanning. The enclosing IterationPlanning
                /// class is partial, so other iteration planning resolvers can be declared in other
                /// parts of it.
                /// </summary>
                internal static class CapacityList {
                	internal static class Filter {
                		[ResolverName("Planning/IterationPlanning/CapacityList/Filter/MemberGroup")]
                		internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
                		    // MemberGroup filter with no default value.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/IterationPlanning/CapacityList/Filter/MemberGroup",
                		    }));
                		}
                		[ResolverName("Planning/IterationPlanning/CapacityList/Filter/ShowAll")]
                		internal static IFilterResolver ShowAll(IFilterMeta filterMeta) {
                		    // ShowAll flag that defaults to the string "false", like the other
                		    // boolean filters in this file.
                		    return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, new Resolvers.ProfileValueResolver.Configuration{
                		        Name="Planning/IterationPlanning/CapacityList/Filter/ShowAll",
                		        DefaultValue="false",
                		    }));
                		}
                	}
                }
            }
        }
    }
}
