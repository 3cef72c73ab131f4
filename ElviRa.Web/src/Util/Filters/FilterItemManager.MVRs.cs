/*
 * Builds named filter items for search popups and for the assign and quick-add dialogs of several
 * record views, with one static factory method per item. Each method takes an IFilterMeta and
 * returns a new Items.DefaultItem made of three parts: a slash-separated name, a resolver from
 * ResolverManager and a renderer from RendererManager, and both factories get the same filterMeta.
 * Each method's FilterItemName attribute holds the same string as the item's first constructor
 * argument, so when adding or renaming an item, change both together. The nested partial classes
 * only group the methods; RequestMVR, EpicMVR and TestSetMVR are each opened more than once here
 * and merge into one class apiece. Nothing is cached, so every call builds a fresh item.
 */
using ElviRa.Web.Filters;
using Items = ElviRa.Web.Filters.Items;

namespace ElviRa.Web.Util.Filters {
	internal static partial class FilterItemManager {
		internal static partial class Lists {
			internal static partial class Popups {
				internal static partial class Search {
					internal static partial class TestSet {
						internal static partial class Filter {
							/// <summary>
							/// Status for the test-set search popup. Its renderer is the flat
							/// RendererManager.SearchTestSetStatusDropdown rather than a member on
							/// a nested path, unlike Priority below.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Status")]
							internal static IFilterItem Status(IFilterMeta filterMeta) {
								// filterMeta is passed on unchanged to both factories and is not
								// checked for null here, so how a null is handled depends on the
								// resolver and renderer.
								return new Items.DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Status",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Status(filterMeta),
									RendererManager.SearchTestSetStatusDropdown(filterMeta));
							}
							/// <summary>
							/// Priority resolves and renders through matching nested paths:
							/// Lists.Popups.Search.TestSet.Filter.Priority on both managers.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/TestSet/Filter/Priority")]
							internal static IFilterItem Priority(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"Lists/Popups/Search/TestSet/Filter/Priority",
									ResolverManager.Lists.Popups.Search.TestSet.Filter.Priority(filterMeta),
									RendererManager.Lists.Popups.Search.TestSet.Filter.Priority(filterMeta));
							}
						}
					}
					internal static partial class RegressionTest {
						internal static partial class Filter {
							/// <summary>
							/// Team for the regression-test search popup. Its resolver and renderer
							/// both sit under Lists.Popups.Search.RegressionTest.Filter.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/RegressionTest/Filter/Team")]
							internal static IFilterItem Team(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"Lists/Popups/Search/RegressionTest/Filter/Team",
									ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Team(filterMeta),
									RendererManager.Lists.Popups.Search.RegressionTest.Filter.Team(filterMeta));
							}
							/// <summary>
							/// Owner uses the shared RendererManager.OwnerLookupAll renderer, while
							/// its resolver belongs to the regression-test popup.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/RegressionTest/Filter/Owner")]
							internal static IFilterItem Owner(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"Lists/Popups/Search/RegressionTest/Filter/Owner",
									ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Owner(filterMeta),
									RendererManager.OwnerLookupAll(filterMeta));
							}
							/// <summary>
							/// This Status is in RegressionTest.Filter, so it does not clash with
							/// the Status method in TestSet.Filter above. The two differ in key,
							/// resolver and renderer.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/RegressionTest/Filter/Status")]
							internal static IFilterItem Status(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"Lists/Popups/Search/RegressionTest/Filter/Status",
									ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Status(filterMeta),
									RendererManager.SearchRegressionTestStatusDropdown(filterMeta));
							}
							/// <summary>
							/// Category, like Team, takes both its resolver and its renderer from
							/// the RegressionTest.Filter path.
							/// </summary>
							[FilterItemName("Lists/Popups/Search/RegressionTest/Filter/Category")]
							internal static IFilterItem Category(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"Lists/Popups/Search/RegressionTest/Filter/Category",
									ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Category(filterMeta),
									RendererManager.Lists.Popups.Search.RegressionTest.Filter.Category(filterMeta));
							}
						}
					}
				}
			}
		}
		internal static partial class MVRs {
			internal static partial class RequestMVR {
				internal static partial class RequestPrimaryWorkitemsStory {
					internal static partial class Assign {
						/// <summary>
						/// IncludeClosed for assigning primary stories. It is the first of four
						/// RequestMVR items that share RendererManager.ShowClosedItems and differ
						/// only in key and resolver.
						/// </summary>
						[FilterItemName("MVRs/RequestMVR/RequestPrimaryWorkitemsStory/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							// This name literal must match the attribute string above. A typo in
							// either one leaves the attribute and the item carrying different
							// names.
							return new Items.DefaultItem(
								"MVRs/RequestMVR/RequestPrimaryWorkitemsStory/Assign/IncludeClosed",
								ResolverManager.MVRs.RequestMVR.RequestPrimaryWorkitemsStory.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class RequestMVR {
				internal static partial class RequestPrimaryWorkitemsDefect {
					internal static partial class Assign {
						/// <summary>
						/// Same pattern for defects. RequestPrimaryWorkitemsDefect.Assign is a
						/// separate class from the story one, so both can have a method named
						/// IncludeClosed.
						/// </summary>
						[FilterItemName("MVRs/RequestMVR/RequestPrimaryWorkitemsDefect/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"MVRs/RequestMVR/RequestPrimaryWorkitemsDefect/Assign/IncludeClosed",
								ResolverManager.MVRs.RequestMVR.RequestPrimaryWorkitemsDefect.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class RequestMVR {
				internal static partial class RequestEpics {
					internal static partial class Assign {
						/// <summary>
						/// Epics variant of the include-closed option. Its key and resolver follow
						/// the MVRs/RequestMVR path like its siblings.
						/// </summary>
						[FilterItemName("MVRs/RequestMVR/RequestEpics/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"MVRs/RequestMVR/RequestEpics/Assign/IncludeClosed",
								ResolverManager.MVRs.RequestMVR.RequestEpics.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class RequestMVR {
				internal static partial class RequestIssues {
					internal static partial class Assign {
						/// <summary>
						/// Issues variant, and the last of the four RequestMVR assign items.
						/// </summary>
						[FilterItemName("MVRs/RequestMVR/RequestIssues/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"MVRs/RequestMVR/RequestIssues/Assign/IncludeClosed",
								ResolverManager.MVRs.RequestMVR.RequestIssues.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class EpicMVR {
				internal static partial class Dependencies {
					internal static partial class Assign {
						/// <summary>
						/// Keys in this EpicMVR group start with "EpicMVR/" rather than
						/// "MVRs/EpicMVR/", and their resolvers come from ResolverManager.EpicMVR,
						/// not ResolverManager.MVRs. The key cannot be derived from the class
						/// nesting, so copy the existing form when adding a sibling.
						/// </summary>
						[FilterItemName("EpicMVR/Dependencies/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							// ScopeDropdown is the renderer for every Scope item in the EpicMVR
							// and TestSetMVR groups.
							return new Items.DefaultItem(
								"EpicMVR/Dependencies/Assign/Scope",
								ResolverManager.EpicMVR.Dependencies.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
						/// <summary>
						/// StrategicTheme renders through
						/// RendererManager.MVRs.EpicMVR.Assign.StrategicThemeDropdown. The
						/// Dependants variant below shares this path, although the two resolvers
						/// differ.
						/// </summary>
						[FilterItemName("EpicMVR/Dependencies/Assign/StrategicTheme")]
						internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Dependencies/Assign/StrategicTheme",
								ResolverManager.EpicMVR.Dependencies.Assign.StrategicTheme(filterMeta),
								RendererManager.MVRs.EpicMVR.Assign.StrategicThemeDropdown(filterMeta));
						}
						/// <summary>
						/// Category is the only item whose renderer differs between Dependencies
						/// and Dependants. This one uses EpicDependenciesCategoryInSelectedProject.
						/// </summary>
						[FilterItemName("EpicMVR/Dependencies/Assign/Category")]
						internal static IFilterItem Category(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Dependencies/Assign/Category",
								ResolverManager.EpicMVR.Dependencies.Assign.Category(filterMeta),
								RendererManager.MVRs.EpicMVR.Assign.EpicDependenciesCategoryInSelectedProject(filterMeta));
						}
						/// <summary>
						/// IncludeClosed reuses ShowClosedItems here too. Only the key and the
						/// Dependencies resolver set it apart.
						/// </summary>
						[FilterItemName("EpicMVR/Dependencies/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Dependencies/Assign/IncludeClosed",
								ResolverManager.EpicMVR.Dependencies.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class EpicMVR {
				internal static partial class Dependants {
					internal static partial class Assign {
						/// <summary>
						/// Dependants mirrors Dependencies item for item (Scope, StrategicTheme,
						/// Category, IncludeClosed), with keys and resolvers switched to the
						/// Dependants path.
						/// </summary>
						[FilterItemName("EpicMVR/Dependants/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Dependants/Assign/Scope",
								ResolverManager.EpicMVR.Dependants.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
						[FilterItemName("EpicMVR/Dependants/Assign/StrategicTheme")]
						internal static IFilterItem StrategicTheme(IFilterMeta filterMeta) {
							// The renderer is the same StrategicThemeDropdown that Dependencies
							// uses. Only the resolver reflects the Dependants side.
							return new Items.DefaultItem(
								"EpicMVR/Dependants/Assign/StrategicTheme",
								ResolverManager.EpicMVR.Dependants.Assign.StrategicTheme(filterMeta),
								RendererManager.MVRs.EpicMVR.Assign.StrategicThemeDropdown(filterMeta));
						}
						/// <summary>
						/// Uses EpicDependantsCategoryInSelectedProject, the Dependants counterpart
						/// of the renderer in Dependencies.Category.
						/// </summary>
						[FilterItemName("EpicMVR/Dependants/Assign/Category")]
						internal static IFilterItem Category(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Dependants/Assign/Category",
								ResolverManager.EpicMVR.Dependants.Assign.Category(filterMeta),
								RendererManager.MVRs.EpicMVR.Assign.EpicDependantsCategoryInSelectedProject(filterMeta));
						}
						/// <summary>
						/// Dependants counterpart of the include-closed item, again rendered by
						/// ShowClosedItems.
						/// </summary>
						[FilterItemName("EpicMVR/Dependants/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Dependants/Assign/IncludeClosed",
								ResolverManager.EpicMVR.Dependants.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class EpicMVR {
				internal static partial class TestSet {
					internal static partial class Assign {
						/// <summary>
						/// The EpicMVR TestSet assign dialog has only a Scope item here.
						/// </summary>
						[FilterItemName("EpicMVR/TestSet/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/TestSet/Assign/Scope",
								ResolverManager.EpicMVR.TestSet.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
					}
				}
			}
			internal static partial class EpicMVR {
				internal static partial class Defect {
					internal static partial class Assign {
						/// <summary>
						/// Defect and Story under EpicMVR each pair Scope with Theme.
						/// </summary>
						[FilterItemName("EpicMVR/Defect/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Defect/Assign/Scope",
								ResolverManager.EpicMVR.Defect.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
						/// <summary>
						/// Theme uses the shared RendererManager.ThemeDropdown. The TestSetMVR
						/// Theme items further down use their own nested ThemeDropdown instead.
						/// </summary>
						[FilterItemName("EpicMVR/Defect/Assign/Theme")]
						internal static IFilterItem Theme(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Defect/Assign/Theme",
								ResolverManager.EpicMVR.Defect.Assign.Theme(filterMeta),
								RendererManager.ThemeDropdown(filterMeta));
						}
					}
				}
			}
			internal static partial class EpicMVR {
				internal static partial class Story {
					internal static partial class Assign {
						/// <summary>
						/// Story Scope, with the same shape as Defect Scope: only the key and the
						/// resolver path change.
						/// </summary>
						[FilterItemName("EpicMVR/Story/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Story/Assign/Scope",
								ResolverManager.EpicMVR.Story.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
						/// <summary>
						/// Story counterpart of Defect.Theme: same renderer, different key and
						/// resolver.
						/// </summary>
						[FilterItemName("EpicMVR/Story/Assign/Theme")]
						internal static IFilterItem Theme(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"EpicMVR/Story/Assign/Theme",
								ResolverManager.EpicMVR.Story.Assign.Theme(filterMeta),
								RendererManager.ThemeDropdown(filterMeta));
						}
					}
				}
			}
			internal static partial class EpicMVR {
				internal static partial class Goals {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// The enclosing class is Goals, but the key and the resolver path use
							/// EpicGoals. The key also has the "MVRs/" prefix that the EpicMVR
							/// assign keys above lack.
							/// </summary>
							[FilterItemName("MVRs/EpicMVR/EpicGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterItem ShowAll(IFilterMeta filterMeta) {
								// ShowAllGoals renders every goals quick-add ShowAll item in this
								// file: epic, test set, defect, story and theme.
								return new Items.DefaultItem(
									"MVRs/EpicMVR/EpicGoals/QuickAdd/Filter/ShowAll",
									ResolverManager.MVRs.EpicMVR.EpicGoals.QuickAdd.Filter.ShowAll(filterMeta),
									RendererManager.ShowAllGoals(filterMeta));
							}
						}
					}
				}
			}
			internal static partial class TestSetMVR {
				internal static partial class Dependants {
					internal static partial class Assign {
						/// <summary>
						/// TestSetMVR assign keys, like the EpicMVR assign keys, leave out the
						/// "MVRs/" prefix and resolve through ResolverManager.TestSetMVR.
						/// </summary>
						[FilterItemName("TestSetMVR/Dependants/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependants/Assign/Scope",
								ResolverManager.TestSetMVR.Dependants.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
						/// <summary>
						/// This Theme renders with
						/// RendererManager.TestSetMVR.Dependants.Assign.ThemeDropdown, not the
						/// shared ThemeDropdown that EpicMVR uses.
						/// </summary>
						[FilterItemName("TestSetMVR/Dependants/Assign/Theme")]
						internal static IFilterItem Theme(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependants/Assign/Theme",
								ResolverManager.TestSetMVR.Dependants.Assign.Theme(filterMeta),
								RendererManager.TestSetMVR.Dependants.Assign.ThemeDropdown(filterMeta));
						}
						/// <summary>
						/// AssetType appears only in the two TestSetMVR assign groups. Its resolver
						/// and renderer use the same nested path.
						/// </summary>
						[FilterItemName("TestSetMVR/Dependants/Assign/AssetType")]
						internal static IFilterItem AssetType(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependants/Assign/AssetType",
								ResolverManager.TestSetMVR.Dependants.Assign.AssetType(filterMeta),
								RendererManager.TestSetMVR.Dependants.Assign.AssetType(filterMeta));
						}
						/// <summary>
						/// Include-closed option for test-set dependants, rendered by
						/// ShowClosedItems like every IncludeClosed item here.
						/// </summary>
						[FilterItemName("TestSetMVR/Dependants/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependants/Assign/IncludeClosed",
								ResolverManager.TestSetMVR.Dependants.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class TestSetMVR {
				internal static partial class Dependencies {
					internal static partial class Assign {
						/// <summary>
						/// Dependencies mirrors Dependants with Scope, Theme, AssetType and
						/// IncludeClosed. Scope and IncludeClosed keep the shared renderers; the
						/// other two switch to Dependencies paths on both managers.
						/// </summary>
						[FilterItemName("TestSetMVR/Dependencies/Assign/Scope")]
						internal static IFilterItem Scope(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependencies/Assign/Scope",
								ResolverManager.TestSetMVR.Dependencies.Assign.Scope(filterMeta),
								RendererManager.ScopeDropdown(filterMeta));
						}
						[FilterItemName("TestSetMVR/Dependencies/Assign/Theme")]
						internal static IFilterItem Theme(IFilterMeta filterMeta) {
							// The renderer path names Dependencies, so this Theme dropdown is a
							// separate member from the Dependants one above.
							return new Items.DefaultItem(
								"TestSetMVR/Dependencies/Assign/Theme",
								ResolverManager.TestSetMVR.Dependencies.Assign.Theme(filterMeta),
								RendererManager.TestSetMVR.Dependencies.Assign.ThemeDropdown(filterMeta));
						}
						/// <summary>
						/// AssetType counterpart for dependencies: key, resolver and renderer all
						/// use the Dependencies path.
						/// </summary>
						[FilterItemName("TestSetMVR/Dependencies/Assign/AssetType")]
						internal static IFilterItem AssetType(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependencies/Assign/AssetType",
								ResolverManager.TestSetMVR.Dependencies.Assign.AssetType(filterMeta),
								RendererManager.TestSetMVR.Dependencies.Assign.AssetType(filterMeta));
						}
						[FilterItemName("TestSetMVR/Dependencies/Assign/IncludeClosed")]
						internal static IFilterItem IncludeClosed(IFilterMeta filterMeta) {
							return new Items.DefaultItem(
								"TestSetMVR/Dependencies/Assign/IncludeClosed",
								ResolverManager.TestSetMVR.Dependencies.Assign.IncludeClosed(filterMeta),
								RendererManager.ShowClosedItems(filterMeta));
						}
					}
				}
			}
			internal static partial class TestSetMVR {
				internal static partial class TestSetGoals {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// Test-set goals ShowAll. Unlike the TestSetMVR assign keys above,
							/// this key starts with "MVRs/" and its resolver is under
							/// ResolverManager.MVRs.
							/// </summary>
							[FilterItemName("MVRs/TestSetMVR/TestSetGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterItem ShowAll(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/TestSetMVR/TestSetGoals/QuickAdd/Filter/ShowAll",
									ResolverManager.MVRs.TestSetMVR.TestSetGoals.QuickAdd.Filter.ShowAll(filterMeta),
									RendererManager.ShowAllGoals(filterMeta));
							}
						}
					}
				}
			}
			internal static partial class DefectMVR {
				internal static partial class DefectGoals {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// Defect goals ShowAll follows the same key, resolver and renderer
							/// pattern as the other goals items.
							/// </summary>
							[FilterItemName("MVRs/DefectMVR/DefectGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterItem ShowAll(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/DefectMVR/DefectGoals/QuickAdd/Filter/ShowAll",
									ResolverManager.MVRs.DefectMVR.DefectGoals.QuickAdd.Filter.ShowAll(filterMeta),
									RendererManager.ShowAllGoals(filterMeta));
							}
						}
					}
				}
			}
			internal static partial class IssueMVR {
				internal static partial class IssueRetrospectives {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// Scope for quick-adding retrospectives from an issue. Unlike the
							/// assign Scope items, it has its own renderer, and the renderer path
							/// leaves out the Filter segment that the resolver path includes.
							/// </summary>
							[FilterItemName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Scope",
									ResolverManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Filter.Scope(filterMeta),
									RendererManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Scope(filterMeta));
							}
							/// <summary>
							/// Timebox exists only in this group. Like Scope, its renderer path
							/// omits the Filter segment.
							/// </summary>
							[FilterItemName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox")]
							internal static IFilterItem Timebox(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox",
									ResolverManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Filter.Timebox(filterMeta),
									RendererManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Timebox(filterMeta));
							}
						}
					}
				}
			}
			internal static partial class RetrospectiveMVR {
				internal static partial class RetrospectiveIssues {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// Retrospective-side counterpart of the issue Scope item, with the
							/// same path shape: Filter on the resolver path but not on the renderer
							/// path.
							/// </summary>
							[FilterItemName("MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Filter/Scope")]
							internal static IFilterItem Scope(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Filter/Scope",
									ResolverManager.MVRs.RetrospectiveMVR.RetrospectiveIssues.QuickAdd.Filter.Scope(filterMeta),
									RendererManager.MVRs.RetrospectiveMVR.RetrospectiveIssues.QuickAdd.Scope(filterMeta));
							}
						}
					}
				}
			}
			internal static partial class StoryMVR {
				internal static partial class StoryGoals {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// Story goals ShowAll, again rendered by ShowAllGoals with a
							/// story-specific resolver.
							/// </summary>
							[FilterItemName("MVRs/StoryMVR/StoryGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterItem ShowAll(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/StoryMVR/StoryGoals/QuickAdd/Filter/ShowAll",
									ResolverManager.MVRs.StoryMVR.StoryGoals.QuickAdd.Filter.ShowAll(filterMeta),
									RendererManager.ShowAllGoals(filterMeta));
							}
						}
					}
				}
			}
			internal static partial class ThemeMVR {
				internal static partial class ThemeGoals {
					internal static partial class QuickAdd {
						internal static partial class Filter {
							/// <summary>
							/// Theme goals ShowAll, the last item in the file. Its key, attribute
							/// and resolver all follow the MVRs/ThemeMVR/ThemeGoals path.
							/// </summary>
							[FilterItemName("MVRs/ThemeMVR/ThemeGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterItem ShowAll(IFilterMeta filterMeta) {
								return new Items.DefaultItem(
									"MVRs/ThemeMVR/ThemeGoals/QuickAdd/Filter/ShowAll",
									ResolverManager.MVRs.ThemeMVR.ThemeGoals.QuickAdd.Filter.ShowAll(filterMeta),
									RendererManager.ShowAllGoals(filterMeta));
							}
						}
					}
				}
			}
		}
	}
}
