/*
 * Defines the menu entries offered for issues: single-issue delete, story and defect generation,
 * watch and unwatch, plus multiselect inactivate, reactivate, delete and move-to-project. Each
 * entry answers Visible, Enabled, Href and Tag. The single-issue entries read the
 * IssueActionMenuDto handed to their constructor. The multiselect entries pass a popup path or two
 * dialog names to their base class and are always shown and enabled. The generation entries check
 * the user's effective rights in the issue's scope and escape a JSON modal configuration into
 * their link.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using static ElviRa.Web.Controls.ButtonClass;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    using Services = ElviRa.Services;
    /// <summary>
    /// Menu action for deleting a given issue.
    /// </summary>
    public class IssueDeleteAction : IActionItem {
        private readonly IssueActionMenuDto _dto;

        public IssueDeleteAction(IssueActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // The entry is always listed, so an issue whose IsDeletable flag is false shows it
            // disabled rather than hidden.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            // Each Href is a prefix naming the kind of link, here popup:, joined to a target path.
            get { return "popup:" + "Widgets/Details/DeleteIssueDetails"; }
        }

        public string Tag {
            get { return "Link'Delete'Issue"; }
        }
    }

    /// <summary>
    /// Menu action for generating a story from a given issue.
    /// </summary>
    public class IssueGenerateStoryAction : IActionItem {
        private readonly IssueActionMenuDto _dto;
        private readonly Services _services;
        /// <summary>
        /// Resolved once from the meta model for the rights named EditStories, then compared
        /// against the user's effective rights on each Enabled read.
        /// </summary>
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public IssueGenerateStoryAction(IssueActionMenuDto dto, Meta.IMetaModel meta, Services services, ILocalizer localizer) {
            _dto = dto;
            _services = services;
            _rights = meta.Rights("EditStories");
            _localizer = localizer;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Both conditions must hold: the issue's state must be ordered below Closed, and the
            // effective rights in the issue's scope must include every bit of _rights, so missing
            // even one required bit disables the entry.
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        private string ModalConfig() {
            // The anonymous object is serialized to JSON. @event and @class are verbatim
            // identifiers because event and class are C# keywords, and the resulting property
            // names are plain event and class. Only the title goes through the localizer; the
            // button names stay as raw keys.
            var config = (new { 
                title = _localizer.Resolve("Title'Story"),
                position = "CenterScreen",
                tag = "add-child-story",
                buttons = new object[] {
                    new {
                        name = "Link'Save",
                        @event = "JALVERIA.Gadgets.Detail.SaveAndRefresh",
                        tag = 13,
                        @class = ButtonType.confirm.ClassName
                    },
                    new {
                        name = "Link'Save and Close",
                        @event = "JALVERIA.Gadgets.Detail.SaveAndClose",
                        @class = ButtonType.confirm.ClassName
                    },
                    new {
                        name = "Link'Cancel",
                        @event = "JALVERIA.Gadgets.Detail.CancelModal",
                        tag = 27,
                        @class = ButtonType.cancel.ClassName
                    }
                }
            });
            // Rebuilt on every call, so each Href read carries the localizer's current title.
            return config.ToJsonString();
        }

        public string Href {
            // Uri.EscapeDataString keeps the JSON's braces, quotes and any & or = from splitting
            // the query string; a config starting {"title" is sent as %7B%22title%22.
            get { return "contextmodal:" + "/Widgets/Details/AddWorkitemInLightbox?Mode=Add&NewType=Story" + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        public string Tag {
            get { return "Link'Generate Story'Issue"; }
        }
    }

    /// <summary>
    /// Menu action for generating a defect from a given issue.
    /// </summary>
    public class IssueGenerateDefectAction : IActionItem {
        private readonly IssueActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        private ILocalizer _localizer;

        public IssueGenerateDefectAction(IssueActionMenuDto dto, Meta.IMetaModel meta, Services services, ILocalizer localizer) {
            _dto = dto;
            _services = services;
            _rights = meta.Rights("EditDefects");
            _localizer = localizer;
        }

        public bool Visible {
            // The entry is hidden altogether, not just disabled, when the Defect asset type is
            // unlicensed.
            get { return Helper.ToAssetType("Defect").IsLicensed; }
        }

        public bool Enabled {
            // Same open-state and scope-rights rule as the story entry, but checked against the
            // EditDefects rights.
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        /// <summary>
        /// Same layout as the story modal, except for the title key and the add-child-defect tag.
        /// </summary>
        private string ModalConfig() {
            var config = (new {
                title = _localizer.Resolve("Title'Defect"),
                position = "CenterScreen",
                tag = "add-child-defect",
                buttons = new object[] {
                    new {
                        name = "Link'Save",
                        @event = "JALVERIA.Gadgets.Detail.SaveAndRefresh",
                        tag = 13,
                        @class = ButtonType.confirm.ClassName
                    },
                    new {
                        name = "Link'Save and Close",
                        @event = "JALVERIA.Gadgets.Detail.SaveAndClose",
                        @class = ButtonType.confirm.ClassName
                    },
                    new {
                        name = "Link'Cancel",
                        @event = "JALVERIA.Gadgets.Detail.CancelModal",
                        tag = 27,
                        @class = ButtonType.cancel.ClassName
                    }
                }
            });
            return config.ToJsonString();
        }

        public string Href {
            get { return "contextmodal:" + "/Widgets/Details/AddWorkitemInLightbox?Mode=Add&NewType=Defect" + "&config=" + System.Uri.EscapeDataString(ModalConfig()); }
        }

        public string Tag {
            get { return "Link'Generate Defect'Issue"; }
        }
    }

    /// <summary>
    /// Watch and unwatch are complementary. When Message assets are visible, exactly one of the
    /// pair shows, depending on whether a subscription exists for the issue's OidToken. Otherwise
    /// neither shows.
    /// </summary>
    public class IssueWatchAction : IActionItem {
        private IssueActionMenuDto _dto;

        public IssueWatchAction(IssueActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return Helper.ToAssetType("Message").IsVisible() && !Gadgets.Processors.AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:" + "Subscribe"; }
        }

        public string Tag {
            get { return "Link'SubscribeToAsset'Issue"; }
        }
    }

    public class IssueUnwatchAction : IActionItem {
        private IssueActionMenuDto _dto;

        public IssueUnwatchAction(IssueActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return Helper.ToAssetType("Message").IsVisible() && Gadgets.Processors.AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken); }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:" + "Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'Issue"; }
        }
    }

    /// <summary>
    /// This multiselect entry overrides only Visible, Enabled and Tag, so its link comes from the
    /// base class, given the InactivateIssues popup path.
    /// </summary>
    public class IssueInactivateMultiAction : MultiselectPopupActionItem {
        private readonly Config.IContextManager _ctx;
        private readonly IDataRetriever _dataRetriever;
        public IssueInactivateMultiAction(Config.IContextManager ctx, IDataRetriever dataRetriever)
            : base("Widgets/Popups/InactivateIssues")
        {
            _ctx = ctx;
            _dataRetriever = dataRetriever;
        }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Inactivate"; }
        }
    }

    public class IssueReactivateMultiAction : MultiselectPopupActionItem {
        public IssueReactivateMultiAction() : base("Widgets/Popups/ReactivateIssues") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Reactivate"; }
        }
    }

    public class IssueDeleteMultiAction : MultiselectPopupActionItem {
        public IssueDeleteMultiAction() : base("Widgets/Popups/DeleteIssues") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Delete"; }
        }
    }

    /// <summary>
    /// Unlike the popup entries, it derives from MultiselectMvcModalActionItem and passes it the
    /// two names Project and MoveIssueToProjectDialog instead of a popup path.
    /// </summary>
    public class IssueMoveToProjectMultiAction : MultiselectMvcModalActionItem {
        public IssueMoveToProjectMultiAction() : base("Project", "MoveIssueToProjectDialog") { }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'MovetoProject"; }
        }
    }
}
