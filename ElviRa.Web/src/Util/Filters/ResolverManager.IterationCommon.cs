/*
 * Maps slash-separated resolver names for iteration planning views to factory methods, each
 * building one filter resolver from an IFilterMeta. Every method fills a configuration object and
 * constructs a QueryValueResolver, PendingProfileValueResolver or CascadeResolver from it. It then
 * returns that resolver through Inject, with the concrete type as the type argument. The two
 * Default methods in the first Filter class are shared: the load-trend date cascades list them as
 * second creator, after a pending-value creator. Nothing is cached here, and each call allocates a
 * new configuration and a new resolver.
 */
namespace ElviRa.Web.Util.Filters
{
   internal static partial class ResolverManager
   {
      internal static partial class Planning
      {
         internal static partial class IterationCommon
         {
            internal static partial class Filter
            {
               /// <summary>
               /// Holds the shared query-based value for the end of the timebox range. Both
               /// EndTimeboxEndDate cascades, under MemberGroupLoadTrend and MemberLoadTrend,
               /// reference this Default by its full name.
               /// </summary>
               internal static class EndTimeboxEndDate
               {
                  /// <summary>
                  /// The attribute string and the configuration Name below are identical, and so is
                  /// every such pair in this file. A rename has to change both together, and for
                  /// this class also the fully qualified references in the two cascades.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/Filter/EndTimeboxEndDate/Default")]
                  internal static ElviRa.Web.Filters.IFilterResolver Default(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // Unlike the profile-based methods, filterMeta is not given to the resolver
                     // constructor here. It goes to the QueryManager method that builds Query, so
                     // the metadata reaches this resolver only through that query.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.QueryValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/Filter/EndTimeboxEndDate/Default",
                        Query = QueryManager.Planning_IterationCommon_Filter_EndTimeboxEndDate_Default(filterMeta)
                     };
                     // Inject receives the concrete QueryValueResolver type as its type argument,
                     // while the method is declared to return IFilterResolver, so callers see only
                     // the interface.
                     return Inject<ElviRa.Web.Filters.Resolvers.QueryValueResolver>(new ElviRa.Web.Filters.Resolvers.QueryValueResolver(configuration_));
                  }
               }
               /// <summary>
               /// Start-date counterpart of EndTimeboxEndDate, built the same way from its own
               /// QueryManager method. Both StartTimeboxBeginDate cascades in the load-trend
               /// classes list this Default as their second creator.
               /// </summary>
               internal static class StartTimeboxBeginDate
               {
                  [ResolverName("Planning/IterationCommon/Filter/StartTimeboxBeginDate/Default")]
                  internal static ElviRa.Web.Filters.IFilterResolver Default(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // The QueryManager call runs when Default is called, once per call, so each
                     // resolver built here carries a query derived from the filterMeta it was
                     // created for.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.QueryValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/Filter/StartTimeboxBeginDate/Default",
                        Query = QueryManager.Planning_IterationCommon_Filter_StartTimeboxBeginDate_Default(filterMeta)
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.QueryValueResolver>(new ElviRa.Web.Filters.Resolvers.QueryValueResolver(configuration_));
                  }
               }
            }
            /// <summary>
            /// Resolvers for the issue list's filters. Both are profile-based pending resolvers
            /// with no query and no cascade.
            /// </summary>
            internal static class IssueList
            {
               internal static class Filter
               {
                  /// <summary>
                  /// Owner sets only a Name. DefaultValue keeps whatever the Configuration type
                  /// gives it, in contrast to Inactive below.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/IssueList/Filter/Owner")]
                  internal static ElviRa.Web.Filters.IFilterResolver Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // The configuration type is ProfileValueResolver.Configuration, although the
                     // resolver built from it is a PendingProfileValueResolver. That constructor
                     // takes the filter metadata together with this configuration.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/IssueList/Filter/Owner"
                     };
                     // Every PendingProfileValueResolver and CascadeResolver in this file takes
                     // filterMeta as its first argument and the configuration as its second.
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// Filter whose fallback is written as the string "false", not as a bool.
                  /// DefaultValue receives string literals wherever it is set in this file.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/IssueList/Filter/Inactive")]
                  internal static ElviRa.Web.Filters.IFilterResolver Inactive(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // DefaultValue is set on only five resolvers here: this one,
                     // ThresholdExceeded, ShowBlocked and the two IncludeClosed filters. All five
                     // use "false".
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/IssueList/Filter/Inactive",
                        DefaultValue = "false"
                     };
                     // Built exactly like Owner apart from the configuration, so the resolver type
                     // alone does not distinguish a filter with a fallback from one without.
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
               }
            }
            /// <summary>
            /// Load-trend resolvers per member group. The group filter is a plain pending profile
            /// value, while each date filter is a cascade pairing this class's own pending value
            /// with the shared query-based Default.
            /// </summary>
            internal static class MemberGroupLoadTrend
            {
               internal static class Filter
               {
                  /// <summary>
                  /// Only a Name is configured, with no DefaultValue and no cascade, so this
                  /// filter's value comes from the pending profile resolver alone.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/MemberGroup")]
                  internal static ElviRa.Web.Filters.IFilterResolver MemberGroup(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberGroupLoadTrend/Filter/MemberGroup"
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// This cascade is the entry point for this view's start date. The PendingValue
                  /// method below is its first creator and also carries its own ResolverName
                  /// attribute.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate")]
                  internal static ElviRa.Web.Filters.IFilterResolver StartTimeboxBeginDate(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // ResolverCreators holds method groups of type IFilterMeta to
                     // IFilterResolver. Nothing is invoked here, and the list is given pending
                     // value first, shared Default second. The shared Default needs its full path:
                     // inside this class an unqualified Filter binds to
                     // MemberGroupLoadTrend.Filter, and StartTimeboxBeginDate alone names this
                     // method.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate",
                        ResolverCreators = [
                           StartTimeboxBeginDate_PendingValue,
                           ElviRa.Web.Util.Filters.ResolverManager.Planning.IterationCommon.Filter.StartTimeboxBeginDate.Default
                         ]
                     };
                     // The cascade receives the same filterMeta that each listed creator is typed
                     // to accept, and it is passed to Inject under its own concrete type.
                     return Inject<ElviRa.Web.Filters.Resolvers.CascadeResolver>(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// The C# name StartTimeboxBeginDate_PendingValue pairs with the registered name
                  /// ending in StartTimeboxBeginDate/PendingValue. MemberLoadTrend has a method of
                  /// the same C# name, but the two sit in different classes and carry different
                  /// Names.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate/PendingValue")]
                  internal static ElviRa.Web.Filters.IFilterResolver StartTimeboxBeginDate_PendingValue(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // Only a Name is set, so this pending value carries no fallback in its own
                     // configuration. The shared Default comes only from the cascade list above.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate/PendingValue"
                     };
                     // Returned as a standalone PendingProfileValueResolver, the same kind the
                     // cascade builds through this method when it calls its first creator.
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// End-date mirror of StartTimeboxBeginDate above. Its creators are
                  /// EndTimeboxEndDate_PendingValue and then the shared
                  /// Filter.EndTimeboxEndDate.Default, in that order.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate")]
                  internal static ElviRa.Web.Filters.IFilterResolver EndTimeboxEndDate(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // All creators share one signature, so listing a start-date creator here
                     // would still compile. Only the names in this list keep end paired with end.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate",
                        ResolverCreators = [
                           EndTimeboxEndDate_PendingValue,
                           ElviRa.Web.Util.Filters.ResolverManager.Planning.IterationCommon.Filter.EndTimeboxEndDate.Default
                         ]
                     };
                     // The cascade built here is named
                     // .../MemberGroupLoadTrend/Filter/EndTimeboxEndDate, and its first creator is
                     // registered as that name plus /PendingValue.
                     return Inject<ElviRa.Web.Filters.Resolvers.CascadeResolver>(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// Registered under the cascade's name with /PendingValue appended, the same
                  /// pattern the start-date pair uses.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate/PendingValue")]
                  internal static ElviRa.Web.Filters.IFilterResolver EndTimeboxEndDate_PendingValue(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate/PendingValue"
                     };
                     // Same construction as StartTimeboxBeginDate_PendingValue, differing only in
                     // Name.
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
               }
            }
            /// <summary>
            /// Per-member counterpart of MemberGroupLoadTrend. Member and Team are plain pending
            /// profile values, and the date cascades repeat the group view's structure with names
            /// under MemberLoadTrend.
            /// </summary>
            internal static class MemberLoadTrend
            {
               internal static class Filter
               {
                  [ResolverName("Planning/IterationCommon/MemberLoadTrend/Filter/Member")]
                  internal static ElviRa.Web.Filters.IFilterResolver Member(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberLoadTrend/Filter/Member"
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// Team is a separate pending resolver from Member, with its own Name and no
                  /// default. Neither one references the other.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberLoadTrend/Filter/Team")]
                  internal static ElviRa.Web.Filters.IFilterResolver Team(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberLoadTrend/Filter/Team"
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
                  [ResolverName("Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate")]
                  internal static ElviRa.Web.Filters.IFilterResolver StartTimeboxBeginDate(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // The unqualified StartTimeboxBeginDate_PendingValue resolves to the method
                     // in this MemberLoadTrend.Filter class, not to the MemberGroupLoadTrend one,
                     // because C# name lookup searches the enclosing class first.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate",
                        ResolverCreators = [
                           StartTimeboxBeginDate_PendingValue,
                           ElviRa.Web.Util.Filters.ResolverManager.Planning.IterationCommon.Filter.StartTimeboxBeginDate.Default
                         ]
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.CascadeResolver>(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// Its Name differs from the group view's pending start date only in the
                  /// MemberLoadTrend segment.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate/PendingValue")]
                  internal static ElviRa.Web.Filters.IFilterResolver StartTimeboxBeginDate_PendingValue(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate/PendingValue"
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
                  [ResolverName("Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate")]
                  internal static ElviRa.Web.Filters.IFilterResolver EndTimeboxEndDate(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     // Same creator order as the start-date cascade: this class's end-date pending
                     // value first, then the shared query-based end-date Default.
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.CascadeResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate",
                        ResolverCreators = [
                           EndTimeboxEndDate_PendingValue,
                           ElviRa.Web.Util.Filters.ResolverManager.Planning.IterationCommon.Filter.EndTimeboxEndDate.Default
                         ]
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.CascadeResolver>(new ElviRa.Web.Filters.Resolvers.CascadeResolver(filterMeta, configuration_));
                  }
                  /// <summary>
                  /// Last pending value of the load-trend views, built with a Name only and no
                  /// DefaultValue.
                  /// </summary>
                  [ResolverName("Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate/PendingValue")]
                  internal static ElviRa.Web.Filters.IFilterResolver EndTimeboxEndDate_PendingValue(ElviRa.Web.Filters.IFilterMeta filterMeta)
                  {
                     var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                     {
                        Name = "Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate/PendingValue"
                     };
                     return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                  }
               }
            }
            internal static partial class StandupDashboard
            {
               /// <summary>
               /// Story board resolvers for the standup dashboard. The Filter, More and Resize
               /// classes here contain only PendingProfileValueResolver factories, with no query or
               /// cascade.
               /// </summary>
               internal static class StoryBoard
               {
                  internal static class Filter
                  {
                     /// <summary>
                     /// HighlightOwner and ShowOwner are separate resolvers with separate names.
                     /// The task board defines its own pair under the TaskBoard prefix, so the two
                     /// boards never share a resolver name.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/HighlightOwner")]
                     internal static ElviRa.Web.Filters.IFilterResolver HighlightOwner(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/HighlightOwner"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// ThresholdExceeded falls back to "false" through DefaultValue, as
                     /// IncludeClosed and ShowBlocked do on this board.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ThresholdExceeded")]
                     internal static ElviRa.Web.Filters.IFilterResolver ThresholdExceeded(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ThresholdExceeded",
                           DefaultValue = "false"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner")]
                     internal static ElviRa.Web.Filters.IFilterResolver ShowOwner(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowOwner"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// This AssetType and TaskBoard's AssetType are distinct resolvers. Their
                     /// Names differ in the StoryBoard and TaskBoard segment, and nothing links the
                     /// two.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/AssetType")]
                     internal static ElviRa.Web.Filters.IFilterResolver AssetType(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/AssetType"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// One of the three story-board filters with a DefaultValue. The other seven
                     /// filters in this class leave it unset.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/IncludeClosed")]
                     internal static ElviRa.Web.Filters.IFilterResolver IncludeClosed(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/IncludeClosed",
                           DefaultValue = "false"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// ShowBlocked exists only on the story board, and the task board has no
                     /// matching resolver.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowBlocked")]
                     internal static ElviRa.Web.Filters.IFilterResolver ShowBlocked(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/ShowBlocked",
                           DefaultValue = "false"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// Theme and Epic, like EffectiveAssetState and Status below, configure only a
                     /// Name and rely on the pending profile value alone.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme")]
                     internal static ElviRa.Web.Filters.IFilterResolver Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Theme"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Epic")]
                     internal static ElviRa.Web.Filters.IFilterResolver Epic(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Epic"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/EffectiveAssetState")]
                     internal static ElviRa.Web.Filters.IFilterResolver EffectiveAssetState(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/EffectiveAssetState"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Status")]
                     internal static ElviRa.Web.Filters.IFilterResolver Status(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Filter/Status"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                  }
                  /// <summary>
                  /// More holds one resolver whose name uses the More segment instead of Filter. It
                  /// is built the same way as the filters but registered outside the Filter group
                  /// of names.
                  /// </summary>
                  internal static class More
                  {
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/More/Priority")]
                     internal static ElviRa.Web.Filters.IFilterResolver Priority(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/More/Priority"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                  }
                  /// <summary>
                  /// Resize holds the collapsed columns and the collapsed rows as two independent
                  /// pending profile values under the Resize segment.
                  /// </summary>
                  internal static class Resize
                  {
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Resize/CollapsedColumns")]
                     internal static ElviRa.Web.Filters.IFilterResolver CollapsedColumns(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Resize/CollapsedColumns"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// Identical in shape to CollapsedColumns, so adding another resize setting
                     /// means copying this method and giving the attribute and Name one new
                     /// matching string.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/StoryBoard/Resize/CollapsedRows")]
                     internal static ElviRa.Web.Filters.IFilterResolver CollapsedRows(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/StoryBoard/Resize/CollapsedRows"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                  }
               }
               internal static partial class TaskBoard
               {
                  internal static partial class Filter
                  {
                     /// <summary>
                     /// The five task-board resolvers reuse story-board filter names under the
                     /// TaskBoard prefix: AssetType, HighlightOwner, ShowOwner, IncludeClosed and
                     /// Theme.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/AssetType")]
                     internal static ElviRa.Web.Filters.IFilterResolver AssetType(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/AssetType"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/HighlightOwner")]
                     internal static ElviRa.Web.Filters.IFilterResolver HighlightOwner(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/HighlightOwner"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/ShowOwner")]
                     internal static ElviRa.Web.Filters.IFilterResolver ShowOwner(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/ShowOwner"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// IncludeClosed is the only task-board resolver with a DefaultValue, and it
                     /// uses "false" like its story-board counterpart.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/IncludeClosed")]
                     internal static ElviRa.Web.Filters.IFilterResolver IncludeClosed(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/IncludeClosed",
                           DefaultValue = "false"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                     /// <summary>
                     /// Theme configures only a Name, matching the story board's Theme except for
                     /// the board segment of its name.
                     /// </summary>
                     [ResolverName("Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme")]
                     internal static ElviRa.Web.Filters.IFilterResolver Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
                     {
                        var configuration_ = new ElviRa.Web.Filters.Resolvers.ProfileValueResolver.Configuration()
                        {
                           Name = "Planning/IterationCommon/StandupDashboard/TaskBoard/Filter/Theme"
                        };
                        return Inject<ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver>(new ElviRa.Web.Filters.Resolvers.PendingProfileValueResolver(filterMeta, configuration_));
                     }
                  }
               }
            }
         }
      }
   }
}
