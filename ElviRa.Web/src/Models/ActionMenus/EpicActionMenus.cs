/*
 * Builds the action menus for epics from lists of action item types, and also declares a DTO for
 * themes. Each item class reports Visible, Enabled, Href and Tag, mostly from flags on an
 * EpicActionMenuDto it receives in its constructor. The two epic menus pass their static type
 * arrays to ActionMenu and hand the dto to Inject, so the listed item types can be constructed
 * with that dto and, for some, a localizer, meta model or services. Href strings start with a
 * scheme prefix such as popup:, operation:, contextmodal: or assetsubscription:; modal items
 * append a JSON config escaped with Uri.EscapeDataString as the config query value. Several pairs
 * of items test the same flag in opposite ways, so at most one item of each pair is visible at a
 * time.
 */
using System;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    /// <summary>
    /// Theme snapshot whose properties are each tagged with the asset attribute they read; the oid
    /// is held only as its string token.
    /// </summary>
    [AssetType("Theme")]
    public class ThemeActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

    }

    /// <summary>
    /// Menu with a single publish entry; it injects no dto because PublishEpicAction has only a
    /// parameterless constructor.
    /// </summary>
    public class PublishEpicActionMenu : ActionMenu
    {
        public PublishEpicActionMenu() : base(ActionItemTypes) {}

        private static readonly IEnumerable<Type> ActionItemTypes = new Type[] {typeof (PublishEpicAction)};
    }

    /// <summary>
    /// Menu for the epic details view; unlike EpicActionMenu it offers split, copy, create-from and
    /// template generation, but no add-child items or backlog filter.
    /// </summary>
    public class EpicDetailsActionMenu : ActionMenu
    {
        public EpicDetailsActionMenu(EpicActionMenuDto dto) : base(ActionItemTypes)
        {
            // The dto is injected here so that item types whose constructors take an
            // EpicActionMenuDto can be built with this epic's data.
            this.Inject(dto);
        }

        /// <summary>
        /// Items appear in groups split by Separator entries. EpicCopyAction and
        /// EpicTemplateCopyAction test IsTemplate in opposite ways, so only one copy entry shows.
        /// The inactivate and reactivate pair and the watch and unwatch pair work the same way.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new Type[]
        {
            // Edit
            typeof (EpicEditAction),
            typeof (Separator),

            // BlockSubmenu
            typeof (EpicBlockSubmenu),

            // Change State
            typeof(EpicSplitAction),
            typeof (EpicInactivateAction),
            typeof (EpicReactivateAction),
            typeof (Separator),

            // Delete
            typeof (EpicDeleteAction),
            typeof (Separator),

            // Copy
            typeof (EpicCopyAction),
            typeof (EpicTemplateCopyAction),
            typeof(EpicCreateFromAction),
            typeof(Separator),

            // Subscribe/Watch
            typeof (EpicWatchAction),
            typeof (EpicUnwatchAction),

            // Generate
            typeof (TemplateGenerateEpicAction)
        };
    }

    /// <summary>
    /// General epic menu: adds child epics, stories, defects and tests, and offers a backlog
    /// filter; it has no copy, split or generate items.
    /// </summary>
    public class EpicActionMenu : ActionMenu
    {
        public EpicActionMenu(EpicActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }

        /// <summary>
        /// EpicBlockSubmenu is followed directly by EpicFilterBacklogAction, with no Separator
        /// between them.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new Type[]
        {
            // Edit
            typeof (EpicEditAction),
            typeof (Separator),

            // Add
            typeof (EpicAddChildEpicAction),
            typeof (EpicAddChildStoryAction),
            typeof (EpicAddChildDefectAction),
            typeof (EpicAddTestAction),
            typeof (Separator),

            // Block
            typeof (EpicBlockSubmenu),


            // Backlog
            typeof (EpicFilterBacklogAction),

            // Change State
            typeof (EpicInactivateAction),
            typeof (EpicReactivateAction),
            typeof (Separator),

            // Delete
            typeof (EpicDeleteAction),
            typeof (Separator),

            // Subscribe/Watch
            typeof (EpicWatchAction),
            typeof (EpicUnwatchAction)
        };
    }

    /// <summary>
    /// Always visible and enabled; Href names the EpicTimeline publish target, and Tag is a key in
    /// the same quoted form that is passed to ILocalizer.Resolve elsewhere.
    /// </summary>
    public class PublishEpicAction : IActionItem
    {
        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get { return "publish:EpicTimeline"; }
        }

        public string Tag
        {
            get { return "Timeline'User'Title"; }
        }
    }

    /// <summary>
    /// Add item whose target page is supplied by the caller; the scope and filter context are
    /// attached each time Href is read, and Config supplies the modal settings.
    /// </summary>
    public class EpicAddAction : IConfiguredActionItem
    {
        private readonly string _href;

        public EpicAddAction(string href)
        {
            _href = href;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get
            {
                // Href is rebuilt from _href on every read, so the current default scope and
                // filter context are used, not the values from construction time.
                var url = new V1Url(_href);
                var contextManager = Locator.Resolve<IContextManager>();
                // The oid parameter carries the context manager's default scope token, not an
                // epic's oid.
                url.SetParameter("oid", contextManager.DefaultScope.Token);
                url.SetParameter("FilterMetaContext", Locator.Resolve<IFilterMeta>().Context);
                // AddContext runs after the two explicit parameters are set, so any further
                // context parameters it adds go onto the same URL.
                contextManager.AddContext(url);
                return url.ToString();
            }
        }

        /// <summary>
        /// A new anonymous object is built on every read. Only Title is localized here; the button
        /// Text values are passed through as keys. KeyCode 13 (Enter) is bound to save and 27
        /// (Escape) to cancel.
        /// </summary>
        public object Config
        {
            get
            {
                return new
                {
                    Title = Locator.Resolve<ILocalizer>().Resolve("Title'Epic"),
                    Position = "CenterScreen",
                    ModalEventPrefix = "add-epic",
                    Buttons = new[]
                    {
                        new {Text = "Link'Save", Event = "V1.Gadgets.Detail.SaveAndRefresh", KeyCode = 13, Style = ButtonClass.ButtonType.confirm.ClassName},
                        new {Text = "Link'Cancel", Event = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Style = ButtonClass.ButtonType.cancel.ClassName}
                    }
                };
            }
        }

        public string Tag
        {
            get { return "Link'Add Epic"; }
        }
    }

    /// <summary>
    /// Enabled depends only on IsReadOnly, so a closed epic that is not read-only can still be
    /// edited.
    /// </summary>
    public class EpicEditAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicEditAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditEpic"; }
        }

        public string Tag
        {
            get { return "Link'Edit'Epic"; }
        }
    }

    public class EpicAddChildEpicAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicAddChildEpicAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            // AssetState is compared by enum order: both the epic and its scope must be in a state
            // ordered before Closed, and the epic must not be read-only.
            get { return _dto.ScopeAssetState < AssetState.Closed && _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get
            {
                // Produces
                // contextmodal:/Widgets/Details/AddWorkitemInLightbox?Mode=Add&NewType=Epic&config=
                // followed by the escaped JSON; for example, a JSON brace becomes %7B and a quote
                // becomes %22, so the whole JSON stays in one query value.
                var sb = new System.Text.StringBuilder();
                sb.Append("contextmodal:");
                sb.Append("/Widgets/Details/AddWorkitemInLightbox?");
                sb.Append("Mode=Add");
                sb.Append("&NewType=Epic");
                sb.Append("&config=");
                sb.Append(Uri.EscapeDataString(ModalConfig()));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Public and static, so it resolves ILocalizer through Locator on every call instead of
        /// using an injected instance. Enter maps to Save and New rather than to plain Save.
        /// </summary>
        public static string ModalConfig()
        {
            return new
            {
                Title = Locator.Resolve<ILocalizer>().Resolve("Title'Epic"),
                Position = "CenterScreen",
                ModalEventPrefix = "add-child-epic",
                Buttons = new object[]
                {
                    new {Text = "Link'Save", Event = "V1.Gadgets.Detail.SaveAndRefresh", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and New", Event = "V1.Gadgets.Detail.SaveAndNew", KeyCode = 13, Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and View", Event = "V1.Gadgets.Detail.SaveAndView", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Cancel", Event = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Style = ButtonClass.ButtonType.cancel.ClassName}
                }
            }.ToJsonString();
        }

        public string Tag
        {
            get { return "Link'Add Child Epic"; }
        }
    }

    /// <summary>
    /// Works like EpicAddChildEpicAction, but with NewType=Story and an injected localizer for the
    /// modal title.
    /// </summary>
    public class EpicAddChildStoryAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;
        private readonly ILocalizer _localizer;

        public EpicAddChildStoryAction(EpicActionMenuDto dto, ILocalizer localizer)
        {
            _dto = dto;
            _localizer = localizer;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return _dto.ScopeAssetState < AssetState.Closed && _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get
            {
                var url = new System.Text.StringBuilder();
                url.Append("contextmodal:");
                url.Append("/Widgets/Details/AddWorkitemInLightbox?");
                url.Append("Mode=Add");
                url.Append("&NewType=Story");
                url.Append("&config=");
                url.Append(Uri.EscapeDataString(ModalConfig()));
                return url.ToString();
            }
        }

        /// <summary>
        /// Enter (13) triggers Save and New, and Escape (27) cancels; the other two buttons have no
        /// key binding.
        /// </summary>
        private string ModalConfig()
        {
            return new
            {
                Title = _localizer.Resolve("Title'Story"),
                Position = "CenterScreen",
                ModalEventPrefix = "add-child-story",
                Buttons = new object[]
                {
                    new {Text = "Link'Save", Event = "V1.Gadgets.Detail.SaveAndRefresh", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and New", Event = "V1.Gadgets.Detail.SaveAndNew", KeyCode = 13, Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and View", Event = "V1.Gadgets.Detail.SaveAndView", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Cancel", Event = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Style = ButtonClass.ButtonType.cancel.ClassName}
                }
            }.ToJsonString();
        }

        public string Tag
        {
            get { return "Link'Add Child Story"; }
        }
    }

    /// <summary>
    /// Same enablement and URL shape as the story item, with NewType=Defect and its own event
    /// prefix.
    /// </summary>
    public class EpicAddChildDefectAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;
        private readonly ILocalizer _localizer;

        public EpicAddChildDefectAction(EpicActionMenuDto dto, ILocalizer localizer)
        {
            _dto = dto;
            _localizer = localizer;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return _dto.ScopeAssetState < AssetState.Closed && _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get
            {
                var url = new System.Text.StringBuilder();
                url.Append("contextmodal:");
                url.Append("/Widgets/Details/AddWorkitemInLightbox?");
                url.Append("Mode=Add");
                url.Append("&NewType=Defect");
                url.Append("&config=");
                url.Append(Uri.EscapeDataString(ModalConfig()));
                return url.ToString();
            }
        }

        private string ModalConfig()
        {
            return new
            {
                Title = _localizer.Resolve("Title'Defect"),
                Position = "CenterScreen",
                ModalEventPrefix = "add-child-defect",
                Buttons = new object[]
                {
                    new {Text = "Link'Save", Event = "V1.Gadgets.Detail.SaveAndRefresh", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and New", Event = "V1.Gadgets.Detail.SaveAndNew", KeyCode = 13, Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and View", Event = "V1.Gadgets.Detail.SaveAndView", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Cancel", Event = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Style = ButtonClass.ButtonType.cancel.ClassName}
                }
            }.ToJsonString();
        }

        public string Tag
        {
            get { return "Link'Add Child Defect"; }
        }
    }

    /// <summary>
    /// Enablement depends on the epic's state and on the user's effective rights in the epic's
    /// scope, not on IsReadOnly.
    /// </summary>
    public class EpicAddTestAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public EpicAddTestAction(EpicActionMenuDto dto, IMetaModel meta, Services services, ILocalizer localizer)
        {
            _dto = dto;
            _services = services;
            _localizer = localizer;

            // The EditTests right set is resolved once, at construction; each Enabled read only
            // compares it against the current effective rights.
            _rights = meta.Rights("EditTests");
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            // HasAll requires every bit of the EditTests set to be present among the effective
            // rights on _dto.Scope, and the epic must also be in a state ordered before Closed.
            get { return _dto.AssetState < AssetState.Closed && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        public string Href
        {
            get
            {
                // The const is concatenated at compile time, and only the escaped config is
                // appended at run time. This uses Mode=AddOne and the AddTestInLightbox page,
                // unlike the workitem add items.
                const string url = "contextmodal:/Widgets/Details/AddTestInLightbox?"
                                   + "Mode=AddOne"
                                   + "&NewType=Test"
                                   + "&config=";

                return url + Uri.EscapeDataString(ModalConfig());
            }
        }

        public string Tag
        {
            get { return "Link'Add Test'Epic"; }
        }

        /// <summary>
        /// Only two buttons: Enter saves and refreshes, and Escape cancels.
        /// </summary>
        private string ModalConfig()
        {
            return new
            {
                Title = _localizer.Resolve("Title'Test"),
                Position = "CenterScreen",
                ModalEventPrefix = "add-child-story",
                Buttons = new object[]
                {
                    new {Text = "Link'Save", Event = "V1.Gadgets.Detail.SaveAndRefresh", KeyCode = 13, Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Cancel", Event = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Style = ButtonClass.ButtonType.cancel.ClassName}
                }
            }.ToJsonString();
        }
    }

    /// <summary>
    /// Shown only while the epic is active; whether it can be clicked comes from the precomputed
    /// CheckInactivate flag. It opens a popup instead of running the operation directly.
    /// </summary>
    public class EpicInactivateAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicInactivateAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return !_dto.Inactive; }
        }

        public bool Enabled
        {
            get { return _dto.CheckInactivate; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/InactivateEpic"; }
        }

        public string Tag
        {
            get { return "Link'Inactivate'Epic"; }
        }
    }

    /// <summary>
    /// Mirror of EpicInactivateAction: shown only for inactive epics, gated by CheckReactivate, and
    /// it runs Epic.Reactivate directly without a popup.
    /// </summary>
    public class EpicReactivateAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicReactivateAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return _dto.Inactive; }
        }

        public bool Enabled
        {
            get { return _dto.CheckReactivate; }
        }

        public string Href
        {
            get { return "operation:Epic.Reactivate"; }
        }

        public string Tag
        {
            get { return "Link'Reactivate'Epic"; }
        }
    }

    /// <summary>
    /// Hidden once the epic is deleted; the dto's IsDeletable flag decides whether it is enabled.
    /// </summary>
    public class EpicDeleteAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicDeleteAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return !_dto.IsDeleted; }
        }

        public bool Enabled
        {
            get { return _dto.IsDeletable; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteEpicDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete'Epic"; }
        }
    }

    public class EpicWatchAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicWatchAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Visible only if the Message asset type is visible and the user has no subscription
            // to this epic. Both checks run on every read.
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
            get { return "Link'SubscribeToAsset'Epic"; }
        }
    }

    /// <summary>
    /// Shown only when a subscription already exists; combined with EpicWatchAction, exactly one of
    /// the two shows while Message is visible, and neither shows otherwise.
    /// </summary>
    public class EpicUnwatchAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicUnwatchAction(EpicActionMenuDto dto)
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
            get { return "Link'UnsubscribeFromAsset'Epic"; }
        }
    }

    /// <summary>
    /// Always shown and enabled; its Href names the MoveCardToTop rank command.
    /// </summary>
    public class EpicMoveCardToTopAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicMoveCardToTopAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get { return "rank:MoveCardToTop"; }
        }

        public string Tag
        {
            get { return "Link'MoveCardToTop"; }
        }
    }

    /// <summary>
    /// The link target is the epic's Dashboard URL, taken from the resolver at construction.
    /// </summary>
    public class EpicViewDashboardAction : MutateableActionItem
    {
        public EpicViewDashboardAction(EpicActionMenuDto dto, IUrlResolver urlResolver) : base(urlResolver.GetAssetUrl(dto.Oid, "Dashboard"))
        {
            // Registers element changes: the open-by-name CSS class, and a data-assettype
            // attribute set to the epic's asset type token.
            this.ModifyElement(elem => elem.AddCssClass("open-by-name"));
            this.ModifyElement(elem => elem.Attributes["data-assettype"] = dto.Oid.AssetType.Token);
        }

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'Dashboard'Menu"; }
        }
    }

    /// <summary>
    /// Multiselect popup for moving the selected items to a theme.
    /// </summary>
    public class EpicMoveToThemeMultiAction : MultiselectPopupActionItem
    {
        public EpicMoveToThemeMultiAction() : base("Widgets/Popups/EpicMoveToTheme") {}

        public override bool Visible
        {
            // Shown only when the Theme asset type is licensed, so it disappears without that
            // license.
            get { return Helper.ToAssetType("Theme").IsLicensed; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'MovetoTheme"; }
        }
    }

    /// <summary>
    /// Multiselect popup for inactivating the selected workitems; always shown and enabled.
    /// </summary>
    public class EpicInactivateWorkitemsMultiAction : MultiselectPopupActionItem
    {
        public EpicInactivateWorkitemsMultiAction() : base("Widgets/Popups/EpicInactivateWorkitems") {}

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'Inactivate"; }
        }
    }

    /// <summary>
    /// Multiselect popup for reactivating the selected workitems; always shown and enabled.
    /// </summary>
    public class EpicReactivateWorkitemsMultiAction : MultiselectPopupActionItem
    {
        public EpicReactivateWorkitemsMultiAction() : base("Widgets/Popups/EpicReactivateWorkitems") { }

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'Reactivate"; }
        }
    }

    /// <summary>
    /// Multiselect popup for deleting the selected workitems; always shown and enabled.
    /// </summary>
    public class EpicDeleteWorkitemsMultiAction : MultiselectPopupActionItem
    {
        public EpicDeleteWorkitemsMultiAction() : base("Widgets/Popups/EpicDeleteWorkitems") { }

        public override bool Visible
        {
            get { return true; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'Delete"; }
        }
    }

    /// <summary>
    /// Creates an epic from a template: shown only for a template epic that has no super template,
    /// and enabled by CheckCopy.
    /// </summary>
    public class TemplateGenerateEpicAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public TemplateGenerateEpicAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return _dto.IsTemplate && !_dto.HasSuperTemplate; }
        }

        public bool Enabled
        {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckCopy;
        }

        public string Href
        {
            // Runs Copy, then redirects to the new asset; appendCopyOf=false and skipRank=true are
            // passed as options to that operation.
            get { return "operationandassetredirect:Copy?appendCopyOf=false&skipRank=true"; }
        }

        public string Tag
        {
            get { return "Link'Generate Epic"; }
        }
    }

    /// <summary>
    /// Plain copy for non-template epics, enabled by the same CheckCopy flag as the template items.
    /// </summary>
    public class EpicCopyAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicCopyAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled
        {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckCopy;
        }

        public string Href
        {
            // showConfirm=true is passed with the Copy operation before the redirect to the new
            // asset.
            get { return "operationandassetredirect:Copy?showConfirm=true"; }
        }

        public string Tag
        {
            get { return "Link'Copy'Epic"; }
        }
    }

    /// <summary>
    /// Hidden for templates; the precomputed CheckSplit flag decides whether it is enabled.
    /// </summary>
    public class EpicSplitAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicSplitAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled
        {
            get
            {
                return _dto.CheckSplit;
            }
        }

        public string Href
        {
            get { return "popup:Widgets/Popups/SplitEpicContainer"; }
        }

        public string Tag
        {
            get { return "Link'Split'Epic"; }
        }
    }

    /// <summary>
    /// Template counterpart of EpicCopyAction, with the same Tag; it chains Copy and MakeTemplate
    /// in a single Href.
    /// </summary>
    public class EpicTemplateCopyAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicTemplateCopyAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return _dto.IsTemplate; }
        }

        public bool Enabled
        {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckCopy;
        }

        public string Href
        {
            get { return "operationandassetredirect:Copy,MakeTemplate"; }
        }

        public string Tag
        {
            get { return "Link'Copy'Epic"; }
        }
    }

    /// <summary>
    /// Opens the add-epic modal in create-from mode for a non-template epic whose state is ordered
    /// before Closed; IsReadOnly is not checked.
    /// </summary>
    public class EpicCreateFromAction : IActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicCreateFromAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled
        {
            get { return _dto.AssetState < AssetState.Closed; }
        }

        public string Tag
        {
            get { return "Link'CreateFrom"; }
        }

        public string Href
        {
            get
            {
                var url = new System.Text.StringBuilder();
                url.Append("contextmodal:");
                url.Append("/Widgets/Details/AddWorkitemInLightbox?");
                url.Append("Mode=Add");
                url.Append("&NewType=Epic");
                // CreateFrom=true is the only query parameter that differs from the add-child-epic
                // URL.
                url.Append("&CreateFrom=true");
                url.Append("&config=");
                url.Append(Uri.EscapeDataString(ModalConfig()));
                return url.ToString();
            }
        }

        /// <summary>
        /// DestroyOnClose is set only in this config, and the event prefix is add-create-from.
        /// </summary>
        private static string ModalConfig()
        {
            return new
            {
                Title = Locator.Resolve<ILocalizer>().Resolve("Title'Epic"),
                Position = "CenterScreen",
                ModalEventPrefix = "add-create-from",
                DestroyOnClose = true,
                Buttons = new object[]
                {
                    new {Text = "Link'Save", Event = "V1.Gadgets.Detail.SaveAndRefresh", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and New", Event = "V1.Gadgets.Detail.SaveAndNew", KeyCode = 13, Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Save and View", Event = "V1.Gadgets.Detail.SaveAndView", Style = ButtonClass.ButtonType.confirm.ClassName},
                    new {Text = "Link'Cancel", Event = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Style = ButtonClass.ButtonType.cancel.ClassName}
                }
            }.ToJsonString();
        }
    }

    /// <summary>
    /// Navigates to the primary backlog page filtered by this epic; hidden for templates.
    /// </summary>
    public class EpicFilterBacklogAction : MutateableActionItem
    {
        private readonly EpicActionMenuDto _dto;

        public EpicFilterBacklogAction(EpicActionMenuDto dto)
        {
            _dto = dto;
        }

        public override bool Visible
        {
            get { return !_dto.IsTemplate; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Href
        {
            get
            {
                // The epic's oid token is appended to the query string as it is, without escaping.
                return new V1Url("~/Default.aspx?menu=PrimaryBacklogPage&filterByEpic=" + _dto.OidToken).ToString();
            }
        }

        public override string Tag
        {
            get { return "Link'FilterBacklog"; }
        }
    }
}
