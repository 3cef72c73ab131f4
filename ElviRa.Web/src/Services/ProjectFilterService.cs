/*
 * Offers string-token filter settings that are read from and written through to the context
 * manager, so it holds no filter state of its own. Null tokens stand for "no filter": the getters
 * map a null Oid to null, and the Oid properties parse the tokens back. SingleLevelProjectMode
 * stores the inverse of the context's ScopeRollup flag. StrategicThemeFilter can only be read
 * here.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Services
{
    public class ProjectFilterService : IProjectFilterService
    {
        private readonly ElviRa.Meta.IMetaModel _meta;
        private readonly IContextManager _contextManager;

        public ProjectFilterService(ElviRa.Meta.IMetaModel meta, IContextManager contextManager)
        {
            _meta = meta;
            _contextManager = contextManager;
        }
        
        public void OnlyShowOpenProjects()
        {
            ShowClosedProjects = false;
        }

        public void ShowItemsFromChildProjects()
        {
            SingleLevelProjectMode = false;
        }

        public string ProgramFilter
        {
            get
            {
                var programFilterOid = _contextManager.ScopeLabelContext;
                // A null Oid is reported as a null string, and ProgramFilterApplied relies on that
                // mapping.
                return programFilterOid.IsNull ? null : programFilterOid.Token;
            }
            set
            {
                _contextManager.ScopeLabelContext = Oid.FromToken(value, _meta);
            }
        }

        public void DoNotFilterItemsOnProgram()
        {
            // Clears the program filter by passing null through Oid.FromToken in the setter.
            ProgramFilter = null;
        }

        public string ScheduleFilter
        {
            get
            {
                var scheduleFilterOid = _contextManager.UserSelectedSchedule;
                return scheduleFilterOid.IsNull ? null : scheduleFilterOid.Token;
            }
            set 
            {
                _contextManager.UserSelectedSchedule = Oid.FromToken(value, _meta); 
            }
        }

        public void DoNotFilterItemsOnSchedule()
        {
            ScheduleFilter = null;
        }

        public string StrategicThemeFilter
        {
            get
            {
                var strategicThemeFilterOid = _contextManager.UserSelectedStrategicTheme;
                return strategicThemeFilterOid.IsNull ? null : strategicThemeFilterOid.Token;
            }
        }

        public bool ShowClosedProjects
        {
            get { return _contextManager.ShowClosedProjects; }
            set { _contextManager.ShowClosedProjects = value; }
        }

        public bool SingleLevelProjectMode
        {
            // The value is stored inverted: setting SingleLevelProjectMode to true writes
            // ScopeRollup false, and ShowItemsFromChildProjects therefore turns rollup on.
            get { return !_contextManager.ScopeRollup; }
            set { _contextManager.ScopeRollup = !value; }
        }

        public bool ProgramFilterApplied
        {
            get { return ProgramFilter != null; }
        }

        public Oid ProgramFilterOid
        {
            get
            {
                var filterOid = Oid.Null;
                // The boolean result of TryFromToken is discarded, so the getter returns whatever
                // TryFromToken leaves in filterOid, including when no program filter is set.
                Oid.TryFromToken(ProgramFilter, _meta, out filterOid);

                return filterOid;
            }
        }

        public bool ScheduleFilterApplied
        {
            get { return ScheduleFilter != null; }
        }

        public Oid ScheduleFilterOid
        {
            get
            {
                var filterOid = Oid.Null;
                Oid.TryFromToken(ScheduleFilter, _meta, out filterOid);

                return filterOid;
            }
        }
    }
}
