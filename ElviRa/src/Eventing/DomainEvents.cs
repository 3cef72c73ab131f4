/*
 * Turns one queued entry into typed .NET events that subscribers attach to through the public
 * event fields. An EventEntry first tags the current New Relic transaction and OpenTelemetry span
 * with v1.* attributes. It then raises DataChanged and runs a series of checks that match the
 * event definition type and the asset's type against the types looked up in the constructor. An
 * InvitedToSpaceEvent instead tags the invited oids and raises InvitedToSpace. Every raise in one
 * Publish call passes the same list to SafelyInvoke, and a non-empty list ends in one
 * MultipleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Data;
using ElviRa.EventTracing;
using ElviRa.Meta;
using ElviRa.Meta.EventDefinitions;
using ElviRa.UnauthenticatedServices;
using ElviRa.Utility.Extensions;

namespace ElviRa.Eventing
{
    /// <summary>
    /// Converts each queued entry into typed domain events. One entry can raise several events, and
    /// a failing handler does not stop the others.
    /// </summary>
    public class DomainEvents : IDomainEvents
    {
        #region Constructor and Fields

        /// <summary>
        /// Used for the asset type lookups in the constructor, for the Scope.Scheme lookup in
        /// IsScopeChangedScheme, and passed to BackdoorServices for expression handlers.
        /// </summary>
        private readonly IMetaModel _meta;
        /// <summary>
        /// Only used to build the BackdoorServices instance handed to ExpressionChanged handlers.
        /// </summary>
        private readonly IDataStore _data;

        private readonly IAssetType _scopeType;
        private readonly IAssetType _memberType;
        private readonly IAssetType _expressionType;
        private readonly IAssetType _attachmentType;
        private readonly IAssetType _simpleAttributeDefinitionType;
        private readonly IAssetType _oneToManyRelationDefinitionType;
        /// <summary>
        /// Only checked against AssetCreated entries, so later changes to an epic do not match it.
        /// </summary>
        private readonly IAssetType _epicType;

        /// <summary>
        /// Both arguments are stored without checks, but meta is called straight away, so a null
        /// meta throws here rather than at Publish time.
        /// </summary>
        public DomainEvents(IMetaModel meta, IDataStore data)
        {
            _meta = meta;
            _data = data;

            // Asset types are looked up once here, and each entry is compared against them by
            // reference.
            _scopeType = _meta.GetAssetType("Scope");
            _memberType = _meta.GetAssetType("Member");
            _expressionType = _meta.GetAssetType("Expression");
            _attachmentType = _meta.GetAssetType("Attachment");
            _simpleAttributeDefinitionType = _meta.GetAssetType("SimpleAttributeDefinition");
            _oneToManyRelationDefinitionType = _meta.GetAssetType("OneToManyRelationDefinition");
            _epicType = _meta.GetAssetType("Epic");
        }

        #endregion Constructor and Fields

        #region IDomainEvents Members

        /// <summary>
        /// Handler exceptions are collected instead of thrown straight away, so every matching
        /// event still fires; they are rethrown together at the end.
        /// </summary>
        public void Publish(IEventEntry entry)
        {
            // A new list for each Publish call, so exceptions from one entry never spill into the
            // next.
            var caught = new List<Exception>();

            // A null entry matches neither pattern, so it publishes nothing and returns without
            // throwing.
            if (entry is EventEntry metaEvent)
            {
                PublishMetaEvents(metaEvent, caught);
            }
            // The checks are independent ifs rather than an else-if chain, so a type matching both
            // would publish both.
            if (entry is InvitedToSpaceEvent spaceEvent)
            {
                PublishInvitedToSpaceEvent(spaceEvent, caught);
            }

            // An entry of neither type publishes nothing and returns without error.
            if (caught.Any())
            {
                // Runs only after every check has had its turn; events that already reached their
                // handlers stay raised.
                throw new MultipleException(caught);
            }
        }

        /// <summary>
        /// Uses the same v1.instigator, v1.asset and v1.created keys as the invitation variant, so
        /// both kinds of entry tag the span alike. The span stores each value through ToString, so
        /// Created is recorded as text.
        /// </summary>
        private void EnrichContextForEventEntry(EventEntry metaEvent)
        {
            TelemetryTransactionTrace.AddContext("v1.instigator", metaEvent.Instigator);
            TelemetryTransactionTrace.AddContext("v1.asset", metaEvent.AssetOid);
            TelemetryTransactionTrace.AddContext("v1.created", metaEvent.Created);
            // Assumes the constructor's non-null check on EventDefinition, so Name can be read
            // directly.
            TelemetryTransactionTrace.AddContext("v1.eventdefinition", metaEvent.EventDefinition.Name);
            TelemetryTransactionTrace.AddContext("v1.previousaudit", metaEvent.PreviousAudit);
        }

        /// <summary>
        /// Shares three keys with the EventEntry variant, but records v1.invitedoids in place of
        /// the event definition and previous audit.
        /// </summary>
        private void EnrichContextForInvitedToSpaceEvent(InvitedToSpaceEvent metaEvent)
        {
            TelemetryTransactionTrace.AddContext("v1.instigator", metaEvent.Instigator);
            TelemetryTransactionTrace.AddContext("v1.asset", metaEvent.AssetOid);
            TelemetryTransactionTrace.AddContext("v1.created", metaEvent.Created);
            // Joins the invited oids with commas, so the value is a single attribute; an empty
            // list gives an empty join.
            TelemetryTransactionTrace.AddContext("v1.invitedoids", metaEvent.InvitedOids.Join(","));
        }

        /// <summary>
        /// Telemetry context is set before any handler runs, so it is in place even if a handler
        /// throws.
        /// </summary>
        private void PublishInvitedToSpaceEvent(InvitedToSpaceEvent spaceEvent, List<Exception> caught)
        {
            EnrichContextForInvitedToSpaceEvent(spaceEvent);
            // Instigator becomes the args' Inviter and AssetOid becomes Space, so subscribers see
            // different names for the same values.
            InvitedToSpace.SafelyInvoke(this, new InvitedToSpaceEventArgs(spaceEvent.Instigator, spaceEvent.AssetOid, spaceEvent.InvitedOids, spaceEvent.Created), caught);
        }

        /// <summary>
        /// DataChanged fires for every entry, before the more specific events.
        /// </summary>
        private void PublishMetaEvents(EventEntry metaEvent, List<Exception> caught)
        {
            EnrichContextForEventEntry(metaEvent);

            OnDataChanged(metaEvent, caught);

            // A direct cast, not "as": an AttributeAdded entry whose definition is another class
            // throws InvalidCastException here. That exception does not go through the caught list
            // and skips the checks below.
            if (IsAttributeAdded(metaEvent))
                OnAttributeAdded(metaEvent.Instigator, metaEvent.AssetOid, ((AttributeAddedEventDefinition)metaEvent.EventDefinition).RelevantAttribute, metaEvent.Created, caught);

            // Example: an AssetChanged entry on a Member asset raises DataChanged, then
            // AssetChanged, then MemberChanged, so three events fire in that order.
            if (IsAssetChanged(metaEvent))
                OnAssetChanged(metaEvent.Instigator, metaEvent.AssetOid, metaEvent.Created, caught);

            // An AssetChanged on a field definition asset fires both AssetChanged above and
            // CustomFieldChanged.
            if (IsCustomFieldChanged(metaEvent, _simpleAttributeDefinitionType, _oneToManyRelationDefinitionType))
                OnCustomFieldChanged(metaEvent, caught);

            // Only AttributeChanged entries can match here, so an AssetChanged on a Scope raises
            // AssetChanged but not ScopeChangedScheme.
            if (IsScopeChangedScheme(metaEvent))
                OnScopeChangedScheme(metaEvent.AssetOid, caught);

            if (IsMemberChanged(metaEvent))
                OnMemberChanged(metaEvent.AssetOid, caught);

            // Expression and Attachment changes also raise the general AssetChanged above, because
            // both checks require the AssetChanged type.
            if (IsExpressionChanged(metaEvent))
                OnExpressionChanged(metaEvent, caught);

            if (IsAttachmentChanged(metaEvent))
                OnAttachmentChanged(metaEvent, caught);

            // An AssetCreated entry on an epic raises DataChanged and EpicCreated only, since none
            // of the AssetChanged checks match it.
            if (IsEpicCreated(metaEvent))
                OnEpicCreated(metaEvent, caught);
        }

        /// <summary>
        /// The entry's definition is read without a null check; the comment on the Name read in
        /// EnrichContextForEventEntry covers the same assumption.
        /// </summary>
        private static bool IsAttributeAdded(EventEntry entry)
        {
            return entry.EventDefinition.Type == EventDefinitionType.AttributeAdded;
        }

        private static bool IsAssetChanged(EventEntry entry)
        {
            return entry.EventDefinition.Type == EventDefinitionType.AssetChanged;
        }

        /// <summary>
        /// True only for AssetChanged entries whose asset is a simple attribute or one-to-many
        /// relation definition.
        /// </summary>
        private static bool IsCustomFieldChanged(EventEntry entry, IAssetType simpleAttributeDefinitionType, IAssetType oneToManyRelationDefinitionType)
        {
            // The asset type is read before the AssetChanged test, so AssetOid is dereferenced
            // even for entries that fail it.
            var relevantAssetType = entry.AssetOid.AssetType;
            return IsAssetChanged(entry) && (relevantAssetType == simpleAttributeDefinitionType || relevantAssetType == oneToManyRelationDefinitionType);
        }

        #region event fire methods

        /// <summary>
        /// The who/what/when arguments are not passed on; the event args are empty.
        /// </summary>
        private void OnAssetChanged(Oid who, Oid what, DateTime when, List<Exception> caught)
        {
            AssetChanged.SafelyInvoke(this, new AssetChangedEventArgs(), caught);
        }

        private void OnCustomFieldChanged(EventEntry entry, List<Exception> caught)
        {
            // Subscribers get only the field definition's oid; the event type, instigator and time
            // are not passed on.
            CustomFieldChanged.SafelyInvoke(this, new CustomFieldChangedEventArgs
            {
                AssetOid = entry.AssetOid
            }, caught);
        }

        /// <summary>
        /// The instigator ("who") ends up in the args' MemberOid property.
        /// </summary>
        private void OnAttributeAdded(Oid who, Oid whatOid, IAttributeDefinition whatAttribute, DateTime when, List<Exception> caught)
        {
            AttributeAdded.SafelyInvoke(this, new AttributeAddedEventArgs(who, whatOid, whatAttribute, when), caught);
        }

        /// <summary>
        /// Matches only an AttributeChanged on a Scope whose changed attribute is Scope.Scheme.
        /// </summary>
        private bool IsScopeChangedScheme(EventEntry entry)
        {
            var relevantAssetType = entry.AssetOid.AssetType;

            if (entry.EventDefinition.Type == EventDefinitionType.AttributeChanged &&
                relevantAssetType == _scopeType)
            {
                // The "as" cast is not null-checked, so this relies on every AttributeChanged
                // definition being an AttributeChangedEventDefinition.
                var abstractEvent = entry.EventDefinition as AttributeChangedEventDefinition;
                // The Scope.Scheme definition is fetched from the meta model on every matching
                // entry rather than cached like the asset types.
                return abstractEvent.RelevantAttribute == _meta.GetAttributeDefinition("Scope.Scheme");
            }

            return false;
        }

        /// <summary>
        /// Handlers receive only the scope's oid, not the entry or its timestamp.
        /// </summary>
        public event EventHandler<ScopeEventArgs> ScopeChangedScheme;

        private void OnScopeChangedScheme(Oid assetOid, IList<Exception> caught)
        {
            ScopeChangedScheme.SafelyInvoke(this, new ScopeEventArgs(assetOid), caught);
        }

        private bool IsMemberChanged(EventEntry entry)
        {
            var relevantAssetType = entry.AssetOid.AssetType;
            // Same test as IsAttachmentChanged and IsExpressionChanged, differing only in the
            // asset type compared.
            return entry.EventDefinition.Type == EventDefinitionType.AssetChanged && relevantAssetType == _memberType;
        }

        public event EventHandler<MemberEventArgs> MemberChanged;

        private void OnMemberChanged(Oid assetOid, IList<Exception> caught)
        {
            MemberChanged.SafelyInvoke(this, new MemberEventArgs(assetOid), caught);
        }

        private bool IsExpressionChanged(EventEntry entry)
        {
            var relevantAssetType = entry.AssetOid.AssetType;

            return entry.EventDefinition.Type == EventDefinitionType.AssetChanged &&
                relevantAssetType == _expressionType;
        }

        public event EventHandler<ExpressionEventArgs> ExpressionChanged;

        private void OnExpressionChanged(EventEntry entry, IList<Exception> caught)
        {
            // A new services instance is created for every expression change and handed to the
            // handlers.
            IServices services = new BackdoorServices(_meta, _data);
            // All handlers of one ExpressionChanged raise share this single services instance.
            ExpressionChanged.SafelyInvoke(this, new ExpressionEventArgs(entry.AssetOid, services), caught);
        }

        public event EventHandler<AttributeAddedEventArgs> AttributeAdded;
        public event EventHandler<AssetChangedEventArgs> AssetChanged;
        public event EventHandler<CustomFieldChangedEventArgs> CustomFieldChanged;
        /// <summary>
        /// DataChanged, AttachmentChanged and EpicCreated share DataChangedEventArgs, so their
        /// handlers all receive the full entry.
        /// </summary>
        public event EventHandler<DataChangedEventArgs> DataChanged;
        public event EventHandler<InvitedToSpaceEventArgs> InvitedToSpace;
        public event EventHandler<DataChangedEventArgs> AttachmentChanged;
        public event EventHandler<DataChangedEventArgs> EpicCreated;

        private bool IsAttachmentChanged(EventEntry entry)
        {
            var relevantAssetType = entry.AssetOid.AssetType;

            return entry.EventDefinition.Type == EventDefinitionType.AssetChanged &&
                relevantAssetType == _attachmentType;
        }

        private void OnAttachmentChanged(EventEntry entry, IList<Exception> caught)
        {
            // Unlike AssetChanged, the whole entry is passed, so handlers can read its definition
            // and audit data.
            AttachmentChanged.SafelyInvoke(this, new DataChangedEventArgs(entry), caught);
        }

        private void OnDataChanged(EventEntry entry, List<Exception> caught)
        {
            DataChanged.SafelyInvoke(this, new DataChangedEventArgs(entry), caught);
        }

        /// <summary>
        /// Only creation counts here, not later changes to an epic.
        /// </summary>
        private bool IsEpicCreated(EventEntry entry)
        {
            var relevantAssetType = entry.AssetOid.AssetType;

            return entry.EventDefinition.Type == EventDefinitionType.AssetCreated &&
                relevantAssetType == _epicType;
        }

        private void OnEpicCreated(EventEntry entry, List<Exception> caught)
        {
            EpicCreated.SafelyInvoke(this, new DataChangedEventArgs(entry), caught);
        }

        #endregion event fire methods

        #endregion IDomainEvents Members
    }

    #region event handler args

    /// <summary>
    /// The only args type with a public setter; its value is set through an object initializer in
    /// OnCustomFieldChanged.
    /// </summary>
    public class CustomFieldChangedEventArgs : EventArgs
    {
        public Oid AssetOid { get; set; }
    }

    public class ScopeEventArgs : EventArgs
    {
        public Oid ScopeOid { get; private set; }

        public ScopeEventArgs(Oid scopeOid)
        {
            ScopeOid = scopeOid;
        }
    }

    public class MemberEventArgs : EventArgs
    {
        public Oid MemberOid { get; private set; }

        public MemberEventArgs(Oid memberOid)
        {
            MemberOid = memberOid;
        }
    }

    /// <summary>
    /// Carries no data, because OnAssetChanged builds it without passing on its who/what/when
    /// parameters.
    /// </summary>
    public class AssetChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// MemberOid holds the entry's instigator and AssetOid holds the asset that gained the
    /// attribute.
    /// </summary>
    public class AttributeAddedEventArgs : EventArgs
    {
        public Oid MemberOid { get; private set; }
        public Oid AssetOid { get; private set; }
        public IAttributeDefinition RelevantAttribute { get; private set; }
        public DateTime When { get; private set; }

        public AttributeAddedEventArgs(Oid memberOid, Oid assetOid, IAttributeDefinition relevantAttribute, DateTime when)
        {
            MemberOid = memberOid;
            AssetOid = assetOid;
            RelevantAttribute = relevantAttribute;
            When = when;
        }
    }

    /// <summary>
    /// Holds the entry itself, exposed read-only through Data; handlers reach all entry fields
    /// through it.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        private readonly EventEntry _data;

        public DataChangedEventArgs(EventEntry data)
        {
            _data = data;
        }

        public EventEntry Data
        {
            get { return _data; }
        }
    }

    /// <summary>
    /// Service is the BackdoorServices instance built in OnExpressionChanged from the publisher's
    /// meta model and data store.
    /// </summary>
    public class ExpressionEventArgs : EventArgs
    {
        public Oid ExpressionOid { get; private set; }
        public IServices Service { get; private set; }

        public ExpressionEventArgs(Oid expression, IServices service)
        {
            ExpressionOid = expression;
            Service = service;
        }
    }

    /// <summary>
    /// Filled from an InvitedToSpaceEvent: Inviter is its instigator, Space its asset oid and
    /// Invited its invited oid list.
    /// </summary>
    public class InvitedToSpaceEventArgs : EventArgs
    {
        public Oid Inviter { get; private set; }
        public Oid Space { get; private set; }
        public IEnumerable<Oid> Invited { get; private set; }
        public DateTime Created { get; private set; }

        public InvitedToSpaceEventArgs(Oid inviter, Oid space, IEnumerable<Oid> invited, DateTime created)
        {
            Inviter = inviter;
            Space = space;
            Invited = invited;
            Created = created;
        }
    }

    #endregion event handler args
}
