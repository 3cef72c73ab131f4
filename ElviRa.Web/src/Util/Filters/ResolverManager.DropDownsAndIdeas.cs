/*
 * Registers named filter resolver factories for drop-down lists, idea lists and home-page lists.
 * Each factory is a static method that takes the IFilterMeta of the filter being built and is
 * tagged with a ResolverName path. It constructs a resolver whose configuration Name repeats that
 * same path, passes the object to Inject and returns the result. Most factories build a
 * PendingProfileValueResolver from a ProfileValueResolver.Configuration, while the two
 * AssetContext factories build a CalculatedResolver instead. The factories hold no fields, so
 * every call builds a new object.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ResolverManager {
		internal static partial class DropDowns {
			/// <summary>
			/// Factories for the StorySuper drop-down. Like every drop-down factory in this group,
			/// its single entry is a profile-value resolver with no DefaultValue.
			/// </summary>
			internal static class StorySuper {
				/// <summary>
				/// The attribute argument and the configuration Name are the same literal, and in
				/// every factory the path follows the nesting of the static classes. Nothing in the
				/// method ties the two strings together, so a rename must change both.
				/// </summary>
				[ResolverName("DropDowns/StorySuper/Scope")]
				internal static IFilterResolver Scope(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/StorySuper/Scope" })); }
				
			}

			/// <summary>
			/// Drop-down factories for the TaskParent picker. Each of its three entries is named by
			/// the "DropDowns/TaskParent" prefix plus the method name.
			/// </summary>
			internal static class TaskParent {
				/// <summary>
				/// Each call builds a new PendingProfileValueResolver from the caller's filterMeta
				/// and a new configuration. Nothing is cached here, so two calls produce two
				/// separate objects before Inject receives them.
				/// </summary>
				[ResolverName("DropDowns/TaskParent/Iteration")]
				internal static IFilterResolver Iteration(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TaskParent/Iteration" })); }
				
				/// <summary>
				/// Same shape as Iteration above; only the final path segment differs, in both the
				/// attribute and the Name.
				/// </summary>
				[ResolverName("DropDowns/TaskParent/Theme")]
				internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TaskParent/Theme" })); }

				/// <summary>
				/// AssetType completes the TaskParent set. The same trio (Iteration, Theme,
				/// AssetType) recurs under TestParent and TestTemplateParent.
				/// </summary>
				[ResolverName("DropDowns/TaskParent/AssetType")]
				internal static IFilterResolver AssetType(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TaskParent/AssetType" })); }

			}

			/// <summary>
			/// TaskTemplateParent has Timebox where TaskParent has Iteration. Its other two entries
			/// mirror TaskParent under this class's own path prefix.
			/// </summary>
			internal static class TaskTemplateParent {
				/// <summary>
				/// Both the attribute and the Name carry "Timebox" as the final segment, so
				/// anything that resolves by path must use this exact spelling.
				/// </summary>
				[ResolverName("DropDowns/TaskTemplateParent/Timebox")]
				internal static IFilterResolver Timebox(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TaskTemplateParent/Timebox" })); }
				
				[ResolverName("DropDowns/TaskTemplateParent/Theme")]
				internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TaskTemplateParent/Theme" })); }

				[ResolverName("DropDowns/TaskTemplateParent/AssetType")]
				internal static IFilterResolver AssetType(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TaskTemplateParent/AssetType" })); }

			}

			/// <summary>
			/// TestParent repeats the TaskParent set of three factories, differing only by the
			/// "DropDowns/TestParent" prefix.
			/// </summary>
			internal static class TestParent {
				[ResolverName("DropDowns/TestParent/Iteration")]
				internal static IFilterResolver Iteration(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TestParent/Iteration" })); }
				
				[ResolverName("DropDowns/TestParent/Theme")]
				internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TestParent/Theme" })); }

				[ResolverName("DropDowns/TestParent/AssetType")]
				internal static IFilterResolver AssetType(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TestParent/AssetType" })); }

			}

			/// <summary>
			/// TestTemplateParent declares AssetType before Theme. The registered names come from
			/// the string literals, not from the order of the methods.
			/// </summary>
			internal static class TestTemplateParent {
				[ResolverName("DropDowns/TestTemplateParent/Iteration")]
				internal static IFilterResolver Iteration(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TestTemplateParent/Iteration" })); }

				[ResolverName("DropDowns/TestTemplateParent/AssetType")]
				internal static IFilterResolver AssetType(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TestTemplateParent/AssetType" })); }

				[ResolverName("DropDowns/TestTemplateParent/Theme")]
				internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "DropDowns/TestTemplateParent/Theme" })); }
			}
		}

		/// <summary>
		/// Idea-related factories. Unlike the drop-downs, this group mixes calculated resolvers
		/// with profile-value ones, and some of the profile values carry a default.
		/// </summary>
		internal static class Ideas {
			internal static class BaseAssetIdeaList {
				/// <summary>
				/// Builds a CalculatedResolver rather than a profile-value resolver. Its
				/// configuration hands over Default.Context.Asset as CreateResolver and names the
				/// attribute definition with the token "BaseAsset.Ideas".
				/// </summary>
				[ResolverName("Ideas/BaseAssetIdeaList/AssetContext")]
				internal static IFilterResolver AssetContext(IFilterMeta filterMeta) {
					// The configuration is fully populated in one initializer before the resolver
					// is constructed, so the constructor receives Name, CreateResolver and
					// AttributeDefinitionToken together.
					var configuration = new CalculatedResolver.Configuration {
						Name = "Ideas/BaseAssetIdeaList/AssetContext",
						CreateResolver = Default.Context.Asset,
						AttributeDefinitionToken = "BaseAsset.Ideas"
					};
					return Inject(new CalculatedResolver(filterMeta, configuration));
				}

				/// <summary>
				/// Assign variant of the base-asset idea list. Its AssetContext is identical to the
				/// outer one apart from the Name.
				/// </summary>
				internal static class Assign {
					/// <summary>
					/// Uses the same CreateResolver and the same "BaseAsset.Ideas" token as the
					/// outer AssetContext. Only the extra Assign segment in the name tells the two
					/// apart.
					/// </summary>
					[ResolverName("Ideas/BaseAssetIdeaList/Assign/AssetContext")]
                    internal static IFilterResolver AssetContext(IFilterMeta filterMeta) {
					    // Changing the token or CreateResolver here without changing the outer
					    // factory makes the two AssetContext resolvers differ in more than their
					    // name.
					    var configuration = new CalculatedResolver.Configuration {
					        Name = "Ideas/BaseAssetIdeaList/Assign/AssetContext",
					        CreateResolver = Default.Context.Asset,
					        AttributeDefinitionToken = "BaseAsset.Ideas"
					    };
					    return Inject(new CalculatedResolver(filterMeta, configuration));
					}

					/// <summary>
					/// Status, Category and Forum here repeat the IdeaList factories under the
					/// Assign path. Unlike IdeaList's ShowInappropriate, none of them sets a
					/// DefaultValue.
					/// </summary>
					[ResolverName("Ideas/BaseAssetIdeaList/Assign/Status")]
					internal static IFilterResolver Status(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/BaseAssetIdeaList/Assign/Status" })); }

					[ResolverName("Ideas/BaseAssetIdeaList/Assign/Category")]
					internal static IFilterResolver Category(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/BaseAssetIdeaList/Assign/Category" })); }

					[ResolverName("Ideas/BaseAssetIdeaList/Assign/Forum")]
					internal static IFilterResolver Forum(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/BaseAssetIdeaList/Assign/Forum" })); }
				}
			}

			/// <summary>
			/// Plain idea-list filters. ShowInappropriate is the only factory in this class with a
			/// DefaultValue.
			/// </summary>
			internal static class IdeaList {
				[ResolverName("Ideas/IdeaList/Status")]
				internal static IFilterResolver Status(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaList/Status" })); }

				[ResolverName("Ideas/IdeaList/Category")]
				internal static IFilterResolver Category(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaList/Category" })); }

				[ResolverName("Ideas/IdeaList/Forum")]
				internal static IFilterResolver Forum(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaList/Forum" })); }

				/// <summary>
				/// DefaultValue is given as the string "false" rather than a bool. The same literal
				/// appears on every ShowInappropriate, ShowSuspended and Closed factory in this
				/// file.
				/// </summary>
				[ResolverName("Ideas/IdeaList/ShowInappropriate")]
				internal static IFilterResolver ShowInappropriate(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaList/ShowInappropriate", DefaultValue = "false" })); }
			}

			/// <summary>
			/// The user-ideas list exposes only a ShowInappropriate factory, configured like
			/// IdeaList's but under its own name.
			/// </summary>
			internal static class IdeaUserIdeasList {
				[ResolverName("Ideas/IdeaUserIdeasList/ShowInappropriate")]
				internal static IFilterResolver ShowInappropriate(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaUserIdeasList/ShowInappropriate", DefaultValue = "false" })); }
			}

			/// <summary>
			/// The idea-user list has one toggle, ShowSuspended, which also defaults to the string
			/// "false".
			/// </summary>
			internal static class IdeaUserList {
				[ResolverName("Ideas/IdeaUserList/ShowSuspended")]
				internal static IFilterResolver ShowSuspended(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaUserList/ShowSuspended", DefaultValue = "false" })); }
			}

			/// <summary>
			/// Relationship factories are grouped by target list and then by Assign, so each path
			/// has five segments, for example
			/// "Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme".
			/// </summary>
			internal static class IdeaRelationships {
				/// <summary>
				/// The requests list offers only a Scope factory under Assign, with no default.
				/// </summary>
				internal static class IdeaRequestsList {
					internal static class Assign {
						[ResolverName("Ideas/IdeaRelationships/IdeaRequestsList/Assign/Scope")]
						internal static IFilterResolver Scope(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaRelationships/IdeaRequestsList/Assign/Scope" })); }
					}
				}

				/// <summary>
				/// The stories list is the only relationship list here with a Theme factory as well
				/// as Scope.
				/// </summary>
				internal static class IdeaStoriesList {
					internal static class Assign {
						[ResolverName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Scope")]
						internal static IFilterResolver Scope(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaRelationships/IdeaStoriesList/Assign/Scope" })); }
						
						[ResolverName("Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme")]
						internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaRelationships/IdeaStoriesList/Assign/Theme" })); }
					}
				}

				/// <summary>
				/// The epics list mirrors the requests list: a single Scope factory under Assign.
				/// </summary>
				internal static class IdeaEpicsList {
					internal static class Assign {
						[ResolverName("Ideas/IdeaRelationships/IdeaEpicsList/Assign/Scope")]
						internal static IFilterResolver Scope(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "Ideas/IdeaRelationships/IdeaEpicsList/Assign/Scope" })); }
					}
				}
			}
		}

		internal static partial class MyHome {
			/// <summary>
			/// Home-page list factories. Each Closed entry defaults to "false", and the other
			/// entries have no default.
			/// </summary>
			internal static class CustomerStories {
				[ResolverName("MyHome/CustomerStories/Theme")]
				internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/CustomerStories/Theme" })); }

				[ResolverName("MyHome/CustomerStories/Status")]
				internal static IFilterResolver Status(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/CustomerStories/Status" })); }

				/// <summary>
				/// Closed follows the same pattern as the idea toggles: a profile value whose
				/// DefaultValue is the string "false".
				/// </summary>
				[ResolverName("MyHome/CustomerStories/Closed")]
				internal static IFilterResolver Closed(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/CustomerStories/Closed", DefaultValue = "false" })); }
			}

			/// <summary>
			/// Defects has the most entries of the home-page lists: Timebox, Theme, Status and
			/// Closed, each under the "MyHome/Defects" prefix.
			/// </summary>
			internal static class Defects {
				[ResolverName("MyHome/Defects/Timebox")]
				internal static IFilterResolver Timebox(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Defects/Timebox" })); }
				
				[ResolverName("MyHome/Defects/Theme")]
				internal static IFilterResolver Theme(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Defects/Theme" })); }

				[ResolverName("MyHome/Defects/Status")]
				internal static IFilterResolver Status(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Defects/Status" })); }

				/// <summary>
				/// Only Closed in Defects carries a DefaultValue; Timebox, Theme and Status leave
				/// it unset.
				/// </summary>
				[ResolverName("MyHome/Defects/Closed")]
				internal static IFilterResolver Closed(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Defects/Closed", DefaultValue = "false" })); }
			}

			/// <summary>
			/// Issues pairs a defaulted Closed toggle with a Team factory that has no default.
			/// </summary>
			internal static class Issues {
				[ResolverName("MyHome/Issues/Closed")]
				internal static IFilterResolver Closed(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Issues/Closed", DefaultValue = "false" })); }
				
				[ResolverName("MyHome/Issues/Team")]
				internal static IFilterResolver Team(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Issues/Team" })); }
			}

			/// <summary>
			/// Iterations exposes only the Closed toggle, with the same "false" default.
			/// </summary>
			internal static class Iterations {
				[ResolverName("MyHome/Iterations/Closed")]
				internal static IFilterResolver Closed(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/Iterations/Closed", DefaultValue = "false" })); }
				
			}

			/// <summary>
			/// MessageReceipts likewise has a single Closed factory defaulting to "false".
			/// </summary>
			internal static class MessageReceipts {
				[ResolverName("MyHome/MessageReceipts/Closed")]
				internal static IFilterResolver Closed(IFilterMeta filterMeta) { return Inject(new PendingProfileValueResolver(filterMeta, new ProfileValueResolver.Configuration { Name = "MyHome/MessageReceipts/Closed", DefaultValue = "false" })); }
				
			}
		}
	}
}
