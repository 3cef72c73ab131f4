/*
 * Builds the milestone menu from edit, watch, unwatch and delete items, reading a
 * MilestoneActionMenuDto filled from the Milestone asset's attributes. Edit needs a state ordered
 * before Closed and no read-only flag, and delete follows IsDeletable. The inactivate and
 * reactivate items read dto flags that always return false, so they are never visible; they are
 * also absent from the menu's type list.
 */
using System;
using System.Collections.Generic;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    /// <summary>
    /// The dto is injected so that each listed item type can be built with this milestone's data.
    /// </summary>
    public class MilestoneActionMenu : ActionMenu
    {
        public MilestoneActionMenu(MilestoneActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new Type[]
        {
            typeof (MilestoneEditAction),
            typeof (MilestoneWatchAction),
            typeof (MilestoneUnwatchAction),
            typeof (MilestoneDeleteAction)
        };
    }

    /// <summary>
    /// Only the tagged properties carry attribute mappings; CheckInactivate and CheckReactivate are
    /// computed and always return false.
    /// </summary>
    [AssetType("Milestone")]
    public class MilestoneActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        public bool CheckInactivate { get { return false; } }

        public bool CheckReactivate { get { return false; } }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }

    public class MilestoneEditAction : IActionItem
    {
        private readonly MilestoneActionMenuDto _dto;

        public MilestoneEditAction(MilestoneActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            // Needs a state ordered before Closed and no read-only flag.
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditMilestone"; }
        }

        public string Tag
        {
            get { return "Link'Edit"; }
        }
    }

    /// <summary>
    /// Never visible, because MilestoneActionMenuDto.CheckInactivate always returns false.
    /// </summary>
    public class MilestoneInactivateAction : IActionItem
    {
        private readonly MilestoneActionMenuDto _dto;

        public MilestoneInactivateAction(MilestoneActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return _dto.CheckInactivate; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get { return "operation:Milestone.Inactivate"; }
        }

        public string Tag
        {
            get { return "Link'Inactivate'Milestone"; }
        }
    }

    /// <summary>
    /// Never visible, because MilestoneActionMenuDto.CheckReactivate always returns false.
    /// </summary>
    public class MilestoneReactivateAction : IActionItem
    {
        private readonly MilestoneActionMenuDto _dto;

        public MilestoneReactivateAction(MilestoneActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return _dto.CheckReactivate; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get { return "operation:Milestone.Reactivate"; }
        }

        public string Tag
        {
            get { return "Link'Reactivate'Milestone"; }
        }
    }

    /// <summary>
    /// Always shown; IsDeletable from the dto decides whether it can be clicked.
    /// </summary>
    public class MilestoneDeleteAction : IActionItem
    {
        private readonly MilestoneActionMenuDto _dto;

        public MilestoneDeleteAction(MilestoneActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return _dto.IsDeletable; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteMilestoneDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete"; }
        }
    }

    public class MilestoneWatchAction : IActionItem
    {
        private MilestoneActionMenuDto _dto;

        public MilestoneWatchAction(MilestoneActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Same rule as the epic watch item: the Message type must be visible and no
            // subscription may exist for this milestone's oid token.
            get { return Helper.ToAssetType("Message").IsVisible() && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag
        {
            get { return "Link'SubscribeToAsset'Milestone"; }
        }
    }

    public class MilestoneUnwatchAction : IActionItem
    {
        private MilestoneActionMenuDto _dto;

        public MilestoneUnwatchAction(MilestoneActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return Helper.ToAssetType("Message").IsVisible() && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag
        {
            get { return "Link'UnsubscribeFromAsset'Milestone"; }
        }
    }
}
