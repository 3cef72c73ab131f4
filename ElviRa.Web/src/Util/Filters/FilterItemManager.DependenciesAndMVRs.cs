/*
 * Builds the filter items for several screens: the dependency board's epic filters, the dependency
 * and MVR assign pickers, the timesheet audit, and the template and regression-test popups. Every
 * method takes the caller's IFilterMeta and returns a new DefaultItem with three parts: a
 * path-style key, a resolver from ResolverManager and a renderer. Each resolver is specific to its
 * screen and field. Many renderers are shared across screens (ScopeDropdown, ShowClosedItems,
 * ThemeDropdown, EffectiveAssetState), so the screen's behaviour depends mostly on the resolver.
 * The nested static classes mirror the key paths, and no state is kept between calls.
 */
using System;
using ElviRa.Localization;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;

namespace ElviRa.Web.Util.Filters {
	
	internal static partial class FilterItemManager {
		internal static partial class PlanningRoom {
			internal static partial class DependencyBoard {
				internal static partial class Epic {
					/// <summary>
					/// The FilterItemName string and the first DefaultItem argument are the same
					/// text in every method in this file. Renaming a key means editing both, or the
					/// attribute and the item's own name will disagree.
					/// </summary>
					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/Category")]
					internal static IFilterItem Category(IFilterMeta filterMeta) {
						// The same filterMeta goes to both the resolver and the renderer factory,
						// so each half of the item reads the same filter context.
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/Category",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Category(filterMeta),
							RendererManager.PlanningRoom.DependencyBoard.Epic.Category(filterMeta));
					}

					/// <summary>
					/// Unlike its siblings, this renderer is built inline rather than taken from
					/// RendererManager. It is a MemberLookupFilter with an OwnerConfiguration whose
					/// CoerceAction is set to OidCollection. The Popups RegressionTestList Owner
					/// item below uses the identical construction, so a change to one usually
					/// belongs in both.
					/// </summary>
					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/Owner",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Owner(filterMeta),
							new ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta,
								new Renderers.LookupFilterConfiguration.OwnerConfiguration {CoerceAction = Helper.CoerceType.OidCollection}));
					}

					/// <summary>
					/// The resolver and the renderer both come from the DependencyBoard.Epic
					/// branches of their managers, so this status filter is specific to the board's
					/// epics.
					/// </summary>
					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/Status",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Status(filterMeta),
							RendererManager.PlanningRoom.DependencyBoard.Epic.Status(filterMeta));
					}

					/// <summary>
					/// TargetTeam and Team are separate keys with separate resolvers and renderers,
					/// even though both deal with teams on the board.
					/// </summary>
					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/TargetTeam")]
					internal static IFilterItem TargetTeam(IFilterMeta filterMeta) {
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/TargetTeam",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.TargetTeam(filterMeta),
							RendererManager.PlanningRoom.DependencyBoard.Epic.TargetTeam(filterMeta));
					}

					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/Team")]
					internal static IFilterItem Team(IFilterMeta filterMeta) {
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/Team",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Team(filterMeta),
							RendererManager.PlanningRoom.DependencyBoard.Epic.Team(filterMeta));
					}

					/// <summary>
					/// Only the resolver is board-specific here; the renderer is the top-level
					/// RendererManager.EffectiveAssetState shared with other screens. How this key
					/// filters is therefore decided by the resolver.
					/// </summary>
					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/EffectiveAssetState")]
					internal static IFilterItem EffectiveAssetState(IFilterMeta filterMeta) {
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/EffectiveAssetState",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.EffectiveAssetState(filterMeta),
							RendererManager.EffectiveAssetState(filterMeta));
					}

					/// <summary>
					/// This item uses the general RendererManager.ThemeDropdown. The Theme items
					/// under Dependencies and the MVR classes each ask for their own
					/// context-specific ThemeDropdown instead.
					/// </summary>
					[FilterItemName("PlanningRoom/DependencyBoard/Epic/Filter/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("PlanningRoom/DependencyBoard/Epic/Filter/Theme",
							ResolverManager.PlanningRoom.DependencyBoard.Epic.Filter.Theme(filterMeta),
							RendererManager.ThemeDropdown(filterMeta));
					}
				}
			}
		}
		
		/// <summary>
		/// Four assign contexts share the key prefix "Dependencies/". Each method pairs that
		/// context's resolver with a renderer, and only the upstream and downstream item variants
		/// carry Theme and AssetType filters.
		/// </summary>
		internal static class Dependencies {
			internal static class AssignDownstream {
				/// <summary>
				/// Every Scope item in the Dependencies and MVR groups uses the shared
				/// RendererManager.ScopeDropdown. Only the resolver, chosen by key path, differs,
				/// so a change to ScopeDropdown affects all of them at once.
				/// </summary>
				[FilterItemName("Dependencies/AssignDownstream/Scope")]
				internal static IFilterItem Scope(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignDownstream/Scope",
						ResolverManager.Dependencies.AssignDownstream.Scope(filterMeta),
						RendererManager.ScopeDropdown(filterMeta));
				}
				
				/// <summary>
				/// Theme and AssetType renderers are looked up under
				/// RendererManager.Dependencies.AssignDownstream. They therefore differ from the
				/// upstream versions, while Scope and IncludeClosed use shared renderers.
				/// </summary>
				[FilterItemName("Dependencies/AssignDownstream/Theme")]
				internal static IFilterItem Theme(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignDownstream/Theme",
						ResolverManager.Dependencies.AssignDownstream.Theme(filterMeta),
						RendererManager.Dependencies.AssignDownstream.ThemeDropdown(filterMeta));
				}
				
				[FilterItemName("Dependencies/AssignDownstream/AssetType")]
				internal static IFilterItem AssetType(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignDownstream/AssetType",
						ResolverManager.Dependencies.AssignDownstream.AssetType(filterMeta),
						RendererManager.Dependencies.AssignDownstream.AssetType(filterMeta));
				}
				
				/// <summary>
				/// Every IncludeClosed item in this file pairs a context resolver with the shared
				/// RendererManager.ShowClosedItems renderer. Adding a new context's IncludeClosed
				/// means adding only its resolver.
				/// </summary>
				[FilterItemName("Dependencies/AssignDownstream/IncludeClosed")]
				internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignDownstream/IncludeClosed",
						ResolverManager.Dependencies.AssignDownstream.IncludeClosed(filterMeta),
						RendererManager.ShowClosedItems(filterMeta));
				}
			}
			
			/// <summary>
			/// This mirrors AssignDownstream method for method. Each key and resolver path swaps
			/// Downstream for Upstream, and the context-specific renderers come from the
			/// AssignUpstream branch.
			/// </summary>
			internal static class AssignUpstream {
				[FilterItemName("Dependencies/AssignUpstream/Scope")]
				internal static IFilterItem Scope(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignUpstream/Scope",
						ResolverManager.Dependencies.AssignUpstream.Scope(filterMeta),
						RendererManager.ScopeDropdown(filterMeta));
				}
				
				[FilterItemName("Dependencies/AssignUpstream/Theme")]
				internal static IFilterItem Theme(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignUpstream/Theme",
						ResolverManager.Dependencies.AssignUpstream.Theme(filterMeta),
						RendererManager.Dependencies.AssignUpstream.ThemeDropdown(filterMeta));
				}
				
				[FilterItemName("Dependencies/AssignUpstream/AssetType")]
				internal static IFilterItem AssetType(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignUpstream/AssetType",
						ResolverManager.Dependencies.AssignUpstream.AssetType(filterMeta),
						RendererManager.Dependencies.AssignUpstream.AssetType(filterMeta));
				}
				
				[FilterItemName("Dependencies/AssignUpstream/IncludeClosed")]
				internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignUpstream/IncludeClosed",
						ResolverManager.Dependencies.AssignUpstream.IncludeClosed(filterMeta),
						RendererManager.ShowClosedItems(filterMeta));
				}
			}
			
			/// <summary>
			/// The epic variant offers only Scope and IncludeClosed. It has no Theme or AssetType
			/// item, so those keys do not exist under "Dependencies/AssignDownstreamEpic/".
			/// </summary>
			internal static class AssignDownstreamEpic {
				[FilterItemName("Dependencies/AssignDownstreamEpic/Scope")]
				internal static IFilterItem Scope(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignDownstreamEpic/Scope",
						ResolverManager.Dependencies.AssignDownstreamEpic.Scope(filterMeta),
						RendererManager.ScopeDropdown(filterMeta));
				}
				
				[FilterItemName("Dependencies/AssignDownstreamEpic/IncludeClosed")]
				internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignDownstreamEpic/IncludeClosed",
						ResolverManager.Dependencies.AssignDownstreamEpic.IncludeClosed(filterMeta),
						RendererManager.ShowClosedItems(filterMeta));
				}
			}
			
			/// <summary>
			/// This is the upstream counterpart of AssignDownstreamEpic, with the same two items,
			/// and both use shared renderers.
			/// </summary>
			internal static class AssignUpstreamEpic {
				[FilterItemName("Dependencies/AssignUpstreamEpic/Scope")]
				internal static IFilterItem Scope(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignUpstreamEpic/Scope",
						ResolverManager.Dependencies.AssignUpstreamEpic.Scope(filterMeta),
						RendererManager.ScopeDropdown(filterMeta));
				}
				
				[FilterItemName("Dependencies/AssignUpstreamEpic/IncludeClosed")]
				internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
					return new DefaultItem("Dependencies/AssignUpstreamEpic/IncludeClosed",
						ResolverManager.Dependencies.AssignUpstreamEpic.IncludeClosed(filterMeta),
						RendererManager.ShowClosedItems(filterMeta));
				}
			}
		}
		
		/// <summary>
		/// The six audit filters all take both the resolver and the renderer from their
		/// Timesheet.Audit branches, so no renderer here is shared with other screens.
		/// </summary>
		internal static class Timesheet {
			internal static class Audit {
				/// <summary>
				/// Member and ChangedBy are distinct keys with distinct resolvers, so the person an
				/// entry belongs to and the person who changed it are filtered separately.
				/// </summary>
				[FilterItemName("Timesheet/Audit/Member")]
				internal static IFilterItem Member(IFilterMeta filterMeta) {
					return new DefaultItem("Timesheet/Audit/Member",
						ResolverManager.Timesheet.Audit.Member(filterMeta),
						RendererManager.Timesheet.Audit.Member(filterMeta));
				}
				
				[FilterItemName("Timesheet/Audit/ChangedBy")]
				internal static IFilterItem ChangedBy(IFilterMeta filterMeta) {
					return new DefaultItem("Timesheet/Audit/ChangedBy",
						ResolverManager.Timesheet.Audit.ChangedBy(filterMeta),
						RendererManager.Timesheet.Audit.ChangedBy(filterMeta));
				}
				
				/// <summary>
				/// This is the only resolver in the file reached through an extra .Base step.
				/// ResolverManager.Timesheet.Audit.Action is a container, and Base supplies the
				/// resolver for this key. Within this class the name Action also refers to this
				/// method, and the qualified ResolverManager path keeps the two apart.
				/// </summary>
				[FilterItemName("Timesheet/Audit/Action")]
				internal static IFilterItem Action(IFilterMeta filterMeta) {
					return new DefaultItem("Timesheet/Audit/Action",
						ResolverManager.Timesheet.Audit.Action.Base(filterMeta),
						RendererManager.Timesheet.Audit.Action(filterMeta));
				}
				
				[FilterItemName("Timesheet/Audit/CurrentState")]
				internal static IFilterItem CurrentState(IFilterMeta filterMeta) {
					return new DefaultItem("Timesheet/Audit/CurrentState",
						ResolverManager.Timesheet.Audit.CurrentState(filterMeta),
						RendererManager.Timesheet.Audit.CurrentState(filterMeta));
				}
				
				/// <summary>
				/// StartDate and Duration are separate items, each with its own resolver and
				/// renderer, so they are not built as one combined range filter.
				/// </summary>
				[FilterItemName("Timesheet/Audit/StartDate")]
				internal static IFilterItem StartDate(IFilterMeta filterMeta) {
					return new DefaultItem("Timesheet/Audit/StartDate",
						ResolverManager.Timesheet.Audit.StartDate(filterMeta),
						RendererManager.Timesheet.Audit.StartDate(filterMeta));
				}
				
				[FilterItemName("Timesheet/Audit/Duration")]
				internal static IFilterItem Duration(IFilterMeta filterMeta) {
					return new DefaultItem("Timesheet/Audit/Duration",
						ResolverManager.Timesheet.Audit.Duration(filterMeta),
						RendererManager.Timesheet.Audit.Duration(filterMeta));
				}
			}
		}
		
		/// <summary>
		/// Each MVR group nests relation, then Assign, then the field, and every key string spells
		/// out that full path. Both manager lookups follow the same nesting.
		/// </summary>
		internal static class BuildRunMVR {
			internal static class CompletesPrimaryWorkitems {
				internal static class Assign {
					/// <summary>
					/// The BuildProject item takes its resolver and renderer from the same
					/// CompletesPrimaryWorkitems.Assign branch.
					/// </summary>
					[FilterItemName("BuildRunMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
					internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
						return new DefaultItem("BuildRunMVR/CompletesPrimaryWorkitems/Assign/BuildProject",
							ResolverManager.BuildRunMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta),
							RendererManager.BuildRunMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// FoundDefects has its own BuildProject item, separate from CompletesPrimaryWorkitems.
			/// Its key, resolver and renderer all differ only by the relation segment.
			/// </summary>
			internal static class FoundDefects {
				internal static class Assign {
					[FilterItemName("BuildRunMVR/FoundDefects/Assign/BuildProject")]
					internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
						return new DefaultItem("BuildRunMVR/FoundDefects/Assign/BuildProject",
							ResolverManager.BuildRunMVR.FoundDefects.Assign.BuildProject(filterMeta),
							RendererManager.BuildRunMVR.FoundDefects.Assign.BuildProject(filterMeta));
					}
				}
			}
		}
		
		/// <summary>
		/// Change-set assignment filters primary workitems by asset type, scope and theme, and has
		/// no IncludeClosed item.
		/// </summary>
		internal static class ChangeSetMVR {
			internal static class PrimaryWorkitems {
				internal static class Assign {
					/// <summary>
					/// This renderer method is named AssetTypeDropdown, while the Dependencies and
					/// DefectMVR AssetType items call a renderer method named AssetType.
					/// </summary>
					[FilterItemName("ChangeSetMVR/PrimaryWorkitems/Assign/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem("ChangeSetMVR/PrimaryWorkitems/Assign/AssetType",
							ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.AssetType(filterMeta),
							RendererManager.ChangeSetMVR.PrimaryWorkitems.Assign.AssetTypeDropdown(filterMeta));
					}
					
					/// <summary>
					/// This Scope item also uses the shared ScopeDropdown renderer, so only its
					/// resolver is specific to change sets.
					/// </summary>
					[FilterItemName("ChangeSetMVR/PrimaryWorkitems/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("ChangeSetMVR/PrimaryWorkitems/Assign/Scope",
							ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta));
					}
					
					[FilterItemName("ChangeSetMVR/PrimaryWorkitems/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("ChangeSetMVR/PrimaryWorkitems/Assign/Theme",
							ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.Theme(filterMeta),
							RendererManager.ChangeSetMVR.PrimaryWorkitems.Assign.ThemeDropdown(filterMeta));
					}
				}
			}
		}
		
		/// <summary>
		/// DefectMVR holds six relation groups. The AffectedBy and AffectedPrimaryWorkitems groups
		/// add a Timebox filter that the other groups lack.
		/// </summary>
		internal static class DefectMVR {
			internal static class AffectedByDefects {
				internal static class Assign {
					[FilterItemName("DefectMVR/AffectedByDefects/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedByDefects/Assign/Scope",
							ResolverManager.DefectMVR.AffectedByDefects.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta));
					}
					
					/// <summary>
					/// The Timebox renderer is context-specific, TimeboxDropdown under
					/// DefectMVR.AffectedByDefects.Assign, and no shared timebox renderer is used
					/// in this file.
					/// </summary>
					[FilterItemName("DefectMVR/AffectedByDefects/Assign/Timebox")]
					internal static IFilterItem Timebox(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedByDefects/Assign/Timebox",
							ResolverManager.DefectMVR.AffectedByDefects.Assign.Timebox(filterMeta),
							RendererManager.DefectMVR.AffectedByDefects.Assign.TimeboxDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/AffectedByDefects/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedByDefects/Assign/Theme",
							ResolverManager.DefectMVR.AffectedByDefects.Assign.Theme(filterMeta),
							RendererManager.DefectMVR.AffectedByDefects.Assign.ThemeDropdown(filterMeta));
					}
					
					/// <summary>
					/// This item pairs its relation's IncludeClosed resolver with the shared
					/// ShowClosedItems renderer, like the other closed-item toggles.
					/// </summary>
					[FilterItemName("DefectMVR/AffectedByDefects/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedByDefects/Assign/IncludeClosed",
							ResolverManager.DefectMVR.AffectedByDefects.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// This group has the same four items as AffectedByDefects, and every key, resolver and
			/// renderer path swaps only the relation segment.
			/// </summary>
			internal static class AffectedPrimaryWorkitems {
				internal static class Assign {
					[FilterItemName("DefectMVR/AffectedPrimaryWorkitems/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedPrimaryWorkitems/Assign/Scope",
							ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/AffectedPrimaryWorkitems/Assign/Timebox")]
					internal static IFilterItem Timebox(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedPrimaryWorkitems/Assign/Timebox",
							ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Timebox(filterMeta),
							RendererManager.DefectMVR.AffectedPrimaryWorkitems.Assign.TimeboxDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/AffectedPrimaryWorkitems/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedPrimaryWorkitems/Assign/Theme",
							ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Theme(filterMeta),
							RendererManager.DefectMVR.AffectedPrimaryWorkitems.Assign.ThemeDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/AffectedPrimaryWorkitems/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/AffectedPrimaryWorkitems/Assign/IncludeClosed",
							ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// This key matches the BuildRunMVR CompletesPrimaryWorkitems item except for its
			/// DefectMVR prefix, and it draws on the DefectMVR branches of both managers.
			/// </summary>
			internal static class CompletesPrimaryWorkitems {
				internal static class Assign {
					[FilterItemName("DefectMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
					internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/CompletesPrimaryWorkitems/Assign/BuildProject",
							ResolverManager.DefectMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta),
							RendererManager.DefectMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// FoundInBuildRuns offers only a BuildProject item, built the same way as the other
			/// BuildProject items.
			/// </summary>
			internal static class FoundInBuildRuns {
				internal static class Assign {
					[FilterItemName("DefectMVR/FoundInBuildRuns/Assign/BuildProject")]
					internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/FoundInBuildRuns/Assign/BuildProject",
							ResolverManager.DefectMVR.FoundInBuildRuns.Assign.BuildProject(filterMeta),
							RendererManager.DefectMVR.FoundInBuildRuns.Assign.BuildProject(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// Dependants and the Dependencies group below have identical item sets and differ only
			/// by the relation segment in every path.
			/// </summary>
			internal static class Dependants {
				internal static class Assign {
					[FilterItemName("DefectMVR/Dependants/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependants/Assign/Scope",
							ResolverManager.DefectMVR.Dependants.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/Dependants/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependants/Assign/IncludeClosed",
							ResolverManager.DefectMVR.Dependants.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta));
					}
					
					[FilterItemName("DefectMVR/Dependants/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependants/Assign/Theme",
							ResolverManager.DefectMVR.Dependants.Assign.Theme(filterMeta),
							RendererManager.DefectMVR.Dependants.Assign.ThemeDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/Dependants/Assign/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependants/Assign/AssetType",
							ResolverManager.DefectMVR.Dependants.Assign.AssetType(filterMeta),
							RendererManager.DefectMVR.Dependants.Assign.AssetType(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// This nested class shares its name with the outer FilterItemManager.Dependencies. Its
			/// keys start with "DefectMVR/Dependencies/", and the fully qualified manager paths
			/// keep its lookups apart from that class.
			/// </summary>
			internal static class Dependencies {
				internal static class Assign {
					[FilterItemName("DefectMVR/Dependencies/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependencies/Assign/Scope",
							ResolverManager.DefectMVR.Dependencies.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/Dependencies/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependencies/Assign/IncludeClosed",
							ResolverManager.DefectMVR.Dependencies.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta));
					}
					
					[FilterItemName("DefectMVR/Dependencies/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependencies/Assign/Theme",
							ResolverManager.DefectMVR.Dependencies.Assign.Theme(filterMeta),
							RendererManager.DefectMVR.Dependencies.Assign.ThemeDropdown(filterMeta));
					}
					
					[FilterItemName("DefectMVR/Dependencies/Assign/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem("DefectMVR/Dependencies/Assign/AssetType",
							ResolverManager.DefectMVR.Dependencies.Assign.AssetType(filterMeta),
							RendererManager.DefectMVR.Dependencies.Assign.AssetType(filterMeta));
					}
				}
			}
		}
		
		/// <summary>
		/// Each of the four template-list popups has a single Scope item whose renderer comes from
		/// its own Popups branch rather than the shared ScopeDropdown.
		/// </summary>
		internal static class Popups {
			/// <summary>
			/// The defect template list's Scope item draws both halves from
			/// Popups.DefectTemplateList.Filter, so a change to the shared ScopeDropdown does not
			/// affect it.
			/// </summary>
			internal static class DefectTemplateList {
				internal static class Filter {
					[FilterItemName("Popups/DefectTemplateList/Filter/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/DefectTemplateList/Filter/Scope",
							ResolverManager.Popups.DefectTemplateList.Filter.Scope(filterMeta),
							RendererManager.Popups.DefectTemplateList.Filter.Scope(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// This is built the same way as DefectTemplateList.Scope, with the list name swapped
			/// in the key, resolver and renderer paths.
			/// </summary>
			internal static class StoryTemplateList {
				internal static class Filter {
					[FilterItemName("Popups/StoryTemplateList/Filter/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/StoryTemplateList/Filter/Scope",
							ResolverManager.Popups.StoryTemplateList.Filter.Scope(filterMeta),
							RendererManager.Popups.StoryTemplateList.Filter.Scope(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// This has the same single-item shape as the other template popups, using the epic
			/// template list's resolver and renderer.
			/// </summary>
			internal static class EpicTemplateList {
				internal static class Filter {
					[FilterItemName("Popups/EpicTemplateList/Filter/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/EpicTemplateList/Filter/Scope",
							ResolverManager.Popups.EpicTemplateList.Filter.Scope(filterMeta),
							RendererManager.Popups.EpicTemplateList.Filter.Scope(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// This is the last template popup; its key, resolver and renderer paths name
			/// RequestTemplateList.
			/// </summary>
			internal static class RequestTemplateList {
				internal static class Filter {
					[FilterItemName("Popups/RequestTemplateList/Filter/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/RequestTemplateList/Filter/Scope",
							ResolverManager.Popups.RequestTemplateList.Filter.Scope(filterMeta),
							RendererManager.Popups.RequestTemplateList.Filter.Scope(filterMeta));
					}
				}
			}
			
			/// <summary>
			/// The resolvers come from ResolverManager.Popups, while most renderers are borrowed
			/// from RendererManager.Planning.ProductPlanning.RegressionTestList. A change to those
			/// planning renderers also changes this popup.
			/// </summary>
			internal static class RegressionTestList {
				internal static class Filter {
					/// <summary>
					/// The Popups resolver is paired with the planning screen's Team renderer. The
					/// two halves therefore sit in different manager branches.
					/// </summary>
					[FilterItemName("Popups/RegressionTestList/Filter/Team")]
					internal static IFilterItem Team(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/RegressionTestList/Filter/Team",
							ResolverManager.Popups.RegressionTestList.Filter.Team(filterMeta),
							RendererManager.Planning.ProductPlanning.RegressionTestList.Filter.Team(filterMeta));
					}
					
					/// <summary>
					/// This uses the same inline MemberLookupFilter and OwnerConfiguration with
					/// OidCollection coercion as the dependency-board epic Owner item.
					/// </summary>
					[FilterItemName("Popups/RegressionTestList/Filter/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/RegressionTestList/Filter/Owner",
							ResolverManager.Popups.RegressionTestList.Filter.Owner(filterMeta),
							new ElviRa.Web.Filters.Renderers.MemberLookupFilter(filterMeta,
								new Renderers.LookupFilterConfiguration.OwnerConfiguration {CoerceAction = Helper.CoerceType.OidCollection}));
					}
					
					/// <summary>
					/// Category and Status follow the Team pattern, with a Popups resolver and a
					/// ProductPlanning renderer.
					/// </summary>
					[FilterItemName("Popups/RegressionTestList/Filter/Category")]
					internal static IFilterItem Category(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/RegressionTestList/Filter/Category",
							ResolverManager.Popups.RegressionTestList.Filter.Category(filterMeta),
							RendererManager.Planning.ProductPlanning.RegressionTestList.Filter.Category(filterMeta));
					}
					
					[FilterItemName("Popups/RegressionTestList/Filter/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
						return new DefaultItem("Popups/RegressionTestList/Filter/Status",
							ResolverManager.Popups.RegressionTestList.Filter.Status(filterMeta),
							RendererManager.Planning.ProductPlanning.RegressionTestList.Filter.Status(filterMeta));
					}
				}
			}
		}
	}
}
