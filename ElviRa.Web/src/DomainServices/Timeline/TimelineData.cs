/*
 * Base for timeline data sources. It holds the context manager and config repository, and keeps
 * each member's personal TimelineConfig keyed by the subclass's TypeRealm and the filter context.
 * It also tracks a one-time first-view flag and enumerates whole weeks for velocity series.
 * Subclasses provide the items, scopes, gadget paths and realm.
 */
using ElviRa.Web.Filters;
using System;
using System.Collections.Generic;
using ElviRa.DocumentStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.DomainServices.Timeline
{
    public abstract class TimelineData : ITimelineData
    {
        protected readonly IContextManager ContextManager;
        private readonly IConfigRepository _configRepository;

        protected TimelineData(IContextManager contextManager, IConfigRepository configRepository)
        {
            ContextManager = contextManager;
            _configRepository = configRepository;
            // The filter metadata is resolved from the service locator on first use of FilterMeta,
            // not during construction.
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
        }

        protected readonly Lazy<IFilterMeta> _filterMeta;
        public virtual bool AllItemsAreReadOnly => false;
        private TimelineConfig _timelineConfig;

        public TimelineConfig Config
        {
            // Loaded once per instance and cached; when nothing is stored, a new default
            // TimelineConfig is used but not saved. The setter caches the value and writes it to
            // the repository at once.
            get => _timelineConfig ?? (_timelineConfig = _configRepository.RetrievePersonal<TimelineConfig>((int)ContextManager.MemberContext.Key, TypeRealm, RelevantContext) ?? new TimelineConfig());
            set
            {
                _timelineConfig = value;
                _configRepository.StorePersonal((int)ContextManager.MemberContext.Key, TypeRealm, RelevantContext, _timelineConfig);
            }
        }

        /// <summary>
        /// Config is keyed by the filter context when there is one, otherwise by the realm name.
        /// </summary>
        private string RelevantContext => FilterMeta.Context ?? TypeRealm;

        public abstract IEnumerable<EpicTimelineScope> GetTimelineScopeMarkers(string root = null);
        public abstract IEnumerable<string> Scopes { get; }
        public abstract string FilterPanelGadgetPath { get; }
        public abstract string ConfigPanelGadgetPath { get; }
        
        protected abstract string TypeRealm { get; }
        protected IFilterMeta FilterMeta => _filterMeta.Value;


        /// <summary>
        /// A missing flag counts as true and is immediately stored as false, so only the first call
        /// for a member and realm returns true.
        /// </summary>
        public bool IsFirstTimeView()
        {
            var firstTime =
                _configRepository.RetrievePersonal<bool?>((int)ContextManager.MemberContext.Key, TypeRealm, "FirstTimeView") ?? true;
            if (firstTime)
            {
                _configRepository.StorePersonal((int)ContextManager.MemberContext.Key, TypeRealm, "FirstTimeView", false);
            }
            return firstTime;
        }

        public abstract IEnumerable<TimelineItem> GetData(string root = null);

        /// <summary>
        /// Yields the number of weeks rounded up from the day count, each 7 days after the previous
        /// one. For example, 10 days gives (10 + 6) / 7 = 2 weeks (start and start + 7), 14 days
        /// also gives 2, and 0 days gives none.
        /// </summary>
        public static IEnumerable<DateTime> GetWeeks(DateTime start, DateTime end)
        {
            var span = Math.Abs((end - start).Days + 6) / 7;
            for (var i = 0; i < span; i++)
            {
                yield return start.AddDays(i * 7);
            }
        }
    }
}
