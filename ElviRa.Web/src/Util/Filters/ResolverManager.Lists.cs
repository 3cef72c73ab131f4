/*
 * Each method here turns a stored search-popup filter setting into a filter resolver. It builds a
 * ProfileValueResolver configuration whose Name repeats both its ResolverName attribute and the
 * path of nested classes that hold the method, then passes a new resolver to Inject, typed with
 * that resolver's class. All methods but one wrap the configuration in a
 * PendingProfileValueResolver together with the incoming filterMeta. The Common IncludeClosed
 * method builds a plain ProfileValueResolver from the configuration alone. Only the two
 * closed-item flags set a default value.
 */
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
	internal static partial class ResolverManager
	{
		internal static partial class Lists
		{
			internal static partial class Popups
			{
				internal static partial class Search
				{
					internal static partial class Common
					{
						internal static partial class Filter
						{
							/// <summary>
							/// The attribute string and the Name below are the same literal.
							/// Renaming one without the other leaves the attribute and the
							/// configured name disagreeing.
							/// </summary>
							[ResolverName("Lists/Popups/Search/Common/Filter/IncludeClosed")]
							internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta)
							{
								// DefaultValue takes the text "false" rather than a bool. It is
								// one of two defaults in this file; the other is on the Defect
								// Closed filter.
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Common/Filter/IncludeClosed", DefaultValue = "false" };
								// Unlike every other method here, filterMeta is not handed on: the
								// ProfileValueResolver is built from the configuration alone, and
								// Inject is typed with ProfileValueResolver to match.
								return Inject<ProfileValueResolver>(new ProfileValueResolver(configuration));
							}
						}
					}
					internal static partial class AllItems
					{
						internal static partial class Filter
						{
							/// <summary>
							/// This is the sole resolver under AllItems. Its configuration sets no
							/// DefaultValue, so the Name is the only setting passed along with
							/// filterMeta.
							/// </summary>
							[ResolverName("Lists/Popups/Search/AllItems/Filter/Tags")]
							internal static IFilterResolver Tags(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/AllItems/Filter/Tags" };
								// Inject is called unqualified, so it binds through the enclosing
								// ResolverManager. Its type argument matches the constructed
								// PendingProfileValueResolver, as in each such method of this
								// file.
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
					internal static partial class Defect
					{
						internal static partial class Filter
						{
							/// <summary>
							/// Defect search holds eight resolvers, each the same two-line pattern
							/// with only the last path segment changed. To add one, copy a method
							/// and change the attribute, the Name and the method name together.
							/// </summary>
							[ResolverName("Lists/Popups/Search/Defect/Filter/Scope")]
							internal static IFilterResolver Scope(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Scope" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Defect/Filter/Timebox")]
							internal static IFilterResolver Timebox(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Timebox" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Defect/Filter/Team")]
							internal static IFilterResolver Team(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Team" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Defect/Filter/Theme")]
							internal static IFilterResolver Theme(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Theme" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Defect/Filter/Owner")]
							internal static IFilterResolver Owner(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Owner" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Defect/Filter/Status")]
							internal static IFilterResolver Status(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Status" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							/// <summary>
							/// Closed is the only Defect filter with a default, the text "false";
							/// the Issue and Request filters set none.
							/// </summary>
							[ResolverName("Lists/Popups/Search/Defect/Filter/Closed")]
							internal static IFilterResolver Closed(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Closed", DefaultValue = "false" };
								// Closed passes filterMeta through PendingProfileValueResolver,
								// whereas the similar Common IncludeClosed flag does not.
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Defect/Filter/Priority")]
							internal static IFilterResolver Priority(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Defect/Filter/Priority" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
					internal static partial class Issue
					{
						internal static partial class Filter
						{
							/// <summary>
							/// Issue reuses the Owner, Team, Priority and Scope names from Defect.
							/// The methods share names but sit in separate nested classes, so only
							/// the Issue or Defect segment in each Name tells the settings apart.
							/// </summary>
							[ResolverName("Lists/Popups/Search/Issue/Filter/Owner")]
							internal static IFilterResolver Owner(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Issue/Filter/Owner" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Issue/Filter/Team")]
							internal static IFilterResolver Team(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Issue/Filter/Team" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Issue/Filter/Priority")]
							internal static IFilterResolver Priority(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Issue/Filter/Priority" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Issue/Filter/Scope")]
							internal static IFilterResolver Scope(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Issue/Filter/Scope" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
					internal static partial class Request
					{
						internal static partial class Filter
						{
							/// <summary>
							/// Request exposes just Owner and Priority, and neither has a default.
							/// </summary>
							[ResolverName("Lists/Popups/Search/Request/Filter/Owner")]
							internal static IFilterResolver Owner(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Request/Filter/Owner" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
							[ResolverName("Lists/Popups/Search/Request/Filter/Priority")]
							internal static IFilterResolver Priority(IFilterMeta filterMeta)
							{
								ProfileValueResolver.IConfiguration configuration = new ProfileValueResolver.Configuration { Name = "Lists/Popups/Search/Request/Filter/Priority" };
								return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
							}
						}
					}
				}
			}
		}
	}
}
