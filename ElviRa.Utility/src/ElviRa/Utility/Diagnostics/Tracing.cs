/*
 * Starts System.Diagnostics activities from two static sources, one for SQL client calls and one
 * for background work. SQL activities are named after the calling method and carry database tags
 * plus any caller tags. Root background activities detach from the ambient Activity.Current, link
 * back to it, and restore it on dispose. Every starter returns null when no listener wants the
 * activity, and callers get an IDisposable to end it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace ElviRa.Utility.Diagnostics {
    public static class Tracing {              
        public static readonly string AgilitySqlActivitySourceName = "agility.tracing.sql2k";
        public static readonly string AgilityBackgroundActivitySourceName = "agility.tracing.background";

        private static readonly ActivitySource SqlActivitySource = new ActivitySource(AgilitySqlActivitySourceName);
        private static readonly ActivitySource BackgroundActivitySource = new ActivitySource(AgilityBackgroundActivitySourceName);

        public static IDisposable StartSqlActivity(string database, string commandText, IEnumerable<KeyValuePair<string, object>> tags) {
            // Frame 1 is the direct caller, so a call from Shop.Repo.Load yields "Shop.Repo.Load".
            MethodBase stackFrameMethod = new StackFrame(1).GetMethod();
            string operationName = stackFrameMethod.DeclaringType.FullName + "." + stackFrameMethod.Name;

            List<KeyValuePair<string, object>> commonTags = new List<KeyValuePair<string, object>> {
                new KeyValuePair<string, object>("db.system", "mssql"),
                new KeyValuePair<string, object>("db.name", database),
                new KeyValuePair<string, object>("db.statement", commandText)
            };
            // Null tags are allowed and leave only the three database tags.
            if (tags != null) {
                commonTags.AddRange(tags);
            }

            return SqlActivitySource.StartActivity(ActivityKind.Client,
                tags: commonTags,
                name: operationName);
        }

        public static IDisposable StartBackgroundActivity(string name, IEnumerable<KeyValuePair<string, object>> tags = null) {
            return BackgroundActivitySource.StartActivity(ActivityKind.Internal,
                tags: tags,
                name: name);
        }

        public static IDisposable StartRootBackgroundActivity(string name, IEnumerable<KeyValuePair<string, object>> tags = null) {
            return StartRootActivity(BackgroundActivitySource, name, ActivityKind.Internal, tags: tags);
        }

        private static IDisposable StartRootActivity(ActivitySource source, string name, ActivityKind kind = ActivityKind.Internal, IEnumerable<KeyValuePair<string, object>> tags = null) {
            Activity previous = Activity.Current;
            // With no ambient activity, a default context already makes a root, so no wrapper is
            // needed.
            if (previous == null) {
                return source.StartActivity(name, kind, default(ActivityContext), tags: tags);
            } else {
                // Clearing Current first stops StartActivity from parenting the new activity under
                // previous; the link keeps the relation instead.
                Activity.Current = null;
                Activity activity = source.StartActivity(name, kind, default(ActivityContext), tags: tags, links: new[] { new ActivityLink(previous.Context) });
                // No listener sampled it, so the ambient activity is put back unchanged.
                if (activity == null) {
                    Activity.Current = previous;
                    return null;
                }
                return new OnDispose(() => {
                    activity.Dispose();
                    // Previous is restored only if it is still running, so a stopped activity
                    // never becomes Current again.
                    if (previous.Id != null && !previous.IsStopped) {
                        Activity.Current = previous;
                    }
                });
            }
        }
    }
}
