/*
 * Domain event hub: entries are published through one method, and subscribers attach to typed
 * events for scope, member, expression, invitation, attachment, epic, attribute, asset, data and
 * custom-field changes.
 */
using System;

namespace ElviRa.Eventing
{
    public interface IDomainEvents
    {
        void Publish(IEventEntry entry);
        event EventHandler<ScopeEventArgs> ScopeChangedScheme;
        event EventHandler<MemberEventArgs> MemberChanged;
        event EventHandler<ExpressionEventArgs> ExpressionChanged;
        event EventHandler<InvitedToSpaceEventArgs> InvitedToSpace;
        event EventHandler<DataChangedEventArgs> AttachmentChanged;
        event EventHandler<DataChangedEventArgs> EpicCreated;
        event EventHandler<AttributeAddedEventArgs> AttributeAdded;
        event EventHandler<AssetChangedEventArgs> AssetChanged;
        event EventHandler<DataChangedEventArgs> DataChanged;
        event EventHandler<CustomFieldChangedEventArgs> CustomFieldChanged;
    }
}
