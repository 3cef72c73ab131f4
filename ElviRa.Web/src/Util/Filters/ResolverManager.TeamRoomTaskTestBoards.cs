/*
 * Supplies named factories that produce filter resolvers for the team room list view, the task and
 * test boards, the member dialogs, and the goal, issue and retrospective lists. Each factory takes
 * an IFilterMeta and builds a new ProfileValueResolver.Configuration. Its Name equals the path in
 * the method's ResolverName attribute, and some factories also set a string DefaultValue. The
 * factory returns the resolver passed through Inject, which is called unqualified and comes from
 * an enclosing class. Every factory except IssueList Team wraps the metadata and configuration in
 * a PendingProfileValueResolver; Team builds a plain ProfileValueResolver with AllowReset turned
 * off. The nested static classes follow the slash-separated segments of those names.
 */
using ElviRa.Web.Filters;
using Resolvers = ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ResolverManager {
		internal static partial class TeamRoom {
			internal static partial class ListView {
				internal static partial class Filter {
					/// <summary>
					/// Throughout this file, the attribute string and the configuration Name are
					/// the same text. A rename has to change both together, or the attribute and
					/// the configuration will point at different names. This factory sets no
					/// DefaultValue.
					/// </summary>
					[ResolverName("TeamRoom/ListView/Filter/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) {
						// A new configuration object is created on every call, so resolvers from
						// separate calls never share one.
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/ListView/Filter/Status"
						};
						// The caller gets the value returned by Inject, not the bare
						// PendingProfileValueResolver created here.
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// DefaultValue is the text "false", not a bool. The same string default
					/// appears on both IncludeClosed factories, the RemoveMember, GoalList and
					/// IssueList Inactive factories, and RetrospectivesList ShowClosed.
					/// </summary>
					[ResolverName("TeamRoom/ListView/Filter/Closed")]
					internal static IFilterResolver Closed(IFilterMeta filterMeta) {
						// The trailing comma after DefaultValue is allowed in a C# object
						// initializer and has no effect.
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/ListView/Filter/Closed",
							DefaultValue = "false",
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// This resolver has the same body as the SubQuery and board AssetType
					/// factories. Only the Name string, and therefore the attribute, sets it apart.
					/// </summary>
					[ResolverName("TeamRoom/ListView/Filter/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/ListView/Filter/AssetType"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The TaskBoard and TestBoard groups also have an EffectiveAssetState factory,
					/// each under its own name.
					/// </summary>
					[ResolverName("TeamRoom/ListView/Filter/EffectiveAssetState")]
					internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/ListView/Filter/EffectiveAssetState"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				/// <summary>
				/// Resolvers for a sub-query of the list view. The extra SubQuery segment keeps
				/// this AssetType name distinct from ListView/Filter/AssetType.
				/// </summary>
				internal static class SubQuery {
					internal static class Filter {
						/// <summary>
						/// Has no default, like the list view's own AssetType above.
						/// </summary>
						[ResolverName("TeamRoom/ListView/SubQuery/Filter/AssetType")]
						internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
							Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
							{
								Name = "TeamRoom/ListView/SubQuery/Filter/AssetType"
							};
							return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
						}
					}
				}
			}

			/// <summary>
			/// Task board resolvers are split into Filter, More and Resize groups. TestBoard below
			/// mirrors them one for one, and only the board segment of each name differs.
			/// </summary>
			internal static class TaskBoard {
				internal static class Filter {
					/// <summary>
					/// Has the same body as TestBoard/Filter/AssetType, with a different Name.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/Filter/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Filter/AssetType"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Sets no default. The blank line before the return has no effect.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/Filter/HighlightOwner")]
					internal static IFilterResolver HighlightOwner(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Filter/HighlightOwner"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Starts from the text "false" when the profile supplies nothing else, the
					/// same as TestBoard/Filter/IncludeClosed.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/Filter/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Filter/IncludeClosed",
							DefaultValue = "false"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The trailing comma after Name is allowed in the initializer and has no
					/// effect. This factory sets no default.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/Filter/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Filter/Theme",
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Sets no default, the same as TestBoard/Filter/Epic.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/Filter/Epic")]
					internal static IFilterResolver Epic(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Filter/Epic"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/TaskBoard/Filter/EffectiveAssetState")]
					internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Filter/EffectiveAssetState"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				/// <summary>
				/// Resolvers under the More segment of the task board. Both factories leave
				/// DefaultValue unset.
				/// </summary>
				internal static class More {
					/// <summary>
					/// The same Priority and Status pair exists under TestBoard/More. GoalList also
					/// has a Priority factory, but under its own path.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/More/Priority")]
					internal static IFilterResolver Priority(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/More/Priority"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Has the same name tail as ListView/Filter/Status, but the TaskBoard/More
					/// prefix makes the full name a separate one.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/More/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/More/Status"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				/// <summary>
				/// Resolvers under the Resize segment of the task board. Neither the
				/// collapsed-columns factory nor the collapsed-rows factory sets a default.
				/// </summary>
				internal static class Resize {
					[ResolverName("TeamRoom/TaskBoard/Resize/CollapsedColumns")]
					internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Resize/CollapsedColumns"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Has the same body as CollapsedColumns above. Only the final name segment
					/// differs.
					/// </summary>
					[ResolverName("TeamRoom/TaskBoard/Resize/CollapsedRows")]
					internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TaskBoard/Resize/CollapsedRows"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}

			/// <summary>
			/// Mirrors TaskBoard group for group and method for method. Each Name swaps TaskBoard
			/// for TestBoard.
			/// </summary>
			internal static class TestBoard {
				internal static class Filter {
					/// <summary>
					/// Has no default, like every AssetType factory in this file.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Filter/AssetType")]
					internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Filter/AssetType"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Counterpart of TaskBoard/Filter/HighlightOwner, with no default.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Filter/HighlightOwner")]
					internal static IFilterResolver HighlightOwner(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Filter/HighlightOwner"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Default is the text "false", matching the task board's IncludeClosed.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Filter/IncludeClosed")]
					internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Filter/IncludeClosed",
							DefaultValue = "false"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The trailing comma after Name has no effect. This factory sets no default.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Filter/Theme")]
					internal static IFilterResolver Theme(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Filter/Theme",
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Sets no default.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Filter/Epic")]
					internal static IFilterResolver Epic(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Filter/Epic"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The name differs from the list view and task board versions only in the
					/// board segment.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Filter/EffectiveAssetState")]
					internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Filter/EffectiveAssetState"
						};

						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				/// <summary>
				/// The test board's Priority and Status resolvers, with no defaults.
				/// </summary>
				internal static class More {
					[ResolverName("TeamRoom/TestBoard/More/Priority")]
					internal static IFilterResolver Priority(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/More/Priority"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The full name TeamRoom/TestBoard/More/Status sets this apart from the task
					/// board and list view Status factories.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/More/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/More/Status"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}

				/// <summary>
				/// The test board's collapsed column and row resolvers, with no defaults.
				/// </summary>
				internal static class Resize {
					[ResolverName("TeamRoom/TestBoard/Resize/CollapsedColumns")]
					internal static IFilterResolver CollapsedColumns(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Resize/CollapsedColumns"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Has the same body as CollapsedColumns above, with a different final name
					/// segment.
					/// </summary>
					[ResolverName("TeamRoom/TestBoard/Resize/CollapsedRows")]
					internal static IFilterResolver CollapsedRows(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/TestBoard/Resize/CollapsedRows"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}

			/// <summary>
			/// Two resolvers for the add-member dialog, both without defaults. RemoveMember below
			/// has MemberGroup and Project under its own segment and adds an Inactive flag.
			/// </summary>
			internal static class AddMember {
				internal static class Filter {
					[ResolverName("TeamRoom/AddMember/Filter/MemberGroup")]
					internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/AddMember/Filter/MemberGroup"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The empty parentheses on the configuration constructor behave the same as
					/// the form without them used elsewhere.
					/// </summary>
					[ResolverName("TeamRoom/AddMember/Filter/Project")]
					internal static IFilterResolver Project(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration() 
						{
							Name = "TeamRoom/AddMember/Filter/Project"
						};
						// The call is split over two lines here, but the result is the same
						// single-expression return as in the other factories.
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
			/// <summary>
			/// Resolvers for the remove-member dialog. Their names are separate from the AddMember
			/// ones even where the last segment matches.
			/// </summary>
			internal static class RemoveMember {
				internal static class Filter {
					/// <summary>
					/// Only this factory in the group sets a default, the text "false".
					/// </summary>
					[ResolverName("TeamRoom/RemoveMember/Filter/Inactive")]
					internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/RemoveMember/Filter/Inactive", 
							DefaultValue = "false"
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Has no default. The trailing comma has no effect.
					/// </summary>
					[ResolverName("TeamRoom/RemoveMember/Filter/MemberGroup")]
					internal static IFilterResolver MemberGroup(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/RemoveMember/Filter/MemberGroup",
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					[ResolverName("TeamRoom/RemoveMember/Filter/Project")]
					internal static IFilterResolver Project(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/RemoveMember/Filter/Project"
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
			/// <summary>
			/// Resolvers for the goal list. Two of them are flags with text defaults, and two have
			/// no default.
			/// </summary>
			internal static class GoalList {
				internal static class Filter {
					/// <summary>
					/// Defaults to the text "false", like the other Inactive factories.
					/// </summary>
					[ResolverName("TeamRoom/GoalList/Filter/Inactive")]
					internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/GoalList/Filter/Inactive",
							DefaultValue = "false"
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Has the same name tail as the board More/Priority factories, but lives under
					/// the GoalList path.
					/// </summary>
					[ResolverName("TeamRoom/GoalList/Filter/Priority")]
					internal static IFilterResolver Priority(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/GoalList/Filter/Priority",
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Sets no default.
					/// </summary>
					[ResolverName("TeamRoom/GoalList/Filter/Category")]
					internal static IFilterResolver Category(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/GoalList/Filter/Category"
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
					/// <summary>
					/// The only factory in this file whose DefaultValue is "true".
					/// </summary>
					[ResolverName("TeamRoom/GoalList/Filter/ShowAll")]
					internal static IFilterResolver ShowAll(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/GoalList/Filter/ShowAll", 
							DefaultValue = "true"
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}

			/// <summary>
			/// Issue list resolvers. Team here is the one factory in the file that does not use
			/// PendingProfileValueResolver.
			/// </summary>
			internal static class IssueList {
				internal static class Filter {
					/// <summary>
					/// The space before the parameter list has no effect. This factory sets no
					/// default.
					/// </summary>
					[ResolverName("TeamRoom/IssueList/Filter/Owner")]
					internal static IFilterResolver Owner (IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/IssueList/Filter/Owner"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Defaults to the text "false", matching the other Inactive factories.
					/// </summary>
					[ResolverName("TeamRoom/IssueList/Filter/Inactive")]
					internal static IFilterResolver Inactive(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/IssueList/Filter/Inactive",
							DefaultValue = "false"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// The only factory that sets AllowReset, here to false. It also creates the
					/// resolver from the configuration alone.
					/// </summary>
					[ResolverName("TeamRoom/IssueList/Filter/Team")]
					internal static IFilterResolver Team(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/IssueList/Filter/Team",
							AllowReset = false
						};
						// filterMeta is not handed on here, unlike in every other factory in this
						// file.
						return Inject(new Resolvers.ProfileValueResolver(configuration));
					}
				}
			}

			internal static partial class RetrospectivesList {
				internal static partial class Filter {
					/// <summary>
					/// Resolvers for the retrospectives list. Timebox has no default.
					/// </summary>
					[ResolverName("TeamRoom/RetrospectivesList/Filter/Timebox")]
					internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/RetrospectivesList/Filter/Timebox"
						};
						return Inject(new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Defaults to the text "false", like ListView/Filter/Closed.
					/// </summary>
					[ResolverName("TeamRoom/RetrospectivesList/Filter/ShowClosed")]
					internal static IFilterResolver ShowClosed(IFilterMeta filterMeta) {
						Resolvers.ProfileValueResolver.Configuration configuration = new Resolvers.ProfileValueResolver.Configuration
						{
							Name = "TeamRoom/RetrospectivesList/Filter/ShowClosed",
							DefaultValue = "false"
						};
						return Inject(
							new Resolvers.PendingProfileValueResolver(filterMeta, configuration));
					}
				}
			}
		}
	}
}
