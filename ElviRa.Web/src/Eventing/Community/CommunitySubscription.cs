/*
 * Catch-up subscription that turns community, topic and attachment change events from the meta
 * stream into email notifications. The first milepost is the stream's current revision, so earlier
 * events are not replayed. Pending events are then fetched after the milepost's sequence in
 * batches of at most 50, and an event's revision becomes the next milepost. Matching events go to
 * the email generator method registered for their asset type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using ElviRa.EventStore;
using ElviRa.EventStore.MetaStream;
using ElviRa.Meta;
using ElviRa.Web;

namespace ElviRa.Web.Eventing.Community
{
    public class CommunitySubscription : ISyncCatchupSubscription<MetaEvent, CommunitySubscription.Milepost>
    {
        private const int MaxCount = 50;

        private readonly MetaStreamService _metaStreamService;
        private readonly IMetaModel _meta;
        /// <summary>
        /// Keys are asset type names from the event body; ProcessEvent ignores an event whose type
        /// has no entry.
        /// </summary>
        private readonly IDictionary<string, Action<Oid, bool, MetaChange, Oid, DateTime>> _actions;

        public string Name
        {
            get { return "CommunitySubscription"; }
        }

        public CommunitySubscription(MetaStreamService metaStreamService, CommunityEmailGenerator emailGenerator, IMetaModel meta)
        {
            _metaStreamService = metaStreamService;
            _meta = meta;

            _actions = new Dictionary<string, Action<Oid, bool, MetaChange, Oid, DateTime>>
                           {
                               {"Community", emailGenerator.OnCommunityChanged},
                               {"Topic", emailGenerator.OnTopicChanged},
                               {"Attachment", emailGenerator.OnAttachmentChanged}
                           };
        }

        public Milepost GetInitialMilepost()
        {
            return new Milepost
                       {
                           MaxSequence = _metaStreamService.GetCurrentRevision()
                       };
        }

        public Milepost GetNewMilepost(MetaEvent ev)
        {
            return new Milepost
                       {
                           MaxSequence = ev.StreamRevision
                       };
        }

        /// <summary>
        /// Skips events that are not Changed events, that concern other asset types, or that carry
        /// no changes. Only the first change is passed on, with the prior-change flag, the asset
        /// and member oids resolved from tokens, and the event timestamp.
        /// </summary>
        public void ProcessEvent(MetaEvent ev)
        {
            if (ev.Body.EventType != "Changed") return;
            if (!_actions.ContainsKey(ev.Body.AssetType)) return;

            var firstChange = ev.Body.Changes.FirstOrDefault();

            if (firstChange == null) return;

            var hasPriorChange = ev.Body.HasPrior;

            var assetOid = Oid.FromToken(ev.Body.Asset, _meta);
            var memberOid = Oid.FromToken(ev.Body.Member, _meta);
            var time = ev.Body.Timestamp;

            _actions[ev.Body.AssetType].Invoke(assetOid, hasPriorChange, firstChange, memberOid, time);            
        }

        public IEnumerable<MetaEvent> GetPendingEvents(Milepost mileposts)
        {
            return GetPendingEvents(mileposts.MaxSequence);
        }

        private IEnumerable<MetaEvent> GetPendingEvents(int startSeq)
        {
            return _metaStreamService.GetEventsAfter(startSeq, MaxCount);
        }

        public class Milepost
        {
            public int MaxSequence { get; set; }
        }
    }
}
