/*
 * Collects conversation-stream options and applies them to a retrieval mapping in Modify. The
 * fluent filter and search methods each queue a transform closure rather than touching a mapping.
 * Modify first applies the mine filter and descending sort on the latest expression time, then the
 * before or since bound. It then replays the queued transforms in the order they were added.
 * If(false) hands back a SkippingStreamRequest wrapping this request. Services are resolved lazily
 * from the locator unless they are assigned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Models
{
    public class StreamRequest<T> : IStreamRequest<T>, IIntermediateStreamRequest<T> where T : new()
    {
        /// <summary>
        /// Anchored at the start, this matches a word, a hyphen and digits, and captures the
        /// digits. Search uses it to reduce a leading asset number to its number.
        /// </summary>
        private readonly Regex _assetNumberRegex = new("^\\w+-(\\d+)", RegexOptions.Compiled);
        private IServices _services;
        private IOidBuilder _oidBuilder;
        private IRoomInfoService _roomInfoService;

        /// <summary>
        /// One entry per filter or search call. Modify runs them after its own steps, in insertion
        /// order.
        /// </summary>
        readonly IList<Action<IMapping<T>>> _transforms = new List<Action<IMapping<T>>>();

        public IServices Services
        {
            // Resolved from the locator on first read unless a value was set earlier. The private
            // getter means only this class reads it.
            private get { return _services ??= Locator.Resolve<IServices>(); }
            set { _services = value; }
        }

        public IOidBuilder OidBuilder
        {
            private get {return _oidBuilder ??= Locator.Resolve<IOidBuilder>(); } 
            set { _oidBuilder = value; }
        }

        public IRoomInfoService RoomInfoService
        {
            private get { return _roomInfoService ??= Locator.Resolve<IRoomInfoService>(); }
            set { _roomInfoService = value; }
        }

        public DateTime? before { get; set; }
        public DateTime? since { get; set; }
        public int? start { get; set; }
        public int? count { get; set; }
        public bool is_in_my_stream { get; set; }
        public bool needTotal { get; set; }
        public bool only_mine { get; set; }

        public IStreamRequest<T> InSpace(params string[] oidTokens)
        {
            return Filter("ExpressionSpace", oidTokens);
        }

        public IStreamRequest<T> InTeamRoom(string oidToken)
        {
            // The room is loaded when this method is called, not when the transform runs. The
            // closure captures the loaded room info.
            Oid oid = Helper.ToOid(oidToken);
            var tri = RoomInfoService.Load(oid);

            Action<IMapping<T>> transform = map =>
                                                {
                                                    // Gated by the room's FilterByTeam flag through
                                                    // map.If. $Team is bound to the room's team context.
                                                    // The filter then ORs two terms: a workitem of that
                                                    // team mentioned in the conversation falls in the
                                                    // room's scope, or the conversation's Room is this
                                                    // room.
                                                    map.If(tri.FilterByTeam)
                                                        .WithFilterContext("$Team", tri.TeamContext)
                                                        .Where(filter =>
                                                               {
                                                                   filter.OrWhere("ContainedExpressions.Mentions:Workitem[Team=$Team].Scope", tri.ScopeContext).OrWhere("Room", oid);
                                                               });
                                                };

            _transforms.Add(transform);
            return this;
        }

        public IStreamRequest<T> InPlanningRoom(string oidToken)
        {
            Oid oid = Helper.ToOid(oidToken);
            var planningRoom = RoomInfoService.Load(oid);

            Action<IMapping<T>> transform = map =>
                                                {
                                                    // There is no team gate here. A conversation matches
                                                    // when an epic mentioned in it is in the planning
                                                    // room's scope, or when it belongs to the room.
                                                    map.Where(filter =>
                                                    {
                                                        filter.OrWhere("ContainedExpressions.Mentions:Epic.Scope", planningRoom.ScopeContext).OrWhere("Room", oid);
                                                    });
                                                };

            _transforms.Add(transform);
            return this;
        }

        /// <summary>
        /// A post is matched as a non-member mention, so this is the same filter as Mentions.
        /// </summary>
        public IStreamRequest<T> InPost(string oidToken)
        {
            return Mentions(oidToken);
        }

        public IStreamRequest<T> AuthoredBy(params string[] oidTokens)
        {
            // Matches the author of the conversation's topic. Involving covers the authors of all
            // contained expressions.
            return Filter("Topic.Author", oidTokens);
        }

        public IStreamRequest<T> Mentions(params string[] oidTokens)
        {
            // The asset-type filter limits matching to mentions of non-member assets.
            return Filter("ContainedExpressions.Mentions[AssetType!='Member']", oidTokens);
        }

        public IStreamRequest<T> Involving(params string[] oidTokens)
        {
            // Each token adds two OR terms: it appears as an author of a contained expression, or
            // in any of its mentions, members included. Tokens are converted inside the closure
            // each time it runs.
            var oids = oidTokens.Select(t => Helper.ToOid(t));

            Action<IMapping<T>> transform = map => map.Where(filter => oids.ForEach(token =>
            filter.OrWhere("ContainedExpressions.Author", token)
                .OrWhere("ContainedExpressions.Mentions", token)));

            _transforms.Add(transform);
            return this;
        }

        public IStreamRequest<T> InConversationContainingExpression(params string[] oidTokens)
        {
            var oids = oidTokens.Select(t => Helper.ToOid(t));

            // One OR term per token, matching conversations whose contained expressions include
            // that expression.
            Action<IMapping<T>> transform = map => map.Where(filter =>
              oids.ForEach(token =>
                                  filter.OrWhere("ContainedExpressions", token)));

            _transforms.Add(transform);
            return this;
        }

        public IStreamRequest<T> Search(string query)
        {
            // Example: "S-1234 login-page" first becomes "1234 login-page" and then "1234 login
            // page". Only a number at the very start is rewritten.
            query = _assetNumberRegex.Replace(query, "$1").Replace('-', ' ');

            Action<IMapping<T>> transform = map =>
                                            {
                                                // Full-text search over the content of every
                                                // expression in the conversation.
                                                map.Find(new[] { "Conversation.ContainedExpressions.Content" },
                                                         query);
                                            };

            _transforms.Add(transform);

            // Holds the rewritten query, not the caller's original text.
            SearchTerm = query;
            return this;
        }

        public string SearchTerm { get; set; }

        public IIntermediateStreamRequest<T> If(bool condition)
        {
            return condition ? this : new SkippingStreamRequest<T>(this);
        }

        /// <summary>
        /// Puts one OR term per token on the given attribute, all inside a single Where, so the
        /// tokens combine with each other by OR. An empty token list adds no terms to that Where.
        /// </summary>
        private StreamRequest<T> Filter(string attributeName, IEnumerable<string> oidTokens)
        {
            var oids = oidTokens.Select(t => Helper.ToOid(t));

            Action<IMapping<T>> transform = map => map.Where(filter => oids.ForEach(token => filter.OrWhere(attributeName, token)));

            _transforms.Add(transform);
            return this;
        }

        private Action<IMappingFilter<T>> IsMine()
        {
            // The logged-in member is read when Modify runs, not when MyStream or OnlyMine is
            // called.
            var me = Services.LoggedIn;
            return mapping => mapping.OrWhere("Participants", me);
        }

        /// <summary>
        /// convert Request to retrieval call by switching its configuration
        /// uses "double dispatching" design pattern http://sourcemaking.com/design_patterns/visitor 
        /// </summary>
        public void Modify(IMapping<T> mapping)
        {
            // Either flag brings in the participant filter. The descending order on the latest
            // expression time is chained behind the same If.
            mapping.If(is_in_my_stream || only_mine)
                .Where(IsMine())
                .OrderBy(ThreadedSortAttribute, Order.Descending);

            // If before is set, since is ignored. Both bounds compare against the conversation's
            // latest expression time.
            if (before != null)
                mapping.WhereLess(ThreadedSortAttribute, before.Value);
            else if (since != null)
                mapping.WhereMore(ThreadedSortAttribute, since.Value);

            // The queued transforms run last, in the order their methods were called on this
            // request.
            _transforms.ForEach(t => t(mapping));
        }

        /// <summary>
        /// The maximum AuthoredAt over the contained expressions, which is the conversation's most
        /// recent expression time. It is used both for sorting and for the before and since bounds.
        /// </summary>
        private const string ThreadedSortAttribute = "ContainedExpressions.AuthoredAt.@MaxDate";

        /// <summary>
        /// This only sets the flag. The filter is built in Modify, so the call can come before or
        /// after the other fluent calls.
        /// </summary>
        public IStreamRequest<T> MyStream()
        {
            is_in_my_stream = true;
            return this;
        }

        public IStreamRequest<T> OnlyMine()
        {
            only_mine = true;
            return this;
        }
    }
}
