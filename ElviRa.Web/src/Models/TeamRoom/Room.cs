/*
 * Loads and holds the context of the current room. RoomInfoService reads a RoomDTO by oid, turns
 * its project, schedule, program, team and strategic theme fields into oids, and asks the scope
 * context resolver for the full scope set. Room keeps the resulting RoomInfo and loads a new one
 * when ChangeRoom receives a different oid. Its context properties read the loaded info directly,
 * so they need a room loaded first, while Oid, OidToken, HasSignificance and ProfileKey also
 * answer when none is.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Models.TeamRoom
{
    /// <summary>
    /// The setters are internal, so RoomInfoService fills the info and outside callers only read
    /// it.
    /// </summary>
    public class RoomInfo : IRoomInfo
    {
        public Oid Oid { get; internal set; }

        public string OidToken
        {
            // Derived from Oid on every read, so Oid must be set first.
            get { return Oid.Token; }
        }

        public OidCollection ScopeContext { get; internal set; }

        public Oid PrimaryScopeContext { get; internal set; }
        
        public Oid ScheduleContext { get; internal set; }
        
        public Oid ProgramContext { get; internal set; }

        public Oid StrategicThemeContext { get; internal set; }

        public Oid TeamContext { get; internal set; }

        public bool FilterByTeam { get; internal set; }
    }

    public class RoomInfoService : IRoomInfoService
    {
        private readonly ElviRa.Web.Persistence.IDatabase _database;
        private readonly Config.IScopeContextResolver _scopeContextResolver;

        public RoomInfoService(ElviRa.Web.Persistence.IDatabase database, Config.IScopeContextResolver scopeContextResolver)
        {
            _database = database;
            _scopeContextResolver = scopeContextResolver;
        }

        /// <summary>
        /// A null oid returns null without touching the database. Otherwise the room is fetched by
        /// its token and converted.
        /// </summary>
        public IRoomInfo Load(Oid oid)
        {
            if (oid.IsNull)
            {
                return null;
            }

            var dto = _database.FindById<RoomDTO>(oid.Token);
            return ConvertToInfo(dto);
        }

        /// <summary>
        /// The room's own token goes through ToOid, while each context field goes through TryToOid.
        /// The team context is taken from TeamThatIsNotClosed.
        /// </summary>
        private IRoomInfo ConvertToInfo(RoomDTO dto)
        {
            var oid = Helper.ToOid(dto.OidToken);
            var info = new RoomInfo
            {
                Oid = oid,
                PrimaryScopeContext = Helper.TryToOid(dto.Project),
                ScheduleContext = Helper.TryToOid(dto.Schedule),
                ProgramContext = Helper.TryToOid(dto.Program),
                TeamContext = Helper.TryToOid(dto.TeamThatIsNotClosed),
                FilterByTeam = dto.FilterByTeam,
                StrategicThemeContext = Helper.TryToOid(dto.StrategicTheme)
            };

            // This runs after the initializer because it needs the parsed primary scope, program
            // and schedule oids. The room oid is passed along with two false flags, and the
            // returned assets become an OidCollection.
            info.ScopeContext = _scopeContextResolver.QueryScopeContextAssets(info.PrimaryScopeContext, info.ProgramContext, info.ScheduleContext, oid, false, false).AsOidCollection();

            return info;
        }
    }

    public class Room : IRoom, IProfileKeyProvider
    {
        private readonly IRoomInfoService _infoService;
        /// <summary>
        /// Stays null until ChangeRoom loads a room, and becomes null again when Load receives a
        /// null oid.
        /// </summary>
        private IRoomInfo _info;

        public Room(IRoomInfoService infoService)
        {
            _infoService = infoService;
        }

        public Oid Oid
        {
            // Falls back to Oid.Null when no room is loaded, so this property never reads a
            // missing info.
            get { return _info == null ? Oid.Null : _info.Oid; }
        }

        public string OidToken
        {
            get { return Oid.Token; }
        }

        /// <summary>
        /// Accepts any value TryToOid can read. A null result, or the oid already loaded, leaves
        /// the current room as it is, so repeating the same room skips the database.
        /// </summary>
        public void ChangeRoom(object newRoom)
        {
            var oid = Helper.TryToOid(newRoom);
            if (!oid.IsNull && oid != Oid)
            {
                ChangeRoom(oid);
            }
        }

        /// <summary>
        /// Reloads even when the oid is the current one, and a null oid clears the room because
        /// Load returns null.
        /// </summary>
        public void ChangeRoom(Oid oid)
        {
            _info = _infoService.Load(oid);
        }

        /// <summary>
        /// Reads _info without a null check, and the same holds for every context property below.
        /// </summary>
        public OidCollection ScopeContext
        {
            get { return _info.ScopeContext; }
        }

        public Oid PrimaryScopeContext
        {
            get { return _info.PrimaryScopeContext; }
        }

        public Oid ScheduleContext
        {
            get { return _info.ScheduleContext; }
        }

        public Oid StrategicThemeContext
        {
            get { return _info.StrategicThemeContext; }
        }

        public Oid ProgramContext
        {
            get { return _info.ProgramContext; }
        }

        public Oid TeamContext
        {
            get { return _info.TeamContext; }
        }

        public bool FilterByTeam
        {
            get { return _info.FilterByTeam; }
        }

        /// <summary>
        /// False while no room is loaded, so callers can check it before reading the context
        /// properties.
        /// </summary>
        public bool HasSignificance
        {
            get { return _info != null; }
        }

        /// <summary>
        /// The room's oid token serves as the profile key, and it is the Oid.Null token when no
        /// room is loaded.
        /// </summary>
        public string ProfileKey
        {
            get { return OidToken; }
        }
    }
}
