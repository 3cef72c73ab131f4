/*
 * Each method here supplies a filter resolver for an assign or quick-add filter under the MVRs
 * groups. It builds a ProfileValueResolver configuration whose Name equals its ResolverName
 * attribute and its nesting path. It then wraps that configuration with filterMeta in a
 * PendingProfileValueResolver and passes the result to Inject. Flags named IncludeClosed or
 * ShowAll default to the text "false", while the Scope and Timebox filters set no default. Each
 * call constructs a new resolver, and these static classes hold no fields.
 */
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
	internal static partial class ResolverManager
	{
		internal static partial class MVRs
		{
			internal static partial class RequestMVR
			{
				internal static partial class RequestPrimaryWorkitemsStory
				{
					internal static partial class Assign
					{
						/// <summary>
						/// The four RequestMVR IncludeClosed methods differ only in their second
						/// path segment, so each assign filter gets a distinct Name.
						/// </summary>
						[ResolverName("MVRs/RequestMVR/RequestPrimaryWorkitemsStory/Assign/IncludeClosed")]
						internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
						{
							// The default is the text "false", matching every IncludeClosed and
							// ShowAll flag in this file.
							ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/RequestMVR/RequestPrimaryWorkitemsStory/Assign/IncludeClosed", DefaultValue = "false" };
							// The method's own filterMeta goes into the pending resolver, so the
							// same configuration yields a different resolver per filter meta
							// passed in.
							return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
						}
					}
				}
				internal static partial class RequestPrimaryWorkitemsDefect
				{
					internal static partial class Assign
					{
						[ResolverName("MVRs/RequestMVR/RequestPrimaryWorkitemsDefect/Assign/IncludeClosed")]
						internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
						{
							ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/RequestMVR/RequestPrimaryWorkitemsDefect/Assign/IncludeClosed", DefaultValue = "false" };
							// This is the same shape as the Story variant, with only the Defect
							// segment of the Name changed.
							return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
						}
					}
				}
				internal static partial class RequestEpics
				{
					internal static partial class Assign
					{
						[ResolverName("MVRs/RequestMVR/RequestEpics/Assign/IncludeClosed")]
						internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
						{
							ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/RequestMVR/RequestEpics/Assign/IncludeClosed", DefaultValue = "false" };
							// The path segment here is RequestEpics, not a RequestPrimaryWorkitems
							// name, so keep it exact when searching for this setting.
							return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
						}
					}
				}
				internal static partial class RequestIssues
				{
					internal static partial class Assign
					{
						[ResolverName("MVRs/RequestMVR/RequestIssues/Assign/IncludeClosed")]
						internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
						{
							ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/RequestMVR/RequestIssues/Assign/IncludeClosed", DefaultValue = "false" };
							// This is the last of the RequestMVR flags; it follows the
							// RequestEpics naming form.
							return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
						}
					}
				}
			}
			internal static partial class DefectMVR
			{
				internal static partial class DefectGoals
				{
					internal static partial class QuickAdd
					{
						internal static partial class Filter
						{
							/// <summary>
							/// ShowAll flags appear under DefectMVR, StoryMVR, TestSetMVR, ThemeMVR
							/// and EpicMVR, each in a Goals QuickAdd filter with the same shape.
							/// </summary>
							[ResolverName("MVRs/DefectMVR/DefectGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterResolver ShowAll(IFilterMeta filterMeta)
							{
								// Only the MVR name and the Goals segment vary between the ShowAll
								// configurations.
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/DefectMVR/DefectGoals/QuickAdd/Filter/ShowAll", DefaultValue = "false" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
			internal static partial class IssueMVR
			{
				internal static partial class IssueRetrospectives
				{
					internal static partial class QuickAdd
					{
						internal static partial class Filter
						{
							/// <summary>
							/// IssueRetrospectives QuickAdd is the only group in this file with two
							/// resolvers, Scope and Timebox, and neither sets a DefaultValue.
							/// </summary>
							[ResolverName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Scope")]
							internal static IFilterResolver Scope(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Scope" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							/// <summary>
							/// Timebox shares its class with Scope, so the two Names differ only in
							/// their final segment.
							/// </summary>
							[ResolverName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox")]
							internal static IFilterResolver Timebox(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
			internal static partial class RetrospectiveMVR
			{
				internal static partial class RetrospectiveIssues
				{
					internal static partial class QuickAdd
					{
						internal static partial class Filter
						{
							/// <summary>
							/// RetrospectiveMVR holds a single Scope filter. Its path names
							/// RetrospectiveIssues rather than IssueRetrospectives, so the two
							/// Scope settings keep distinct Names.
							/// </summary>
							[ResolverName("MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Filter/Scope")]
							internal static IFilterResolver Scope(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Filter/Scope" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
			internal static partial class StoryMVR
			{
				internal static partial class StoryGoals
				{
					internal static partial class QuickAdd
					{
						internal static partial class Filter
						{
							/// <summary>
							/// This is the Story counterpart of the Defect ShowAll flag, with an
							/// identical body apart from the path.
							/// </summary>
							[ResolverName("MVRs/StoryMVR/StoryGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterResolver ShowAll(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/StoryMVR/StoryGoals/QuickAdd/Filter/ShowAll", DefaultValue = "false" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
			internal static partial class TestSetMVR
			{
				internal static partial class TestSetGoals
				{
					internal static partial class QuickAdd
					{
						internal static partial class Filter
						{
							/// <summary>
							/// This is the TestSet counterpart, following the same pattern.
							/// </summary>
							[ResolverName("MVRs/TestSetMVR/TestSetGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterResolver ShowAll(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/TestSetMVR/TestSetGoals/QuickAdd/Filter/ShowAll", DefaultValue = "false" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
			internal static partial class ThemeMVR
			{
				internal static partial class ThemeGoals
				{
					internal static partial class QuickAdd
					{
						internal static partial class Filter
						{
							/// <summary>
							/// This is the Theme counterpart, following the same pattern.
							/// </summary>
							[ResolverName("MVRs/ThemeMVR/ThemeGoals/QuickAdd/Filter/ShowAll")]
							internal static IFilterResolver ShowAll(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/ThemeMVR/ThemeGoals/QuickAdd/Filter/ShowAll", DefaultValue = "false" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
			public static partial class EpicMVR
			{
				public static partial class EpicGoals
				{
					public static partial class QuickAdd
					{
						public static partial class Filter
						{
							/// <summary>
							/// This method and its enclosing classes are declared public. They sit
							/// inside the internal ResolverManager, so their effective
							/// accessibility stays internal like the rest of this file.
							/// </summary>
							[ResolverName("MVRs/EpicMVR/EpicGoals/QuickAdd/Filter/ShowAll")]
							public static IFilterResolver ShowAll(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "MVRs/EpicMVR/EpicGoals/QuickAdd/Filter/ShowAll", DefaultValue = "false" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
		}
	}
}
