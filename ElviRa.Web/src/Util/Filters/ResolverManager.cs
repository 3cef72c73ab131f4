/*
 * Builds a registry of filter resolver factories keyed by name and hands out resolvers by name.
 * The static constructor uses reflection over the executing assembly, including the nested static
 * classes here. It registers each static method tagged with ResolverNameAttribute under its
 * ProfilePath, and CreateResolver later looks up a name and calls that factory with the filter
 * metadata. Every tagged factory builds a new resolver holding a fixed value, a context value, a
 * profile value or a computed value, and passes it through Inject. Context values are wrapped in
 * delegates, so Global.ContextManager is read when the resolver asks for its value, not when the
 * factory runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ResolverManager {
        /// <summary>
        /// Maps each registered resolver name to its factory delegate; the static constructor is
        /// the only code here that writes it, and CreateResolver only reads it.
        /// </summary>
        private static readonly IDictionary<string, Func<IFilterMeta, IFilterResolver>> _resolverIndex;

        /// <summary>
        /// Runs once, before ResolverManager is first used. GetTypes returns nested classes such as
        /// Default.Context as separate types, so their static methods are inspected too, public or
        /// not. A repeated ProfilePath makes Dictionary.Add throw, and a tagged method whose
        /// signature differs from Func&lt;IFilterMeta, IFilterResolver&gt; makes CreateDelegate
        /// throw. Either exception escapes the type initializer, and after that every use of
        /// ResolverManager throws TypeInitializationException.
        /// </summary>
        static ResolverManager() {
            _resolverIndex = new Dictionary<string, Func<IFilterMeta, IFilterResolver>>();
            var types = Assembly.GetExecutingAssembly().GetTypes();
            var methods = types.SelectMany(type =>
                type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            );
            foreach(var method in methods) {
                // Untagged methods such as Inject and the query helpers return null here and are
                // skipped. GetCustomAttribute expects at most one such attribute per method, so
                // each registered name needs its own method; that is why MessageReceipt and
                // Publication each declare an AssetListContext.
                var attr = method.GetCustomAttribute<ResolverNameAttribute>();
                if(attr != null) {
                    var name = attr.ProfilePath;
                    // The key is the attribute string, not the method name, so renaming a method
                    // leaves its registration unchanged.
                    _resolverIndex.Add(name, (Func<IFilterMeta, IFilterResolver>)Delegate.CreateDelegate(typeof(Func<IFilterMeta, IFilterResolver>), method));
                }
            }
        }

        /// <summary>
        /// Passes the instance to UIFactory.Default.InjectDependencies and returns that same
        /// instance. This lets each factory end with new X(...).Inject() as a single expression.
        /// </summary>
        private static T Inject<T>(this T t) {
            UIFactory.Default.InjectDependencies(t);
            return t;
        }

        /// <summary>
        /// An unknown name returns null rather than throwing, so callers must check the result; a
        /// null name makes TryGetValue throw ArgumentNullException. The factory runs on every call,
        /// so two calls with "Default/AssetType/Story" return two separate resolvers that both hold
        /// "Story".
        /// </summary>
        internal static IFilterResolver CreateResolver(string name, IFilterMeta filterMeta) {
            Func<IFilterMeta, IFilterResolver> method;
            return _resolverIndex.TryGetValue(name, out method) ? method(filterMeta) : null;
        }

        /// <summary>
        /// Returns specialDefault only when value is not the "-" marker and, coerced to an Oid
        /// collection, contains Oid.Null; every other case yields "-". The "-" test runs first, so
        /// "-" itself never reaches Helper.Coerce.
        /// </summary>
        private static string IsUnassignedValueExist(string value, string specialDefault) {
            return value != "-" && ((Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, value)).Contains(Oid.Null) ? specialDefault : "-";
        }

        /// <summary>
        /// Takes the year from Global.Time.LocalNow and builds midnight of January 1 of that year.
        /// For any moment in year Y, the result is the string form of ElviRa.DB.DateTime for the
        /// start of year Y.
        /// </summary>
        private static string FirstDayOfThisYear() {
            var firstDayOfThisYear = new DateTime(Global.Time.LocalNow.Year, 1, 1);
            return new ElviRa.DB.DateTime(firstDayOfThisYear).ToString();
        }

        /// <summary>
        /// The value is capitalised "True", unlike the "true" of Default.True. Without a
        /// ResolverName attribute the constructor does not index this method, so CreateResolver
        /// cannot reach it by name.
        /// </summary>
        internal static IFilterResolver True(IFilterMeta filterMeta) {
            return new ReadOnlyValueResolver("True", "True").Inject();
        }

        /// <summary>
        /// Mirrors True with "False", and it is likewise absent from the index.
        /// </summary>
        internal static IFilterResolver False(IFilterMeta filterMeta) {
            return new ReadOnlyValueResolver("False", "False").Inject();
        }

        [ResolverName("ShowWeekends")]
        internal static IFilterResolver ShowWeekends(IFilterMeta filterMeta) {
            // DefaultValue is the lowercase string "false", matching Default/False rather than the
            // capitalised top-level False; AllowReset is switched off for this setting.
            var configuration = new ProfileValueResolver.Configuration {
                Name = "ShowWeekends",
                DefaultValue = "false",
                AllowReset = false
            };
            return new PendingProfileValueResolver(filterMeta, configuration).Inject();
        }

        [ResolverName("ByCount")]
        internal static IFilterResolver ByCount(IFilterMeta filterMeta) {
            // Same profile-backed shape as ShowWeekends under its own name, with default "false".
            var configuration = new ProfileValueResolver.Configuration {
                Name = "ByCount",
                DefaultValue = "false",
                AllowReset = false
            };
            return new PendingProfileValueResolver(filterMeta, configuration).Inject();
        }

        /// <summary>
        /// The nesting path mirrors the registered name, e.g.
        /// Default.AssetType.MultiValue.ThemeAndEpic is registered as
        /// "Default/AssetType/MultiValue/ThemeAndEpic". Only the attribute string counts for
        /// registration; the nesting just groups the code.
        /// </summary>
        internal static class Default {
            [ResolverName("Default/Iteration")]
            internal static IFilterResolver Iteration(IFilterMeta filterMeta) {
                // GetValue is a delegate, so the asset context token is read each time the
                // resolver calls it.
                var configuration = new LambdaResolver.Configuration { Name = "Default/Iteration", GetValue = () => Global.ContextManager.AssetContext.Token };
                return new LambdaResolver((configuration)).Inject();
            }

            [ResolverName("Default/Me")]
            internal static IFilterResolver Me(IFilterMeta filterMeta) {
                // "$Me" is stored as a literal string; nothing here expands it.
                return new ReadOnlyValueResolver("Default/Me", "$Me").Inject();
            }

            [ResolverName("Default/True")]
            internal static IFilterResolver True(IFilterMeta filterMeta) {
                return new ReadOnlyValueResolver("Default/True", "true").Inject();
            }

            [ResolverName("Default/False")]
            internal static IFilterResolver False(IFilterMeta filterMeta) {
                return new ReadOnlyValueResolver("Default/False", "false").Inject();
            }

            [ResolverName("Default/Null")]
            internal static IFilterResolver Null(IFilterMeta filterMeta) {
                // The value is whatever Token string Oid.Null produces.
                return new ReadOnlyValueResolver("Default/Null", Oid.Null.Token).Inject();
            }

            /// <summary>
            /// Some values here are comma-separated lists held as one string, e.g. ClosedOrDead
            /// yields "Closed,Dead".
            /// </summary>
            internal static class AssetState {
                [ResolverName("Default/AssetState/Closed")]
                internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetState/Closed", "Closed").Inject();
                }

                [ResolverName("Default/AssetState/Dead")]
                internal static IFilterResolver Dead(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetState/Dead", "Dead").Inject();
                }

                [ResolverName("Default/AssetState/Template")]
                internal static IFilterResolver Template(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetState/Template", "200").Inject();
                }

                [ResolverName("Default/AssetState/NullOrOpenOrClosed")]
                internal static IFilterResolver NullOrOpenOrClosed(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetState/NullOrOpenOrClosed", "NULL,Active,Closed").Inject();
                }

                [ResolverName("Default/AssetState/ClosedOrDead")]
                internal static IFilterResolver ClosedOrDead(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetState/ClosedOrDead", "Closed,Dead").Inject();
                }

                [ResolverName("Default/AssetState/Deleted")]
                internal static IFilterResolver Deleted(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetState/Deleted", "Deleted").Inject();
                }
            }

            /// <summary>
            /// Each method yields a single type name; combinations of types are in the nested
            /// MultiValue class.
            /// </summary>
            internal static class AssetType {
                [ResolverName("Default/AssetType/Theme")]
                internal static IFilterResolver Theme(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/Theme", "Theme").Inject();
                }

                [ResolverName("Default/AssetType/Story")]
                internal static IFilterResolver Story(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/Story", "Story").Inject();
                }

                [ResolverName("Default/AssetType/Epic")]
                internal static IFilterResolver Epic(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/Epic", "Epic").Inject();
                }

                [ResolverName("Default/AssetType/Defect")]
                internal static IFilterResolver Defect(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/Defect", "Defect").Inject();
                }

                [ResolverName("Default/AssetType/TestSet")]
                internal static IFilterResolver TestSet(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/TestSet", "TestSet").Inject();
                }

                [ResolverName("Default/AssetType/Task")]
                internal static IFilterResolver Task(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/Task", "Task").Inject();
                }

                [ResolverName("Default/AssetType/Test")]
                internal static IFilterResolver Test(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/AssetType/Test", "Test").Inject();
                }

                /// <summary>
                /// Each list is one string with no spaces. For example, PrimaryWorkitemAndTheme is
                /// the three-type PrimaryWorkitemTypes list plus ",Theme".
                /// </summary>
                internal static class MultiValue {
                    [ResolverName("Default/AssetType/MultiValue/ThemeAndEpic")]
                    internal static IFilterResolver ThemeAndEpic(IFilterMeta filterMeta) {
                        return new ReadOnlyValueResolver("Default/AssetType/MultiValue/ThemeAndEpic", "Theme,Epic").Inject();
                    }

                    [ResolverName("Default/AssetType/MultiValue/PrimaryWorkitemTypes")]
                    internal static IFilterResolver PrimaryWorkitemTypes(IFilterMeta filterMeta) {
                        return new ReadOnlyValueResolver("Default/AssetType/MultiValue/PrimaryWorkitemTypes", "Story,Defect,TestSet").Inject();
                    }

                    [ResolverName("Default/AssetType/MultiValue/StoryDefectTypes")]
                    internal static IFilterResolver StoryDefectTypes(IFilterMeta filterMeta) {
                        return new ReadOnlyValueResolver("Default/AssetType/MultiValue/StoryDefectTypes", "Story,Defect").Inject();
                    }

                    [ResolverName("Default/AssetType/MultiValue/TaskTest")]
                    internal static IFilterResolver TaskTest(IFilterMeta filterMeta) {
                        return new ReadOnlyValueResolver("Default/AssetType/MultiValue/TaskTest", "Task,Test").Inject();
                    }

                    [ResolverName("Default/AssetType/MultiValue/PrimaryWorkitemAndTheme")]
                    internal static IFilterResolver PrimaryWorkitemAndTheme(IFilterMeta filterMeta) {
                        return new ReadOnlyValueResolver("Default/AssetType/MultiValue/PrimaryWorkitemAndTheme", "Story,Defect,TestSet,Theme").Inject();
                    }

                    [ResolverName("Default/AssetType/MultiValue/PrimaryWorkitemAndEpic")]
                    internal static IFilterResolver PrimaryWorkitemAndEpic(IFilterMeta filterMeta) {
                        return new ReadOnlyValueResolver("Default/AssetType/MultiValue/PrimaryWorkitemAndEpic", "Story,Defect,TestSet,Epic").Inject();
                    }
                }
            }

            /// <summary>
            /// Each resolver wraps one Global.ContextManager property in a delegate and returns its
            /// Token, so the value follows whatever context is current when it is evaluated.
            /// </summary>
            internal static class Context {
                [ResolverName("Default/Context/Scope")]
                internal static IFilterResolver Scope(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/Scope", GetValue = () => Global.ContextManager.ScopeContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/PrimaryScope")]
                internal static IFilterResolver PrimaryScope(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/PrimaryScope", GetValue = () => Global.ContextManager.PrimaryScopeContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/ScopeLabel")]
                internal static IFilterResolver ScopeLabel(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/ScopeLabel", GetValue = () => Global.ContextManager.ScopeLabelContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/Schedule")]
                internal static IFilterResolver Schedule(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/Schedule", GetValue = () => Global.ContextManager.ScheduleContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/Asset")]
                internal static IFilterResolver Asset(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/Asset", GetValue = () => Global.ContextManager.AssetContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/CustomListContextOid")]
                internal static IFilterResolver CustomListContextOid(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/CustomListContextOid", GetValue = () => Global.ContextManager.CustomListContextOid.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/AssetListContext")]
                internal static IFilterResolver AssetListContext(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/AssetListContext", GetValue = () => Global.ContextManager.AssetListContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/Team")]
                internal static IFilterResolver Team(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Context/Team", GetValue = () => Global.ContextManager.Team.Token };
                    return new LambdaResolver(configuration).Inject();
                }

                [ResolverName("Default/Context/DefaultStrategicTheme")]
                internal static IFilterResolver StrategicTheme(IFilterMeta filterMeta) {
                    // Unlike its siblings, this tests IsNull first and yields "-" when no
                    // strategic theme is selected, the same no-value marker IsUnassignedValueExist
                    // uses.
                    var configuration = new LambdaResolver.Configuration {
                        Name = "Default/Context/DefaultStrategicTheme",
                        GetValue = () => Global.ContextManager.UserSelectedStrategicTheme.IsNull ? "-" : Global.ContextManager.UserSelectedStrategicTheme.Token
                    };
                    return new LambdaResolver(configuration).Inject();
                }
            }

            /// <summary>
            /// Same lookup as Default.Context.AssetListContext, registered under a separate name.
            /// </summary>
            internal static class MessageReceipt {
                [ResolverName("Default/MessageReceipt/AssetListContext")]
                internal static IFilterResolver AssetListContext(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/MessageReceipt/AssetListContext", GetValue = () => Global.ContextManager.AssetListContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }
            }

            internal static class Publication {
                [ResolverName("Default/Publication/AssetListContext")]
                internal static IFilterResolver AssetListContext(IFilterMeta filterMeta) {
                    var configuration = new LambdaResolver.Configuration { Name = "Default/Publication/AssetListContext", GetValue = () => Global.ContextManager.AssetListContext.Token };
                    return new LambdaResolver(configuration).Inject();
                }
            }

            /// <summary>
            /// Fixed state codes, passed through unchanged.
            /// </summary>
            internal static class TimeboxState {
                [ResolverName("Default/TimeboxState/Active")]
                internal static IFilterResolver Active(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/TimeboxState/Active", "ACTV").Inject();
                }

                [ResolverName("Default/TimeboxState/Closed")]
                internal static IFilterResolver Closed(IFilterMeta filterMeta) {
                    return new ReadOnlyValueResolver("Default/TimeboxState/Closed", "CLSD").Inject();
                }
            }

            internal static class Timebox {
                internal static class AssetState {
                    [ResolverName("Default/Timebox/AssetState/NotClosed")]
                    internal static IFilterResolver NotClosed(IFilterMeta filterMeta) {
                        // A three-item list held as one string.
                        return new ReadOnlyValueResolver("Default/Timebox/AssetState/NotClosed", "Active,Future,NULL").Inject();
                    }
                }
            }
        }

        internal static class MoveScope {
            [ResolverName("MoveScope/DefaultNewParent")]
            internal static IFilterResolver DefaultNewParent(IFilterMeta filterMeta) {
                // CalculatedResolver receives the Default.Context.Asset factory as a method group,
                // not a built resolver, together with the attribute token "Scope.Parent" and the
                // filter metadata.
                var configuration = new CalculatedResolver.Configuration {
                    Name = "MoveScope/DefaultNewParent",
                    CreateResolver = Default.Context.Asset,
                    AttributeDefinitionToken = "Scope.Parent"
                };
                return new CalculatedResolver(filterMeta, configuration).Inject();
            }
        }

        internal static partial class EpicDashboardTrend
        {
            [ResolverName("EpicDashboardTrend/Epic")]
            internal static IFilterResolver Epic(IFilterMeta filterMeta)
            {
                // Delegates to the asset-context factory, so the returned resolver carries the
                // name "Default/Context/Asset", not "EpicDashboardTrend/Epic".
                return Default.Context.Asset(filterMeta);
            }

            [ResolverName("EpicDashboardTrend/Scope")]
            internal static IFilterResolver Scope(IFilterMeta filterMeta)
            {
                // Only Name is set, so DefaultValue and AllowReset keep the defaults of the
                // Configuration type.
                var configuration = new ProfileValueResolver.Configuration {Name = "EpicDashboardTrend/Scope"};
                return new PendingProfileValueResolver(filterMeta, configuration).Inject();
            }

            [ResolverName("EpicDashboardTrend/StartDate")]
            internal static IFilterResolver StartDate(IFilterMeta filterMeta)
            {
                // Every evaluation runs the start-date query. When it finds no row, today's local
                // date is used, and either date is formatted with ToIsoString.
                var configuration = new LambdaResolver.Configuration {Name = "EpicDashboardTrend/StartDate", GetValue = () => (RetrieveStartDate() ?? Global.Time.LocalNow.Date).ToIsoString()};
                return new LambdaResolver(configuration).Inject();
            }
            
            /// <summary>
            /// Queries PrimaryWorkitem history with deleted items included, ordered by the
            /// "+Moment" token, with paging (0, 1), and selects only ChangeDate. The filter
            /// excludes AssetState 'Dead' and Estimate values of '0' or empty, and ties
            /// SuperAndUp:Epic to the $Epic placeholder.
            /// </summary>
            private static Query2 BuildStartDateQuery()
            {
                var context = ServiceLocator.Locator.Resolve<Config.IContextManager>();
                var meta = ServiceLocator.Locator.Resolve<Meta.IMetaModel>();
                var primaryWorkitem = meta.GetAssetType("PrimaryWorkitem");
                var query = new Query2(primaryWorkitem)
                {
                    ConsiderDeleted = true,
                    IsHistorical = true,
                    Paging = new Paging(0, 1),
                    OrderBy = OrderBy.FromToken("+Moment", primaryWorkitem)
                };
                query.Select("ChangeDate");
                query.Filter2.FromToken("AssetState!='Dead';Estimate!='0','';SuperAndUp:Epic=$Epic", primaryWorkitem);
                // $Epic is bound to the asset context as it is at build time, so the query is
                // rebuilt on every retrieval; a cached query would keep an earlier epic.
                query.FilterContext.Add("$Epic", context.AssetContext);
                return query;
            }

            private static DateTime? RetrieveStartDate()
            {
                var query = BuildStartDateQuery();
                var dataRetriever = ServiceLocator.Locator.Resolve<IDataRetriever>();
                var assets = dataRetriever.Retrieve(query).Assets;
                // Only the first returned asset is used. With no assets this returns null;
                // otherwise ChangeDate is converted through ElviRa.DB.DateTime, and .Date drops
                // the time, so a change at 14:30 yields midnight of that day.
                return assets.Count > 0 ? new ElviRa.DB.DateTime(assets[0].GetAttributeValue("ChangeDate")).ToDateTime().Date : null;
            }
        }
    }
}
