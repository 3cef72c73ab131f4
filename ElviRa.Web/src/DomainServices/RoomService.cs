/*
 * Holds the room queries shared by concrete room services, where T is the room type and subclasses
 * supply the default panels and the mascot attribute. Programs, schedules and scopes are filtered
 * by a project oid, and a blank project or the null oid token means every project the current
 * member belongs to. Room lists cover rooms the member takes part in or can reach through a scope.
 * The user's open panels are kept as JSON in the profile.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public abstract class RoomService<T> : IRoomService<T> where T : RoomDTO, new()
    {
        protected readonly IMappingBuilder _mapping;
        protected readonly IContextManager _contextManager;
        protected readonly IProfile _userProfile;
        protected readonly IMetaModel _meta;
        protected readonly IServices _services;

        protected RoomService(IMappingBuilder mapping, IContextManager contextManager, IProfile userProfile,
                              IMetaModel meta, IServices services)
        {
            _mapping = mapping;
            _contextManager = contextManager;
            _userProfile = userProfile;
            _meta = meta;
            _services = services;
        }

        protected abstract IEnumerable DefaultActivePanels { get; }
        protected abstract IAttributeDefinition Mascot { get; }

        private IMapping<Program> ProgramsQuery(string project, bool showClosed)
        {
            // Closed programs are always excluded; showClosed only decides whether closed scopes
            // may link a program to the project. For all projects, a program qualifies if a linked
            // scope has the current member as a member. Otherwise it qualifies when a linked
            // scope's ParentMeAndUp contains project, meaning the scope is the project or lies
            // below it.
            var query = _mapping.For<Program>().WhereNotClosed().OrderBy("Name");

            if (IsAllProjects(project))
                query.WhereExists(showClosed ? "Scopes[Members.IsSelf='true']"
                                             : "Scopes[AssetState!='Closed';Members.IsSelf='true']");
            else
                query.Where(showClosed ? "Scopes.ParentMeAndUp" : "Scopes[AssetState!='Closed'].ParentMeAndUp", project);

            return query;
        }

        private IMapping<Schedule> ScheduleQuery(string project, bool showClosed)
        {
            // Uses the same selection as ProgramsQuery, but through the ScheduledScopes relation.
            var query = _mapping.For<Schedule>().WhereNotClosed().OrderBy("Name");

            if (IsAllProjects(project))
                query.WhereExists(showClosed ? "ScheduledScopes[Members.IsSelf='true']"
                                             : "ScheduledScopes[AssetState!='Closed';Members.IsSelf='true']");
            else
                query.Where(showClosed ? "ScheduledScopes.ParentMeAndUp" : "ScheduledScopes[AssetState!='Closed'].ParentMeAndUp", project);

            return query;
        }

        public IList<Program> LoadPrograms(string project, bool showClosed)
        {
            return ProgramsQuery(project, showClosed).Retrieve();
        }

        public Program LoadProgram(string project, bool showClosed, string program)
        {
            return ProgramsQuery(project, showClosed).Retrieve(program);
        }

        public IList<Schedule> LoadSchedules(string project, bool showClosed)
        {
            return ScheduleQuery(project, showClosed).Retrieve();
        }

        public Schedule LoadSchedule(string project, bool showClosed, string schedule)
        {
            return ScheduleQuery(project, showClosed).Retrieve(schedule);
        }

        public IList<StrategicTheme> LoadStrategicThemes(string project, bool showClosed)
        {
            var query = _mapping.For<StrategicTheme>().WhereNotClosed().OrderBy("Name");

            return query.Retrieve();
        }

        public Scope LoadScope(string scopeOid)
        {
            return _mapping.For<Scope>().Retrieve(scopeOid);
        }

        public IList<Scope> LoadScopes(string project, string schedule, string program)
        {
            var query = _mapping.For<Scope>().WhereNotClosed();
            query.Where("ParentMeAndUp", project);
            // The program and schedule filters are added only when TryToOid yields an oid other
            // than Oid.Null; otherwise the results are not narrowed by that argument.
            if (Helper.TryToOid(program) != Oid.Null)
                query.Where("ParentMeAndUp.ScopeLabels", program);
            if (Helper.TryToOid(schedule) != Oid.Null)
                query.Where("Schedule", schedule);
            // Scopes are arranged as a tree by Parent, and each item's Indent is set to its depth
            // so the list can be shown nested.
            query.TreeBy(
                "Parent",
                false,
                (item, parent, depth) => item.Indent = depth
            ).OrderBy("Name");

            return query.Retrieve();
        }

        public IList<RoomMember> GetParticipantsList()
        {
            // The logged-in member is listed first, then everyone else by nickname.
            return _mapping.For<RoomMember>()
                .Where("ParticipatesIn", _contextManager.RoomContext)
                .OrderBy("IsSelf", Order.Descending)
                .OrderBy("Nickname")
                .Retrieve();
        }

        public IReadOnlyList<T> GetMyRooms(int? limit = null)
        {
            var myRoomsMapping = _mapping.For<T>().Where("Participants", _services.LoggedIn.Token).OrderBy("Name");

            // A null limit returns every room; a value of n asks for the first n rooms by name,
            // starting at offset 0.
            if (limit != null)
            {
                myRoomsMapping = myRoomsMapping.Paging(0, limit.Value);
            }

            return myRoomsMapping.Retrieve().ToList();
        }

        public IReadOnlyList<T> GetAllRooms()
        {
            // A room qualifies when its scope, or any scope below it, has the logged-in member as
            // a member.
            return _mapping.For<T>()
                .Where("Scope.ChildrenMeAndDown.Members", _services.LoggedIn.Token)
                .OrderBy("Name")
                .Retrieve().ToList();
        }

        public T GetRoom(string oidToken)
        {
            return _mapping.For<T>().Retrieve(oidToken);
        }

        public IEnumerable GetActivePanels()
        {
            // Stored JSON wins over DefaultActivePanels. If the JSON parses to something that is
            // not enumerable, the as cast yields null.
            return !ActivePanelsJson.IsBlank() ? Json.Default.Parse(ActivePanelsJson) as IEnumerable : DefaultActivePanels;
        }

        public void SetActivePanels(IEnumerable<string> activePanels)
        {
            // A null list leaves the stored panels unchanged rather than clearing them.
            if (activePanels == null) return;
            ActivePanelsJson = Json.Serialize(activePanels);
        }

        private string ActivePanelsJson
        {
            get { return _userProfile["ActivePanels"].Value; }
            set { _userProfile["ActivePanels"].Value = value; }
        }

        private static bool IsAllProjects(string project)
        {
            // A null project and Oid.Null.Token both count as all projects, as does any value that
            // HasValue rejects.
            return !project.HasValue() || project == Oid.Null.Token;
        }

        public virtual void AssignMascot(Oid roomOid, string imageOidToken)
        {
            // As with the other edits here, the room is not loaded; only the mascot attribute is
            // set before saving.
            var room = new StandardAsset(roomOid);
            room.SetAttributeValue(Mascot, imageOidToken);
            _services.Save(room);
        }

        public string GetCustomerNameFromOid(string defaultCustomerOid)
        {
            const string attrName = "Name";
            string customerName;

            var customerOid = Helper.ToOid(defaultCustomerOid);
            if (customerOid.IsNull) return string.Empty;

            var query = new Query2(customerOid);
            query.Select(attrName);

            var res = _services.Retrieve(query);
            // Any count other than exactly one asset, such as none found, gives an empty name,
            // just as a null oid does above.
            if (res.Assets.Count == 1)
            {
                customerName = res.Assets[0].GetAttributeValue(attrName).ToString();
            }
            else
            {
                customerName = string.Empty;
            }

            return customerName;
        }
    }
}
