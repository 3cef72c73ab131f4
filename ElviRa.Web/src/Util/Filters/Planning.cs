/*
 * Builds the filter resolvers for the Planning/IterationPlanning and Planning/IterationTracking
 * names, with one static factory method per filter. Each method takes the IFilterMeta it is given
 * and pairs it with a ProfileValueResolver.Configuration whose Name repeats the path in the
 * method's ResolverName attribute. It wraps both in a PendingProfileValueResolver and returns
 * whatever Inject gives back for it. The nested static classes spell out the same slash-separated
 * path, so Planning.IterationPlanning.SchedulingList.Filter.Team carries the name
 * "Planning/IterationPlanning/SchedulingList/Filter/Team". Some filters also set a DefaultValue,
 * either the string "false" or Oid.Null.Token, and the rest leave it unset. No method here keeps
 * state, so they can be called in any order and any number of times.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ResolverManager
    {
        internal static partial class Planning
        {
            internal static partial class IterationPlanning
            {
                /// <summary>
                /// Member-list resolvers live here: the Filter class below gives names of five
                /// segments, such as Planning/IterationPlanning/MemberList/Filter/Owner. The
                /// SubQuery class gives names of six, such as
                /// Planning/IterationPlanning/MemberList/SubQuery/Filter/Theme.
                /// </summary>
                internal static class MemberList
                {
                    /// <summary>
                    /// The class has no fields. Each resolver built from it gets only its own
                    /// IFilterMeta and a freshly created configuration, so nothing is shared
                    /// between calls through this code.
                    /// </summary>
                    internal static class Filter
                    {
                        /// <summary>
                        /// The attribute string and the configuration Name below are the same text,
                        /// and every method in this file keeps the two equal. To rename a filter,
                        /// change both strings together, and move the method so the nested class
                        /// path still matches.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/MemberList/Filter/MemberGroup")]
                        internal static IFilterResolver MemberGroup(IFilterMeta filterMeta)
                        {
                            // Only Name is set, so DefaultValue keeps whatever value
                            // ProfileValueResolver.Configuration starts with. The object
                            // initializer runs after the constructor, so Name is assigned before
                            // the configuration is used.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/MemberList/Filter/MemberGroup",
                            };
                            // The filterMeta argument is not read here. It goes straight into the
                            // PendingProfileValueResolver constructor together with the
                            // configuration, and the value returned by Inject is passed back to
                            // the caller unchanged.
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// The two MemberList Owner resolvers, under IterationPlanning and
                        /// IterationTracking, carry a default. The Owner resolvers in
                        /// SchedulingList and TaskTestList set none.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/MemberList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            // The default is the string "false", not a bool, because DefaultValue
                            // is assigned text throughout this file, alongside Oid.Null.Token for
                            // Timebox.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/MemberList/Filter/Owner",
                                DefaultValue = "false",
                            };
                            // The step is the same as MemberGroup's: wrap the configuration and
                            // meta, then inject. Only the Name and DefaultValue differ between the
                            // two methods.
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }

                    /// <summary>
                    /// The extra SubQuery segment keeps these names apart from the plain Filter
                    /// ones. MemberList/SubQuery/Filter/Closed and NoMemberList/Filter/Closed are
                    /// separate resolvers even though their bodies have the same shape.
                    /// </summary>
                    internal static class SubQuery
                    {
                        internal static class Filter
                        {
                            /// <summary>
                            /// This Theme resolver sets no default, like every Theme resolver in
                            /// this file. Its name differs from the NoMemberList and TaskTestList
                            /// Theme names only in the list and SubQuery segments.
                            /// </summary>
                            [ResolverName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta)
                            {
                                // Name must match the attribute above exactly, including the
                                // SubQuery segment; dropping that segment would give the same text
                                // as a different attribute in this file.
                                var profileConfig = new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/IterationPlanning/MemberList/SubQuery/Filter/Theme",
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                            }

                            /// <summary>
                            /// Closed is a boolean-style filter. Each Closed resolver in this file
                            /// sets DefaultValue to "false": the two under MemberList.SubQuery, the
                            /// two under NoMemberList and the one under IterationPlanning's
                            /// TaskTestList.
                            /// </summary>
                            [ResolverName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Closed")]
                            internal static IFilterResolver Closed(IFilterMeta filterMeta)
                            {
                                // The literal is lower-case "false", the same spelling used for
                                // Owner, Inactive and ShowTasksAndTests.
                                var profileConfig = new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/IterationPlanning/MemberList/SubQuery/Filter/Closed",
                                    DefaultValue = "false",
                                };
                                // The shape matches Theme above. The configuration created here
                                // belongs only to this one pending resolver.
                                return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                            }
                        }
                    }
                }

                /// <summary>
                /// This class holds only a Filter class with Theme and Closed, the same pair and
                /// the same defaults as MemberList.SubQuery.Filter, but under the NoMemberList
                /// prefix and without a SubQuery segment.
                /// </summary>
                internal static class NoMemberList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// The name has five segments, such as
                        /// Planning/IterationPlanning/NoMemberList/Filter/Theme, with no SubQuery
                        /// part.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/NoMemberList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            // No DefaultValue is set, matching the Theme resolver in
                            // MemberList.SubQuery.Filter.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/NoMemberList/Filter/Theme",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// The Closed resolver here mirrors the one under
                        /// MemberList.SubQuery.Filter and keeps the same "false" default, so both
                        /// lists start from the same closed setting unless the profile supplies
                        /// another value.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/NoMemberList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/NoMemberList/Filter/Closed",
                                DefaultValue = "false",
                            };
                            // The pending resolver is built from this method's own filterMeta, so
                            // two calls with different meta objects yield independent resolvers.
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }
                }

                /// <summary>
                /// SchedulingList is the largest group. Its Filter class has ten resolvers, namely
                /// Timebox, Team, Theme, Epic, Owner, Status, Inactive, AssetType,
                /// ShowTasksAndTests and EffectiveAssetState, and its SubQuery class adds an
                /// AssetType.
                /// </summary>
                internal static class SchedulingList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Timebox is the one filter whose default is not "false". Both Timebox
                        /// resolvers in this file, here and in ContentList, use Oid.Null.Token.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta)
                        {
                            // Oid.Null.Token is read when this method runs and stored as text in
                            // DefaultValue, so the configuration holds the token string and not
                            // the Oid object.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Timebox",
                                DefaultValue = Oid.Null.Token,
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Team has no default, here and in ContentList; only Timebox and Inactive
                        /// in these two groups carry one.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            // Leaving out DefaultValue is deliberate in the sense that the shown
                            // code never sets it for Team. Adding one here would not change the
                            // ContentList Team resolver, which builds its own configuration.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Team",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// This Theme resolver is separate from the Theme resolvers in
                        /// MemberList.SubQuery, NoMemberList and TaskTestList. Each is looked up by
                        /// its own full name.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Theme",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Epic appears here and in both TaskTestList groups, each time without a
                        /// default.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Epic",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Unlike the MemberList Owner resolvers, this Owner sets no DefaultValue,
                        /// so its starting value is not "false".
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Owner",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Status has no default, the same as the Status resolver in
                        /// IterationPlanning's TaskTestList.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Status",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Inactive is the other boolean-style filter in this list, and it defaults
                        /// to "false" here and in ContentList.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/Inactive",
                                DefaultValue = "false",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// AssetType exists here and under SchedulingList.SubQuery.Filter. The two
                        /// names differ by the SubQuery segment, and neither sets a default.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/AssetType")]
                        internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/AssetType",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// ShowTasksAndTests is declared only in SchedulingList among the shown
                        /// groups, and it defaults to "false".
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/ShowTasksAndTests")]
                        internal static IFilterResolver ShowTasksAndTests(IFilterMeta filterMeta)
                        {
                            // As with Closed and Inactive, the default is text. The resolver gets
                            // the string "false" from this configuration, not a parsed value.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/ShowTasksAndTests",
                                DefaultValue = "false",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// EffectiveAssetState appears here and in IterationPlanning's
                        /// TaskTestList, and neither sets a default.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/SchedulingList/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/SchedulingList/Filter/EffectiveAssetState",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }

                    /// <summary>
                    /// This SubQuery group holds a single AssetType resolver. It has the same
                    /// six-segment form as MemberList.SubQuery, with SchedulingList in the third
                    /// position.
                    /// </summary>
                    internal static class SubQuery
                    {
                        internal static class Filter
                        {
                            /// <summary>
                            /// The name is
                            /// Planning/IterationPlanning/SchedulingList/SubQuery/Filter/AssetType.
                            /// It must not collide with the five-segment
                            /// Planning/IterationPlanning/SchedulingList/Filter/AssetType declared
                            /// above.
                            /// </summary>
                            [ResolverName("Planning/IterationPlanning/SchedulingList/SubQuery/Filter/AssetType")]
                            internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                            {
                                var profileConfig = new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/IterationPlanning/SchedulingList/SubQuery/Filter/AssetType",
                                };
                                // The wrap-and-inject step is the same as for every other resolver
                                // here. The SubQuery position affects only the name string.
                                return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                            }
                        }
                    }
                }

                /// <summary>
                /// ContentList declares Timebox, Team and Inactive with the same defaults as the
                /// same-named SchedulingList filters: Oid.Null.Token, none and "false".
                /// </summary>
                internal static class ContentList
                {
                    internal static class Filter
                    {
                        [ResolverName("Planning/IterationPlanning/ContentList/Filter/Timebox")]
                        internal static IFilterResolver Timebox(IFilterMeta filterMeta)
                        {
                            // The default is taken from the same Oid.Null.Token source as
                            // SchedulingList's Timebox, so both lists start from one shared
                            // default token.
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/ContentList/Filter/Timebox",
                                DefaultValue = Oid.Null.Token,
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Team here has no DefaultValue, matching SchedulingList's Team.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/ContentList/Filter/Team")]
                        internal static IFilterResolver Team(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/ContentList/Filter/Team",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// The "false" default matches SchedulingList's Inactive. Changing one does
                        /// not affect the other, because each method builds its own configuration.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/ContentList/Filter/Inactive")]
                        internal static IFilterResolver Inactive(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/ContentList/Filter/Inactive",
                                DefaultValue = "false",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }
                }

                /// <summary>
                /// IterationPlanning's TaskTestList has seven Filter resolvers and one SubQuery
                /// resolver. Closed is the only one that sets a default.
                /// </summary>
                internal static class TaskTestList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// Theme, Epic and Owner here have the same names and bodies as the three
                        /// resolvers declared in IterationTracking's TaskTestList, apart from the
                        /// IterationPlanning segment.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/Theme",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/Epic",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// This Owner sets no DefaultValue, unlike the MemberList Owner resolvers.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/Owner",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/Status")]
                        internal static IFilterResolver Status(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/Status",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// This is the only TaskTestList resolver with a default, the same "false"
                        /// used by the other Closed filters.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/Closed",
                                DefaultValue = "false",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// AssetType appears here and in TaskTestList.SubQuery.Filter. The two
                        /// names differ only in the SubQuery segment.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/AssetType")]
                        internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/AssetType",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// EffectiveAssetState sets no default, matching its SchedulingList
                        /// counterpart.
                        /// </summary>
                        [ResolverName("Planning/IterationPlanning/TaskTestList/Filter/EffectiveAssetState")]
                        internal static IFilterResolver EffectiveAssetState(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationPlanning/TaskTestList/Filter/EffectiveAssetState",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }

                    /// <summary>
                    /// This SubQuery group has the same shape as SchedulingList.SubQuery: one
                    /// AssetType resolver with no default.
                    /// </summary>
                    internal static class SubQuery
                    {
                        internal static class Filter
                        {
                            /// <summary>
                            /// The six-segment name keeps this resolver apart from the five-segment
                            /// TaskTestList/Filter/AssetType declared above.
                            /// </summary>
                            [ResolverName("Planning/IterationPlanning/TaskTestList/SubQuery/Filter/AssetType")]
                            internal static IFilterResolver AssetType(IFilterMeta filterMeta)
                            {
                                var profileConfig = new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/IterationPlanning/TaskTestList/SubQuery/Filter/AssetType",
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                            }
                        }
                    }
                }
            }

            internal static partial class IterationTracking
            {
                /// <summary>
                /// IterationTracking's MemberList repeats IterationPlanning's MemberList resolver
                /// for resolver, with the same defaults. Only the second path segment differs, so
                /// the tracking and planning variants resolve under separate names.
                /// </summary>
                internal static class MemberList
                {
                    internal static class Filter
                    {
                        /// <summary>
                        /// The name here must say IterationTracking, not IterationPlanning. Copying
                        /// the planning string unchanged would give this method the same name as
                        /// IterationPlanning.MemberList.Filter.MemberGroup.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/MemberList/Filter/MemberGroup")]
                        internal static IFilterResolver MemberGroup(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/MemberList/Filter/MemberGroup",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// The Owner default here is "false", the same as the planning MemberList
                        /// Owner.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/MemberList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/MemberList/Filter/Owner",
                                DefaultValue = "false",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }

                    internal static class SubQuery
                    {
                        internal static class Filter
                        {
                            /// <summary>
                            /// Theme with no default, matching
                            /// IterationPlanning.MemberList.SubQuery.Filter.Theme.
                            /// </summary>
                            [ResolverName("Planning/IterationTracking/MemberList/SubQuery/Filter/Theme")]
                            internal static IFilterResolver Theme(IFilterMeta filterMeta)
                            {
                                var profileConfig = new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/IterationTracking/MemberList/SubQuery/Filter/Theme",
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                            }

                            /// <summary>
                            /// Closed keeps the "false" default used by every Closed resolver in
                            /// this file.
                            /// </summary>
                            [ResolverName("Planning/IterationTracking/MemberList/SubQuery/Filter/Closed")]
                            internal static IFilterResolver Closed(IFilterMeta filterMeta)
                            {
                                var profileConfig = new ProfileValueResolver.Configuration
                                {
                                    Name = "Planning/IterationTracking/MemberList/SubQuery/Filter/Closed",
                                    DefaultValue = "false",
                                };
                                return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                            }
                        }
                    }
                }

                /// <summary>
                /// Like IterationPlanning.NoMemberList, this class holds only Theme and Closed,
                /// with Closed defaulting to "false".
                /// </summary>
                internal static class NoMemberList
                {
                    internal static class Filter
                    {
                        [ResolverName("Planning/IterationTracking/NoMemberList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/NoMemberList/Filter/Theme",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// This mirrors IterationPlanning.NoMemberList.Filter.Closed under the
                        /// IterationTracking prefix.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/NoMemberList/Filter/Closed")]
                        internal static IFilterResolver Closed(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/NoMemberList/Filter/Closed",
                                DefaultValue = "false",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }
                }

                internal static partial class TaskTestList
                {
                    internal static partial class Filter
                    {
                        /// <summary>
                        /// IterationTracking's TaskTestList declares only Theme, Epic and Owner
                        /// here, and none of them sets a default.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/Theme")]
                        internal static IFilterResolver Theme(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/TaskTestList/Filter/Theme",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// Epic has no default, the same as the Epic resolvers in SchedulingList
                        /// and IterationPlanning's TaskTestList.
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/Epic")]
                        internal static IFilterResolver Epic(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/TaskTestList/Filter/Epic",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }

                        /// <summary>
                        /// This Owner also sets no DefaultValue, so among the Owner resolvers only
                        /// the two under MemberList start from "false".
                        /// </summary>
                        [ResolverName("Planning/IterationTracking/TaskTestList/Filter/Owner")]
                        internal static IFilterResolver Owner(IFilterMeta filterMeta)
                        {
                            var profileConfig = new ProfileValueResolver.Configuration
                            {
                                Name = "Planning/IterationTracking/TaskTestList/Filter/Owner",
                            };
                            return Inject(new PendingProfileValueResolver(filterMeta, profileConfig));
                        }
                    }
                }
            }
        }
    }
}
