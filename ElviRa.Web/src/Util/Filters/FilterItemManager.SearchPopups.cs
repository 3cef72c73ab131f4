/*
 * Builds the filter items for the project scorecard summary, the StoryMVR assign popups and the
 * list search popups, with one static factory method per item. Each method takes the caller's
 * IFilterMeta and gets a resolver from ResolverManager at the matching path. It gets a renderer
 * from RendererManager, or in one case builds a MemberLookupFilter inline, and wraps the item's
 * path string, the resolver and the renderer in a new DefaultItem. The nested static classes
 * mostly mirror the slash-separated segments of those paths, and every FilterItemName attribute
 * carries the same string that its method passes to DefaultItem. The methods share no state, and
 * each call builds a fresh item from the filterMeta it is given.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
	internal static partial class FilterItemManager {
		/// <summary>
		/// Items for the project scorecard summary, nested under Summary and Filter so that the
		/// class path matches the "ProjectScorecard/Summary/Filter/..." strings used for their
		/// names.
		/// </summary>
		internal static class ProjectScorecard {
			internal static class Summary {
				internal static class Filter {
					/// <summary>
					/// Owner is the one item in this group whose renderer is not taken from
					/// RendererManager. A MemberLookupFilter is constructed around the same
					/// filterMeta, with an OwnerConfiguration whose CoerceAction is set to
					/// CoerceType.OidCollection, while the resolver still comes from the matching
					/// ResolverManager path.
					/// </summary>
					[FilterItemName("ProjectScorecard/Summary/Filter/Owner")]
					internal static IFilterItem Owner(IFilterMeta filterMeta) {
						// DefaultItem receives the path first, then the resolver, then the
						// renderer. The resolver and the renderer are both built from the one
						// filterMeta passed in.
						return new DefaultItem(
							"ProjectScorecard/Summary/Filter/Owner", 
							ResolverManager.ProjectScorecard.Summary.Filter.Owner(filterMeta),
							new MemberLookupFilter(filterMeta, new LookupFilterConfiguration.OwnerConfiguration() { CoerceAction = Web.Helper.CoerceType.OidCollection })
						);
					}

					/// <summary>
					/// Status pairs the scorecard resolver with a renderer taken from the same
					/// ProjectScorecard.Summary.Filter path in RendererManager, so both halves of
					/// the item are specific to the scorecard.
					/// </summary>
					[FilterItemName("ProjectScorecard/Summary/Filter/Status")]
					internal static IFilterItem Status(IFilterMeta filterMeta) {
						return new DefaultItem(
							"ProjectScorecard/Summary/Filter/Status", 
							ResolverManager.ProjectScorecard.Summary.Filter.Status(filterMeta),
							RendererManager.ProjectScorecard.Summary.Filter.Status(filterMeta)
						);
					}

					/// <summary>
					/// PlanningLevel takes its resolver from the scorecard path but reuses the
					/// renderer at RendererManager.Common.Scope.PlanningLevel, so a change to that
					/// common renderer also alters this item's control.
					/// </summary>
					[FilterItemName("ProjectScorecard/Summary/Filter/PlanningLevel")]
					internal static IFilterItem PlanningLevel(IFilterMeta filterMeta) {
						return new DefaultItem(
							"ProjectScorecard/Summary/Filter/PlanningLevel",
							ResolverManager.ProjectScorecard.Summary.Filter.PlanningLevel(filterMeta),
							RendererManager.Common.Scope.PlanningLevel(filterMeta)
						);
					}
				}
			}
		}

		/// <summary>
		/// Items for the StoryMVR assign popups, in four relation groups: AffectedByDefects,
		/// CompletesPrimaryWorkitems, Dependants and Dependencies. Each group holds an Assign class
		/// whose item paths read "StoryMVR/&lt;relation&gt;/Assign/&lt;item&gt;".
		/// </summary>
		internal static class StoryMVR {
			internal static class AffectedByDefects {
				internal static class Assign {
					/// <summary>
					/// Scope uses the shared RendererManager.ScopeDropdown, the same renderer that
					/// the Dependants and Dependencies Scope items use, and only the resolver is
					/// specific to AffectedByDefects.
					/// </summary>
					[FilterItemName("StoryMVR/AffectedByDefects/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/AffectedByDefects/Assign/Scope",
							ResolverManager.StoryMVR.AffectedByDefects.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta)
						);
					}

					/// <summary>
					/// Unlike Scope, Theme draws its dropdown from a relation-specific
					/// RendererManager path, so the theme control of each relation group can be
					/// changed on its own.
					/// </summary>
					[FilterItemName("StoryMVR/AffectedByDefects/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/AffectedByDefects/Assign/Theme",
							ResolverManager.StoryMVR.AffectedByDefects.Assign.Theme(filterMeta),
							RendererManager.StoryMVR.AffectedByDefects.Assign.ThemeDropdown(filterMeta)
						);
					}

					/// <summary>
					/// IncludeClosed renders through the shared ShowClosedItems renderer but pairs
					/// it with the AffectedByDefects resolver. The same renderer is therefore
					/// matched with a different resolver in each relation group that declares this
					/// item.
					/// </summary>
					[FilterItemName("StoryMVR/AffectedByDefects/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/AffectedByDefects/Assign/IncludeClosed",
							ResolverManager.StoryMVR.AffectedByDefects.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta)
						);
					}
				}
			}

			/// <summary>
			/// CompletesPrimaryWorkitems declares a single assign item, BuildProject.
			/// </summary>
			internal static class CompletesPrimaryWorkitems {
				internal static class Assign {
					/// <summary>
					/// BuildProject takes both its resolver and its renderer from the
					/// CompletesPrimaryWorkitems.Assign path, so neither is shared with the other
					/// relation groups.
					/// </summary>
					[FilterItemName("StoryMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
					internal static IFilterItem BuildProject(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/CompletesPrimaryWorkitems/Assign/BuildProject",
							ResolverManager.StoryMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta),
							RendererManager.StoryMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta)
						);
					}
				}
			}

			/// <summary>
			/// Dependants declares four assign items. Scope and IncludeClosed share their renderers
			/// with the other relation groups, while Theme and AssetType use renderers at the
			/// Dependants path.
			/// </summary>
			internal static class Dependants {
				internal static class Assign {
					/// <summary>
					/// Scope pairs the Dependants resolver with the shared ScopeDropdown renderer.
					/// </summary>
					[FilterItemName("StoryMVR/Dependants/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependants/Assign/Scope",
							ResolverManager.StoryMVR.Dependants.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta)
						);
					}

					/// <summary>
					/// Theme uses the ThemeDropdown under the Dependants.Assign path, which is
					/// separate from the one under AffectedByDefects.
					/// </summary>
					[FilterItemName("StoryMVR/Dependants/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependants/Assign/Theme",
							ResolverManager.StoryMVR.Dependants.Assign.Theme(filterMeta),
							RendererManager.StoryMVR.Dependants.Assign.ThemeDropdown(filterMeta)
						);
					}

					[FilterItemName("StoryMVR/Dependants/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependants/Assign/IncludeClosed",
							ResolverManager.StoryMVR.Dependants.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta)
						);
					}

					/// <summary>
					/// AssetType has its resolver and renderer at the Dependants path. Dependencies
					/// declares an item of the same method name with its own pair, and the two are
					/// told apart by their path strings.
					/// </summary>
					[FilterItemName("StoryMVR/Dependants/Assign/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependants/Assign/AssetType",
							ResolverManager.StoryMVR.Dependants.Assign.AssetType(filterMeta),
							RendererManager.StoryMVR.Dependants.Assign.AssetType(filterMeta)
						);
					}
				}
			}

			/// <summary>
			/// Dependencies holds the same four item kinds as Dependants, with every resolver taken
			/// from the Dependencies path, so the two relations are resolved by separate
			/// ResolverManager entries.
			/// </summary>
			internal static class Dependencies {
				internal static class Assign {
					[FilterItemName("StoryMVR/Dependencies/Assign/Scope")]
					internal static IFilterItem Scope(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependencies/Assign/Scope",
							ResolverManager.StoryMVR.Dependencies.Assign.Scope(filterMeta),
							RendererManager.ScopeDropdown(filterMeta)
						);
					}

					/// <summary>
					/// Theme uses the Dependencies.Assign ThemeDropdown renderer and is not shared
					/// with the Dependants theme item.
					/// </summary>
					[FilterItemName("StoryMVR/Dependencies/Assign/Theme")]
					internal static IFilterItem Theme(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependencies/Assign/Theme",
							ResolverManager.StoryMVR.Dependencies.Assign.Theme(filterMeta),
							RendererManager.StoryMVR.Dependencies.Assign.ThemeDropdown(filterMeta)
						);
					}

					/// <summary>
					/// AssetType takes both its resolver and its renderer from the
					/// Dependencies.Assign path.
					/// </summary>
					[FilterItemName("StoryMVR/Dependencies/Assign/AssetType")]
					internal static IFilterItem AssetType(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependencies/Assign/AssetType",
							ResolverManager.StoryMVR.Dependencies.Assign.AssetType(filterMeta),
							RendererManager.StoryMVR.Dependencies.Assign.AssetType(filterMeta)
						);
					}

					/// <summary>
					/// IncludeClosed again uses ShowClosedItems, the same renderer found in all
					/// three relation groups that declare an IncludeClosed item.
					/// </summary>
					[FilterItemName("StoryMVR/Dependencies/Assign/IncludeClosed")]
					internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
						return new DefaultItem(
							"StoryMVR/Dependencies/Assign/IncludeClosed",
							ResolverManager.StoryMVR.Dependencies.Assign.IncludeClosed(filterMeta),
							RendererManager.ShowClosedItems(filterMeta)
						);
					}
				}
			}

		}

		internal static partial class Lists {
			internal static partial class Popups {
				internal static partial class Search {
					/// <summary>
					/// Search popup items for epics. Owner, Status and Priority are declared
					/// directly on Epic while Scope sits in the nested Filter class, yet all four
					/// path strings contain the "Filter" segment, so the class nesting here does
					/// not spell out the full name.
					/// </summary>
					internal static class Epic {
						/// <summary>
						/// Owner uses the shared OwnerLookupAll renderer, which every Owner item in
						/// the list search popups below also uses. Only the resolver differs from
						/// one asset type to the next.
						/// </summary>
						[FilterItemName("Lists/Popups/Search/Epic/Filter/Owner")]
						internal static IFilterItem Owner(IFilterMeta filterMeta) {
							return new DefaultItem(
								"Lists/Popups/Search/Epic/Filter/Owner",
								ResolverManager.Lists.Popups.Search.Epic.Filter.Owner(filterMeta),
								RendererManager.OwnerLookupAll(filterMeta)
							);
						}

						/// <summary>
						/// Status uses SearchEpicStatusDropdown. Each asset type below that has a
						/// Status item gets its own status dropdown factory, so status choices are
						/// never shared between types.
						/// </summary>
						[FilterItemName("Lists/Popups/Search/Epic/Filter/Status")]
						internal static IFilterItem Status(IFilterMeta filterMeta) {
							return new DefaultItem(
								"Lists/Popups/Search/Epic/Filter/Status",
								ResolverManager.Lists.Popups.Search.Epic.Filter.Status(filterMeta),
								RendererManager.SearchEpicStatusDropdown(filterMeta)
							);
						}

						/// <summary>
						/// Priority takes its resolver and its renderer from the Epic.Filter path
						/// in both managers, even though this method is declared outside the Filter
						/// class.
						/// </summary>
						[FilterItemName("Lists/Popups/Search/Epic/Filter/Priority")]
						internal static IFilterItem Priority(IFilterMeta filterMeta) {
							return new DefaultItem(
								"Lists/Popups/Search/Epic/Filter/Priority",
								ResolverManager.Lists.Popups.Search.Epic.Filter.Priority(filterMeta),
								RendererManager.Lists.Popups.Search.Epic.Filter.Priority(filterMeta)
							);
						}

						/// <summary>
						/// Scope is the only epic item declared inside Filter, and both of its
						/// factories come from the Epic.Filter path.
						/// </summary>
						internal static class Filter {
							[FilterItemName("Lists/Popups/Search/Epic/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Epic/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Epic.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Epic.Filter.Scope(filterMeta)
								);
							}
						}
					}

					/// <summary>
					/// AllItems holds a single item that filters by tags.
					/// </summary>
					internal static class AllItems {
						internal static class Filter {
							/// <summary>
							/// The method is named Scope, but its attribute, path, resolver and
							/// renderer all use Tags. It is also the only item in this file built
							/// with a fourth DefaultItem argument, "BaseAsset.TaggedWith", passed
							/// after the renderer.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/AllItems/Filter/Tags")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/AllItems/Filter/Tags",
									ResolverManager.Lists.Popups.Search.AllItems.Filter.Tags(filterMeta),
									RendererManager.Lists.Popups.Search.AllItems.Filter.Tags(filterMeta),
									"BaseAsset.TaggedWith"
								);
							}
						}
					}

					/// <summary>
					/// Defect search items cover Scope, Timebox, Team, Theme, Owner, Status and
					/// Priority. Story declares the same seven, and Task and Test declare the first
					/// six.
					/// </summary>
					internal static class Defect {
						internal static class Filter {
							/// <summary>
							/// Scope, Timebox and Team take their renderers from the Defect.Filter
							/// path rather than a shared factory, so each can be changed for
							/// defects alone.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Defect/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Defect.Filter.Scope(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Defect/Filter/Timebox")]
							internal static IFilterItem Timebox(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Timebox",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Timebox(filterMeta),
									RendererManager.Lists.Popups.Search.Defect.Filter.Timebox(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Defect/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Team",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.Defect.Filter.Team(filterMeta)
								);
							}

							/// <summary>
							/// Theme uses the shared ThemeDropdownAll, as do Story, Task, Test and
							/// TestSet, and only the resolver is defect-specific.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Defect/Filter/Theme")]
							internal static IFilterItem Theme(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Theme",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Theme(filterMeta),
									RendererManager.ThemeDropdownAll(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Defect/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Owner",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}

							/// <summary>
							/// Status pairs the defect resolver with SearchDefectStatusDropdown.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Defect/Filter/Status")]
							internal static IFilterItem Status(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Status",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Status(filterMeta),
									RendererManager.SearchDefectStatusDropdown(filterMeta)
								);
							}

							/// <summary>
							/// Priority takes both factories from the Defect.Filter path.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Defect/Filter/Priority")]
							internal static IFilterItem Priority(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Defect/Filter/Priority",
									ResolverManager.Lists.Popups.Search.Defect.Filter.Priority(filterMeta),
									RendererManager.Lists.Popups.Search.Defect.Filter.Priority(filterMeta)
								);
							}
						}
					}

					/// <summary>
					/// Issue search items are Owner, Team, Priority and Scope, each resolved at the
					/// Issue.Filter path.
					/// </summary>
					internal static class Issue {
						internal static class Filter {
							[FilterItemName("Lists/Popups/Search/Issue/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Issue/Filter/Owner",
									ResolverManager.Lists.Popups.Search.Issue.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}

							/// <summary>
							/// Team takes its renderer from the Issue.Filter path instead of one
							/// shared with the other asset types.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Issue/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Issue/Filter/Team",
									ResolverManager.Lists.Popups.Search.Issue.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.Issue.Filter.Team(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Issue/Filter/Priority")]
							internal static IFilterItem Priority(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Issue/Filter/Priority",
									ResolverManager.Lists.Popups.Search.Issue.Filter.Priority(filterMeta),
									RendererManager.Lists.Popups.Search.Issue.Filter.Priority(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Issue/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Issue/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Issue.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Issue.Filter.Scope(filterMeta)
								);
							}
						}
					}

					/// <summary>
					/// Request search items are Owner, Priority and Scope. Owner uses the shared
					/// lookup renderer, and the other two take type-specific renderers.
					/// </summary>
					internal static class Request {
						internal static class Filter {
							[FilterItemName("Lists/Popups/Search/Request/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Request/Filter/Owner",
									ResolverManager.Lists.Popups.Search.Request.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Request/Filter/Priority")]
							internal static IFilterItem Priority(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Request/Filter/Priority",
									ResolverManager.Lists.Popups.Search.Request.Filter.Priority(filterMeta),
									RendererManager.Lists.Popups.Search.Request.Filter.Priority(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Request/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Request/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Request.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Request.Filter.Scope(filterMeta)
								);
							}
						}
					}

					/// <summary>
					/// Story search items match Defect's seven in both order and renderer pattern.
					/// Only Theme and Owner use shared renderers, and Status has its own story
					/// dropdown.
					/// </summary>
					internal static class Story {
						internal static class Filter {
							[FilterItemName("Lists/Popups/Search/Story/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Story.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Story.Filter.Scope(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Story/Filter/Timebox")]
							internal static IFilterItem Timebox(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Timebox",
									ResolverManager.Lists.Popups.Search.Story.Filter.Timebox(filterMeta),
									RendererManager.Lists.Popups.Search.Story.Filter.Timebox(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Story/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Team",
									ResolverManager.Lists.Popups.Search.Story.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.Story.Filter.Team(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Story/Filter/Theme")]
							internal static IFilterItem Theme(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Theme",
									ResolverManager.Lists.Popups.Search.Story.Filter.Theme(filterMeta),
									RendererManager.ThemeDropdownAll(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Story/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Owner",
									ResolverManager.Lists.Popups.Search.Story.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}

							/// <summary>
							/// Status uses SearchStoryStatusDropdown.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Story/Filter/Status")]
							internal static IFilterItem Status(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Status",
									ResolverManager.Lists.Popups.Search.Story.Filter.Status(filterMeta),
									RendererManager.SearchStoryStatusDropdown(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Story/Filter/Priority")]
							internal static IFilterItem Priority(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Story/Filter/Priority",
									ResolverManager.Lists.Popups.Search.Story.Filter.Priority(filterMeta),
									RendererManager.Lists.Popups.Search.Story.Filter.Priority(filterMeta)
								);
							}
						}
					}

					/// <summary>
					/// Task search items. Their Scope, Timebox and Team renderers come from the
					/// Task.Filter path, and Theme and Owner use the shared factories.
					/// </summary>
					internal static class Task {
						internal static class Filter {
							[FilterItemName("Lists/Popups/Search/Task/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Task/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Task.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Task.Filter.Scope(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Task/Filter/Timebox")]
							internal static IFilterItem Timebox(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Task/Filter/Timebox",
									ResolverManager.Lists.Popups.Search.Task.Filter.Timebox(filterMeta),
									RendererManager.Lists.Popups.Search.Task.Filter.Timebox(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Task/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Task/Filter/Team",
									ResolverManager.Lists.Popups.Search.Task.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.Task.Filter.Team(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Task/Filter/Theme")]
							internal static IFilterItem Theme(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Task/Filter/Theme",
									ResolverManager.Lists.Popups.Search.Task.Filter.Theme(filterMeta),
									RendererManager.ThemeDropdownAll(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Task/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Task/Filter/Owner",
									ResolverManager.Lists.Popups.Search.Task.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}

							/// <summary>
							/// Status uses TaskStatusDropdown, a different factory from the
							/// Search-prefixed status dropdowns used by the epic, defect and story
							/// items.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Task/Filter/Status")]
							internal static IFilterItem Status(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Task/Filter/Status",
									ResolverManager.Lists.Popups.Search.Task.Filter.Status(filterMeta),
									RendererManager.TaskStatusDropdown(filterMeta)
								);
							}
						}
					}

					/// <summary>
					/// Test search items follow the same six-item pattern as Task.
					/// </summary>
					internal static class Test {
						internal static class Filter {
							[FilterItemName("Lists/Popups/Search/Test/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Test/Filter/Scope",
									ResolverManager.Lists.Popups.Search.Test.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.Test.Filter.Scope(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Test/Filter/Timebox")]
							internal static IFilterItem Timebox(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Test/Filter/Timebox",
									ResolverManager.Lists.Popups.Search.Test.Filter.Timebox(filterMeta),
									RendererManager.Lists.Popups.Search.Test.Filter.Timebox(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Test/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Test/Filter/Team",
									ResolverManager.Lists.Popups.Search.Test.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.Test.Filter.Team(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Test/Filter/Theme")]
							internal static IFilterItem Theme(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Test/Filter/Theme",
									ResolverManager.Lists.Popups.Search.Test.Filter.Theme(filterMeta),
									RendererManager.ThemeDropdownAll(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/Test/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Test/Filter/Owner",
									ResolverManager.Lists.Popups.Search.Test.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}

							/// <summary>
							/// Status uses TestStatusDropdown, paired with the resolver at the
							/// Test.Filter path.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/Test/Filter/Status")]
							internal static IFilterItem Status(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/Test/Filter/Status",
									ResolverManager.Lists.Popups.Search.Test.Filter.Status(filterMeta),
									RendererManager.TestStatusDropdown(filterMeta)
								);
							}
						}
					}

					internal static partial class TestSet {
						internal static partial class Filter {
							/// <summary>
							/// TestSet search items are Scope, Timebox, Team, Theme and Owner.
							/// Scope, Timebox and Team take both factories from the TestSet.Filter
							/// path.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Scope",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Scope(filterMeta),
									RendererManager.Lists.Popups.Search.TestSet.Filter.Scope(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Timebox")]
							internal static IFilterItem Timebox(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Timebox",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Timebox(filterMeta),
									RendererManager.Lists.Popups.Search.TestSet.Filter.Timebox(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Team",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.TestSet.Filter.Team(filterMeta)
								);
							}

							/// <summary>
							/// Theme and Owner reuse ThemeDropdownAll and OwnerLookupAll, and only
							/// their resolvers are specific to test sets.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Theme")]
							internal static IFilterItem Theme(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Theme",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Theme(filterMeta),
									RendererManager.ThemeDropdownAll(filterMeta)
								);
							}

							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Owner",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta)
								);
							}
						}
					}
				}
			}

		}
	}
}
