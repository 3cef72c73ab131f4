/*
 * Builds named filter resolvers for several views and popups, one static factory per filter
 * setting, each tagged with a ResolverName attribute that carries the same path string it writes
 * into its configuration's Name. Nearly every factory creates a ProfileValueResolver.Configuration
 * and wraps a new PendingProfileValueResolver. The two Epic Context factories instead create a
 * CalculatedResolver that points at Default.Context.Asset and an attribute token. Each call passes
 * the caller's filterMeta through unchanged and returns what Inject yields for the new resolver.
 * The nested static classes group the factories by the same segments that make up their path
 * strings.
 */
namespace ElviRa.Web.Util.Filters {
    using ElviRa.Web.Filters.Resolvers;
    using ElviRa.Web.Filters;

    internal static partial class ResolverManager {
        internal static partial class EpicMVR {
            internal static partial class Dependencies {
                internal static partial class Assign {
                    #region Dependencies
                    /// <summary>
                    /// The attribute text and the configuration Name are identical here and in
                    /// every other factory in this group, so renaming a resolver's path means
                    /// editing both literals in step.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependencies/Assign/IncludeClosed")]
                    public static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        // DefaultValue is the string "false", not a bool. All eight IncludeClosed
                        // factories set it this way, and no other factory here sets a DefaultValue
                        // at all.
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependencies/Assign/IncludeClosed", DefaultValue = "false" };
                        // The type argument of Inject matches the class of the object being
                        // constructed, as it does in every factory here. A fresh configuration and
                        // resolver are built on each call, so nothing is shared between two calls
                        // to this method.
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Unlike its sibling Dependencies, this class and its Assign class are not partial, so
            /// every member of EpicMVR.Dependants.Assign is declared in this one block.
            /// </summary>
            internal static class Dependants {
                internal static class Assign {
                    #region Dependants

                    /// <summary>
                    /// The path uses a Context segment even though the method sits in an Assign
                    /// class, so these strings cannot be derived from the class nesting and must be
                    /// read as written.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/Context/Scope")]
                    internal static IFilterResolver ContextScope(IFilterMeta filterMeta) {
                        // This is a calculated configuration rather than a profile value.
                        // CreateResolver is set to Default.Context.Asset, and
                        // AttributeDefinitionToken names the attribute this resolver is built for.
                        // ContextCategory below differs from this one only in its Name and token.
                        var configuration = new CalculatedResolver.Configuration {
                            Name = "EpicMVR/Dependants/Context/Scope",
                            CreateResolver = Default.Context.Asset,
                            AttributeDefinitionToken = "Epic.Scope"
                        };
                        // Inject is typed with CalculatedResolver here, in step with the
                        // constructor call. Only this factory and ContextCategory use that
                        // resolver class.
                        return Inject<CalculatedResolver>(new CalculatedResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Scope and Category each get three resolvers in this class, under Context,
                    /// User and Assign paths. Only the Context one is calculated; the User and
                    /// Assign ones are profile values.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/User/Scope")]
                    public static IFilterResolver UserScope(IFilterMeta filterMeta) {
                        // No DefaultValue is set, so it keeps whatever the Configuration type
                        // initialises it to, unlike the IncludeClosed settings.
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependants/User/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Declared public inside internal classes, so by C# accessibility rules this
                    /// method is still reachable only within the assembly, the same as its internal
                    /// neighbours.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/Assign/Scope")]
                    public static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependants/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Only this Epic group has a StrategicTheme setting. The Defect and TestSet
                    /// groups expose a plain Theme path instead.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/Assign/StrategicTheme")]
                    public static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependants/Assign/StrategicTheme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Mirrors ContextScope with the token "Epic.Category", so the pair stays
                    /// consistent only if both keep CreateResolver set to Default.Context.Asset.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/Context/Category")]
                    internal static IFilterResolver ContextCategory(IFilterMeta filterMeta) {
                        var configuration = new CalculatedResolver.Configuration {
                            Name = "EpicMVR/Dependants/Context/Category",
                            CreateResolver = Default.Context.Asset,
                            AttributeDefinitionToken = "Epic.Category"
                        };
                        return Inject<CalculatedResolver>(new CalculatedResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Paired with ContextCategory and Category as the User member of the Category
                    /// trio. The path string alone distinguishes it from the Assign variant, which
                    /// is built identically.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/User/Category")]
                    public static IFilterResolver UserCategory(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependants/User/Category" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("EpicMVR/Dependants/Assign/Category")]
                    public static IFilterResolver Category(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependants/Assign/Category" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Built exactly like EpicMVR.Dependencies.Assign.IncludeClosed apart from the
                    /// Dependants segment in its path, so the two settings are kept under separate
                    /// names.
                    /// </summary>
                    [ResolverName("EpicMVR/Dependants/Assign/IncludeClosed")]
                    public static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "EpicMVR/Dependants/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Six nested groups, each containing one Assign class. Every factory in them is internal
        /// and returns a PendingProfileValueResolver.
        /// </summary>
        internal static class DefectMVR {
            /// <summary>
            /// Dependants and Dependencies below expose the same four settings, Scope, Theme,
            /// AssetType and IncludeClosed, differing only in the second path segment.
            /// </summary>
            internal static class Dependants {
                internal static class Assign {
                    #region View on Defect
                    /// <summary>
                    /// A profile-value setting with no default; the Dependencies twin further down
                    /// uses the path "DefectMVR/Dependencies/Assign/Scope".
                    /// </summary>
                    [ResolverName("DefectMVR/Dependants/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependants/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/Dependants/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependants/Assign/Theme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/Dependants/Assign/AssetType")]
                    internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependants/Assign/AssetType" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Defaults to the string "false", matching every other IncludeClosed factory
                    /// in the file.
                    /// </summary>
                    [ResolverName("DefectMVR/Dependants/Assign/IncludeClosed")]
                    internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependants/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Same member set as Dependants above, and also the same set that TestSetMVR uses, so
            /// adding a setting to one of these groups does not add it to the others.
            /// </summary>
            internal static class Dependencies {
                internal static class Assign {
                    #region View on Defect
                    /// <summary>
                    /// Only the Dependencies segment in the path separates this from
                    /// DefectMVR.Dependants.Assign.Scope.
                    /// </summary>
                    [ResolverName("DefectMVR/Dependencies/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependencies/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/Dependencies/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependencies/Assign/Theme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/Dependencies/Assign/AssetType")]
                    internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependencies/Assign/AssetType" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/Dependencies/Assign/IncludeClosed")]
                    internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/Dependencies/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// This group and AffectedPrimaryWorkitems replace AssetType with Timebox, keeping
            /// Scope, Theme and IncludeClosed.
            /// </summary>
            internal static class AffectedByDefects {
                internal static class Assign {
                    #region on Defect
                    [ResolverName("DefectMVR/AffectedByDefects/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedByDefects/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// A Timebox setting appears only in AffectedByDefects and
                    /// AffectedPrimaryWorkitems in this file.
                    /// </summary>
                    [ResolverName("DefectMVR/AffectedByDefects/Assign/Timebox")]
                    internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedByDefects/Assign/Timebox" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/AffectedByDefects/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedByDefects/Assign/Theme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Like the other IncludeClosed factories, it supplies "false" as the fallback
                    /// text.
                    /// </summary>
                    [ResolverName("DefectMVR/AffectedByDefects/Assign/IncludeClosed")]
                    internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedByDefects/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Declares the same four settings as AffectedByDefects, in the same order and with the
            /// same configuration shape, under its own path prefix.
            /// </summary>
            internal static class AffectedPrimaryWorkitems {
                internal static class Assign {
                    #region AffectedPrimaryWorkitems

                    [ResolverName("DefectMVR/AffectedPrimaryWorkitems/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedPrimaryWorkitems/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Differs from AffectedByDefects.Assign.Timebox only in the second path
                    /// segment.
                    /// </summary>
                    [ResolverName("DefectMVR/AffectedPrimaryWorkitems/Assign/Timebox")]
                    internal static IFilterResolver Timebox(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedPrimaryWorkitems/Assign/Timebox" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/AffectedPrimaryWorkitems/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedPrimaryWorkitems/Assign/Theme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("DefectMVR/AffectedPrimaryWorkitems/Assign/IncludeClosed")]
                    internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/AffectedPrimaryWorkitems/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Holds a single BuildProject setting and no IncludeClosed, so this group has no
            /// "false" default anywhere.
            /// </summary>
            internal static class CompletesPrimaryWorkitems {
                internal static class Assign {
                    #region CompletesPrimaryWorkitems

                    /// <summary>
                    /// BuildProject appears only here and in FoundInBuildRuns, each under its own
                    /// path string.
                    /// </summary>
                    [ResolverName("DefectMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
                    internal static IFilterResolver BuildProject(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/CompletesPrimaryWorkitems/Assign/BuildProject" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Same single-setting shape as CompletesPrimaryWorkitems; the two are separate
            /// resolvers because their path strings differ.
            /// </summary>
            internal static class FoundInBuildRuns {
                internal static class Assign {
                    #region FoundInBuildRuns

                    [ResolverName("DefectMVR/FoundInBuildRuns/Assign/BuildProject")]
                    internal static IFilterResolver BuildProject(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "DefectMVR/FoundInBuildRuns/Assign/BuildProject" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Repeats DefectMVR's Dependants and Dependencies layout with the TestSetMVR prefix,
        /// including the "false" default on IncludeClosed.
        /// </summary>
        internal static class TestSetMVR {
            internal static class Dependants {
                internal static class Assign {
                    #region A resolver of TestSet my view
                    /// <summary>
                    /// A profile-value Scope under the TestSetMVR Dependants path; it sets no
                    /// default.
                    /// </summary>
                    [ResolverName("TestSetMVR/Dependants/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependants/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("TestSetMVR/Dependants/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependants/Assign/Theme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("TestSetMVR/Dependants/Assign/AssetType")]
                    internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependants/Assign/AssetType" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// Uses the same "false" string default as the Defect and Epic IncludeClosed
                    /// settings.
                    /// </summary>
                    [ResolverName("TestSetMVR/Dependants/Assign/IncludeClosed")]
                    internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependants/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Mirrors TestSetMVR.Dependants member for member; only the Dependencies segment in
            /// each string differs.
            /// </summary>
            internal static class Dependencies {
                internal static class Assign {
                    #region A resolver of TestSet my view
                    [ResolverName("TestSetMVR/Dependencies/Assign/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependencies/Assign/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("TestSetMVR/Dependencies/Assign/Theme")]
                    internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependencies/Assign/Theme" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    [ResolverName("TestSetMVR/Dependencies/Assign/AssetType")]
                    internal static IFilterResolver AssetType(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependencies/Assign/AssetType" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }

                    /// <summary>
                    /// The last IncludeClosed factory in the file, configured the same way as the
                    /// others.
                    /// </summary>
                    [ResolverName("TestSetMVR/Dependencies/Assign/IncludeClosed")]
                    internal static IFilterResolver IncludeClosed(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "TestSetMVR/Dependencies/Assign/IncludeClosed", DefaultValue = "false" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }
        }

        internal static partial class Popups {
            /// <summary>
            /// These three template-list classes each expose only a Scope setting, and their paths
            /// use a Filter segment where the view groups above use Assign.
            /// </summary>
            internal static class DefectTemplateList {
                internal static class Filter {
                    #region Popup DefectList
                    /// <summary>
                    /// A profile value with no default, built the same way as the view resolvers
                    /// but named under the Popups prefix.
                    /// </summary>
                    [ResolverName("Popups/DefectTemplateList/Filter/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "Popups/DefectTemplateList/Filter/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            internal static class StoryTemplateList {
                internal static class Filter {
                    #region Popup StoryList
                    /// <summary>
                    /// Identical in shape to the DefectTemplateList and EpicTemplateList Scope
                    /// factories; the path string is the only difference.
                    /// </summary>
                    [ResolverName("Popups/StoryTemplateList/Filter/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "Popups/StoryTemplateList/Filter/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }

            internal static class EpicTemplateList {
                internal static class Filter {
                    #region Popup EpicList
                    /// <summary>
                    /// Completes the set of three popup Scope resolvers, each held in its own
                    /// nested class so that the three same-named Scope methods do not collide.
                    /// </summary>
                    [ResolverName("Popups/EpicTemplateList/Filter/Scope")]
                    internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                        var configuration = new ProfileValueResolver.Configuration { Name = "Popups/EpicTemplateList/Filter/Scope" };
                        return Inject<PendingProfileValueResolver>(new PendingProfileValueResolver(filterMeta, configuration));
                    }
                    #endregion
                }
            }
        }
    }
}
