/*
 * StoryActionMenuDto carries a story's menu state: boolean flags filled from the attributes its
 * AttributeDefinition markers name, plus fields inherited from PrimaryWorkitemMenuDto. Each
 * IActionItem class answers Visible, Enabled, Href and Tag from that dto and from the services its
 * constructor takes. Items keep the dto they were built with and recompute every answer on each
 * property read; the only thing held is the rights set some constructors resolve. Enabled usually
 * joins asset state with a Check flag or an effective-rights test on the dto's Scope. Several
 * items pair up, such as Copy and Template Copy, with Visible tests that split on one condition.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Visibility;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Models.Configuration;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    using Services = ElviRa.Services;
    /// <summary>
    /// Menu data for a Story. Each Check* flag is filled from the attribute named in its
    /// AttributeDefinition, and the actions use these flags to decide whether they are enabled.
    /// </summary>
    [AssetType( "Story" )]
    public class StoryActionMenuDto : PrimaryWorkitemMenuDto {

        /// <summary>
        /// The property name differs from the attribute it reads, "CanConvertToDefect".
        /// </summary>
        [AttributeDefinition("CanConvertToDefect")]
        public bool CheckConvertToDefect { get; set; }

        /// <summary>
        /// Read only by StoryQuickSignupAction, where a true value still gives way to
        /// InstigatorIsAnOwner.
        /// </summary>
        [AttributeDefinition("CheckQuickSignup")]
        public bool CheckQuickSignup { get; set; }

        /// <summary>
        /// First term of StoryQuickCloseAction.Enabled; when false, the required-at-close checks
        /// are never evaluated.
        /// </summary>
        [AttributeDefinition("CheckQuickClose")]
        public bool CheckQuickClose { get; set; }

        /// <summary>
        /// Read by StorySplitAction, which also requires every right in the EditStories set.
        /// </summary>
        [AttributeDefinition("CheckSplit")]
        public bool CheckSplit { get; set; }

        /// <summary>
        /// Among the shown actions, only StoryAddParentEpicAction.Enabled reads this flag.
        /// </summary>
        [AttributeDefinition("CheckBreakdown")]
        public bool CheckBreakdown { get; set; }

        /// <summary>
        /// Chains to the base only; the five flags declared here start false until their attribute
        /// values are filled in.
        /// </summary>
        public StoryActionMenuDto() : base() {}
    }

    /// <summary>
    /// Edit item, always visible; whether it works depends only on scope state, story state,
    /// template status and read-only status.
    /// </summary>
    public class StoryEditAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryEditAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        /// <summary>
        /// Example: open scope, story Closed, IsTemplate true, IsReadOnly false gives enabled; the
        /// same story with IsTemplate false is disabled by the middle term.
        /// </summary>
        public bool Enabled {
            // Editing needs an open scope and an open story; a template can still be edited after
            // it is closed. Read-only stories can never be edited.
            get { return _dto.ScopeAssetState < AssetState.Closed && ( _dto.AssetState < AssetState.Closed || _dto.IsTemplate ) && !_dto.IsReadOnly; }
        }

        public string Href {
            // The popup: target carries no story token, unlike the contextmodal: items further
            // down.
            get { return "popup:Widgets/Details/QuickEditStory"; }
        }

        public string Tag {
            get { return "Link'Edit'Story"; }
        }
    }

    /// <summary>
    /// Story planning item, always visible and gated by an open iteration, an open story or a
    /// template, and rights.
    /// </summary>
    public class StoryPlanAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public StoryPlanAction( StoryActionMenuDto dto, IMetaModel meta, Services services ) {
            _dto = dto;
            _services = services;
            // The rights set is resolved once here from a comma-separated name list and reused on
            // every Enabled read; the member's effective rights are still fetched anew each time.
            _rights = meta.Rights( "EditTasks,EditTests" );
        }

        public bool Visible {
            get { return true; }
        }

        /// <summary>
        /// Example: no iteration, open story, and a member holding EditTests but not EditTasks
        /// gives enabled. The explicit null test matters because a lifted &lt; against null yields
        /// false, which would disable stories that have no iteration.
        /// </summary>
        public bool Enabled {
            // A story with no iteration (null) counts as open here. Planning needs only one of
            // EditTasks or EditTests (HasSome).
            get { return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) && (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) && _services.GetEffectiveRights( _dto.Scope ).HasSome( _rights ); }
        }

        public string Href {
            get { return "popup:Widgets/Details/StoryPlanner"; }
        }

        public string Tag {
            get { return "Link'Story Planning'Story"; }
        }
    }

    /// <summary>
    /// Adds a child task through a context modal built from the story's token and a JSON button
    /// configuration.
    /// </summary>
    public class StoryAddTaskAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        /// <summary>
        /// Used only by ModalConfig to resolve the modal title.
        /// </summary>
        private readonly ILocalizer _localizer;

        public StoryAddTaskAction( StoryActionMenuDto dto, IMetaModel meta, Services services, ILocalizer localizer ) {
            _dto = dto;
            _services = services;
            // A single-name set, so HasAll in Enabled amounts to requiring EditTasks itself.
            _rights = meta.Rights( "EditTasks" );
            _localizer = localizer;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Same open-state checks as planning, but adding a task needs every right in the
            // EditTasks set (HasAll).
            get { return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) && (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) && _services.GetEffectiveRights( _dto.Scope ).HasAll( _rights ); }
        }

        public string Tag {
            get { return "Link'Add Task'Story"; }
        }

        /// <summary>
        /// ModalConfig runs on each read, so the title is resolved every time the href is read; the
        /// OidToken is concatenated as it is, and only the config part is escaped.
        /// </summary>
        public string Href {
            // The JSON modal config is URI-escaped because it travels as a query-string value
            // inside the href.
            get { return "contextmodal:/Gadgets/Details/AddTaskInLightbox?Mode=AddOne&NewType=Task&AssetContext=" + _dto.OidToken + "&config=" + Uri.EscapeDataString(ModalConfig()); }
        }

        /// <summary>
        /// The button texts are localization keys and are not resolved here, unlike the title,
        /// which is resolved now. keyCode 13 (Enter) maps to Save and New, and 27 (Escape) to
        /// Cancel.
        /// </summary>
        private string ModalConfig(){
            // The anonymous property names become the JSON keys, so renaming any of them changes
            // the serialized output. The first Save button has no keyCode and so has no key
            // binding.
            return new {
                 title = _localizer.Resolve("Title'Task"),
                 position = "CenterScreen",
                 id = "add-child-task",
                 buttons = new object[]{new {
                                                // Buttons here use the keys text, action, keyCode
                                                // and styleClass, not the handler, key and className
                                                // keys of the BlockWithNewAction config.
                                                text = "Link'Save",
                                                action = "V1.Gadgets.Detail.SaveAndRefresh",
                                                styleClass = ButtonClass.ButtonType.confirm.ClassName
                                            },
                                            new {
                                                text = "Link'Save and New",
                                                action = "V1.Gadgets.Detail.SaveAndNew",
                                                keyCode = 13,
                                                styleClass = ButtonClass.ButtonType.confirm.ClassName
                                            },
                                            new {
                                                text = "Link'Save and View",
                                                action = "V1.Gadgets.Detail.SaveAndView",
                                                styleClass = ButtonClass.ButtonType.confirm.ClassName
                                            },
                                            new {
                                                text = "Link'Cancel",
                                                action = "V1.Gadgets.Detail.CancelModal",
                                                keyCode = 27,
                                                styleClass = ButtonClass.ButtonType.cancel.ClassName
                                            }}
             }.ToJsonString();                  
        }

    }

    /// <summary>
    /// Test counterpart of StoryAddTaskAction; it differs in rights, the gadget path and NewType in
    /// the URL, and the modal title and id.
    /// </summary>
    public class StoryAddTestAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;
        private readonly ILocalizer _localizer;

        public StoryAddTestAction( StoryActionMenuDto dto, IMetaModel meta, Services services, ILocalizer localizer ) {
            _dto = dto;
            _services = services;
            // Requires EditTests, while planning accepts either EditTasks or EditTests.
            _rights = meta.Rights( "EditTests" );
            _localizer = localizer;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Same gating as Add Task, but with EditTests rights.
            get { return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) && (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) && _services.GetEffectiveRights( _dto.Scope ).HasAll( _rights ); }
        }

        public string Href {
            // Same shape as the task href, with AddTestInLightbox and NewType=Test.
            get { return "contextmodal:/Gadgets/Details/AddTestInLightbox?Mode=AddOne&NewType=Test&AssetContext=" + _dto.OidToken + "&config=" + Uri.EscapeDataString(ModalConfig()); }
        }

        public string Tag {
            get { return "Link'Add Test'Story"; }
        }

        /// <summary>
        /// Same buttons and key bindings as the task modal; only the title and id differ.
        /// </summary>
        private string ModalConfig(){
            return new {
                 title = _localizer.Resolve("Title'Test"),
                 position = "CenterScreen",
                 id = "add-child-test",
                 buttons = new object[]{new {
                                                // Same button list as the task modal; the two lists
                                                // are separate literals, so a change to one must be
                                                // repeated in the other.
                                                text = "Link'Save",
                                                action = "V1.Gadgets.Detail.SaveAndRefresh",
                                                styleClass = ButtonClass.ButtonType.confirm.ClassName
                                            }, 
                                            new {
                                                text = "Link'Save and New",
                                                action = "V1.Gadgets.Detail.SaveAndNew",
                                                keyCode = 13,
                                                styleClass = ButtonClass.ButtonType.confirm.ClassName
                                            }, 
                                            new {
                                                text = "Link'Save and View",
                                                action = "V1.Gadgets.Detail.SaveAndView",
                                                styleClass = ButtonClass.ButtonType.confirm.ClassName
                                            }, 
                                            new {
                                                text = "Link'Cancel",
                                                action = "V1.Gadgets.Detail.CancelModal",
                                                keyCode = 27,
                                                styleClass = ButtonClass.ButtonType.cancel.ClassName
                                            }}
             }.ToJsonString();                  
        }

    }

    /// <summary>
    /// Assignment item, always visible and disabled only for read-only stories.
    /// </summary>
    public class StoryAssignAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryAssignAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return !_dto.IsReadOnly; }
        }

        public string Href {
            // The config comes from FloatingActions.Config() and takes no story data, so this href
            // is the same string for every story.
            get { return "modaldirect:Gadgets/DetailTracking/CommonBoardControls/AssignmentGadget?config=" + Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag {
            get { return "Link'Assign"; }
        }
    }

    /// <summary>
    /// Effort-tracking item whose visibility follows the tracking level configured for stories.
    /// </summary>
    public class StoryTrackAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        /// <summary>
        /// Queried on every Visible read through IsTrackingEnabled.
        /// </summary>
        private readonly IEffortTrackingSettingManager _trackingInfo;

        public StoryTrackAction( StoryActionMenuDto dto, IEffortTrackingSettingManager trackingInfo ) {
            _dto = dto;
            _trackingInfo = trackingInfo;
        }

        public bool Visible {
            // Hidden for templates, and whenever story effort tracking is set to Off.
            get { return !_dto.IsTemplate && IsTrackingEnabled; }
        }

        private bool IsTrackingEnabled {
            // Any level other than Off counts as enabled; the lookup key is the literal "Story",
            // not the dto's asset type.
            get { return !(_trackingInfo.GetTrackingLevel("Story") == TrackingLevel.Off);  }
        }

        public bool Enabled {
            get { return !_dto.IsReadOnly; }
        }

        public string Href {
            // Same config source as the assign item; only the gadget path differs.
            get { return "modaldirect:Gadgets/DetailTracking/CommonBoardControls/TrackingGadget?config=" + Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag {
            get { return "Link'Track"; }
        }
    }

    /// <summary>
    /// Adds a parent epic to the story through a context modal.
    /// </summary>
    public class StoryAddParentEpicAction : IActionItem
    {
        private readonly StoryActionMenuDto _dto;
        /// <summary>
        /// Used only by ModalConfig to resolve the modal title.
        /// </summary>
        private readonly ILocalizer _localizer;

        public StoryAddParentEpicAction(StoryActionMenuDto dto, ILocalizer localizer)
        {
            _dto = dto;
            _localizer = localizer;
        }

        /// <summary>
        /// Epic visibility is checked through VisibilityExtensions.IsAssetTypeVisible, where the
        /// other items use Helper.ToAssetType(...).IsVisible().
        /// </summary>
        public bool Visible
        {
            // Hidden for templates, and when the Epic asset type is not visible. When shown, it is
            // enabled by the CheckBreakdown flag.
            get { return !_dto.IsTemplate && VisibilityExtensions.IsAssetTypeVisible("Epic"); }
        }

        /// <summary>
        /// Only CheckBreakdown decides; read-only state and asset state are not consulted here.
        /// </summary>
        public bool Enabled
        {
            get { return _dto.CheckBreakdown; }
        }

        public string Href
        {
            // The path lies under /Widgets and uses AddWorkitemInLightbox, where the task and test
            // items use /Gadgets paths; AssetContext carries the story token.
            get { return "contextmodal:/Widgets/Details/AddWorkitemInLightbox?Mode=AddOne&NewType=Epic&AssetContext=" + _dto.OidToken + "&config=" + Uri.EscapeDataString(ModalConfig()); }
        }

        private string ModalConfig()
        {
            // The id add-parent-epic sets this modal apart from add-child-task and add-child-test.
            return new
            {
                title = _localizer.Resolve("Title'Epic"),
                position = "CenterScreen",
                id = "add-parent-epic",
                buttons = new object[]{
                    new
                    {
                        // The epic modal offers only Save, bound to Enter, and Cancel.
                        text = "Link'Save",
                        action = "V1.Gadgets.Detail.SaveAndRefresh",
                        keyCode = 13,
                        styleClass = ButtonClass.ButtonType.confirm.ClassName
                    },
                    new
                    {
                        text = "Link'Cancel",
                        action = "V1.Gadgets.Detail.CancelModal",
                        keyCode = 27,
                        styleClass = ButtonClass.ButtonType.cancel.ClassName
                    }
                }
            }.ToJsonString();
        }

        public string Tag
        {
            get { return "Link'Add Parent Epic"; }
        }
    }

    /// <summary>
    /// Copy, Create Template, Template Copy and Generate Story are all gated by the same CheckCopy
    /// flag. They differ in visibility and in the operation list in the Href.
    /// </summary>
    public class StoryCopyAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryCopyAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            // Templates never see Copy; StoryTemplateCopyAction uses the opposite test, so of
            // those two only one is visible for any dto.
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled {
            get { return CheckOperationValidator(); }
        }

        /// <summary>
        /// Returns the inherited CheckCopy flag unchanged; each CheckCopy-gated item has its own
        /// copy of this helper.
        /// </summary>
        private bool CheckOperationValidator() {
            return _dto.CheckCopy;
        }

        public string Href {
            // Copy is the only operation, and no query options are passed, unlike Create Template
            // and Generate Story.
            get { return "operationandassetredirect:Copy"; }
        }

        public string Tag {
            get { return "Link'Copy'Story"; }
        }
    }

    /// <summary>
    /// Creates a template from the story; same visibility and CheckCopy gating as Copy.
    /// </summary>
    public class StoryCreateTemplateAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryCreateTemplateAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator() {
            return _dto.CheckCopy;
        }

        public string Href {
            // appendCopyOf=false is passed so the template is not given a "copy of" prefix.
            get { return "operationandassetredirect:Copy,MakeTemplate?appendCopyOf=false"; }
        }

        public string Tag {
            get { return "Link'CreateTemplate"; }
        }
    }

    /// <summary>
    /// Always visible and enabled; nothing about the story affects it.
    /// </summary>
    public class StoryMoveCardToTopAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryMoveCardToTopAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            // The only item here that uses the rank: prefix.
            get { return "rank:MoveCardToTop"; }
        }

        public string Tag {
            get { return "Link'MoveCardToTop"; }
        }
    }

    /// <summary>
    /// Copy for templates; visible exactly when StoryCopyAction is hidden.
    /// </summary>
    public class StoryTemplateCopyAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryTemplateCopyAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return _dto.IsTemplate; }
        }

        public bool Enabled {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator() {
            return _dto.CheckCopy;
        }

        public string Href {
            // Same operation list as Create Template, but without appendCopyOf=false.
            get { return "operationandassetredirect:Copy,MakeTemplate"; }
        }

        public string Tag {
            get { return "Link'Copy'Story"; }
        }
    }

    /// <summary>
    /// Visible only when quick actions are configured on, and disabled if the current user is
    /// already an owner of the story.
    /// </summary>
    public class StoryQuickSignupAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;

        public StoryQuickSignupAction( StoryActionMenuDto dto, IModelConfiguration modelConfig ) {
            _dto = dto;
            _modelConfig = modelConfig;
        }

        public bool Visible {
            // Example: a non-template story with quick actions on shows the item; turning the
            // setting off hides it even when CheckQuickSignup is true.
            get { return !_dto.IsTemplate && _modelConfig.QuickActions.Enabled.Value; }
        }

        public bool Enabled {
            // Example: CheckQuickSignup true and InstigatorIsAnOwner false gives enabled; if the
            // instigator already owns the story, it is disabled.
            get { return CheckOperationValidator() && !_dto.InstigatorIsAnOwner; }
        }

        private bool CheckOperationValidator() {
            return _dto.CheckQuickSignup;
        }

        public string Href {
            // The operation name is qualified with Story, as Story.QuickClose and Story.Reactivate
            // are.
            get { return "operation:Story.QuickSignup"; }
        }

        public string Tag {
            get { return "Link'QuickSignup'Story"; }
        }
    }

    /// <summary>
    /// Split item, hidden on templates.
    /// </summary>
    public class StorySplitAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public StorySplitAction( StoryActionMenuDto dto, IMetaModel meta, Services services ) {
            _dto = dto;
            // Resolved once; with a single name in the set, HasAll in Enabled amounts to requiring
            // EditStories itself.
            _rights = meta.Rights( "EditStories" );
            _services = services;
        }

        public bool Visible {
            get { return !_dto.IsTemplate; }
        }

        public bool Enabled {
            // Splitting needs both the operation check and every right in the EditStories set.
            get { return _dto.CheckSplit && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); }
        }

        public string Href {
            get { return "popup:Widgets/Popups/SplitStoryContainer"; }
        }

        public string Tag {
            get { return "Link'Split'Story"; }
        }
    }

    /// <summary>
    /// Quick close item, hidden on templates and when quick actions are off, and disabled by the
    /// required-at-close rule below.
    /// </summary>
    public class StoryQuickCloseAction : IActionItem {
        private readonly StoryActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;
        private readonly FeatureToggles _features;

        public StoryQuickCloseAction( StoryActionMenuDto dto, IModelConfiguration modelConfig, FeatureToggles features ) {
            _dto = dto;
            _modelConfig = modelConfig;
            _features = features;
        }

        public bool Visible {
            get { return !_dto.IsTemplate && _modelConfig.QuickActions.Enabled.Value; }
        }

        /// <summary>
        /// The required-at-close rule applies only when both the feature toggle and the story's own
        /// flag are on.
        /// </summary>
        private bool IsRequiredAtClose {
            // Example: toggle on and dto flag off gives false, which lets Enabled skip the
            // important-field scan.
            get { return _features.IsRequiredAtCloseEnabled && _dto.IsRequiredAtClose; }
        }

        private bool HasRelevantImportantFields {
            // Example: one name resolves to a Task attribute and another does not resolve; the
            // second is dropped, the first matches Task, and the result is true. An empty list
            // gives false, and ImportantFields must be non-null because LINQ Select throws on a
            // null source.
            get {
                // Important fields whose attribute definition cannot be resolved are ignored. A
                // field counts if it belongs to this story's asset type, to Task, or to Test,
                // because closing a story also affects its tasks and tests.
                return _dto.ImportantFields
                    .Select(field => Helper.TryAttributeDefinition(field))
                    .Where(attrDef => attrDef != null)
                    .Select(attrDef => attrDef.AssetType)
                    .Any(assetType => assetType.Equals(_dto.Oid.AssetType) ||
                                      assetType.Equals(Helper.ToAssetType("Task")) ||
                                      assetType.Equals(Helper.ToAssetType("Test")));
            }
        }

        /// <summary>
        /// Example: CheckQuickClose true with IsRequiredAtClose false gives enabled without
        /// scanning fields; with IsRequiredAtClose true and a Test field listed, it gives disabled.
        /// The || short-circuits, so the scan runs only when the rule applies.
        /// </summary>
        public bool Enabled {
            // When required-at-close applies and such fields exist, the story must be closed
            // through the normal flow rather than the quick close.
            get { return
                        _dto.CheckQuickClose &&
                        ( !IsRequiredAtClose || !HasRelevantImportantFields );
            }
        }

        public string Href {
            get { return "operation:Story.QuickClose"; }
        }

        public string Tag {
            get { return "Link'QuickClose"; }
        }
    }

    /// <summary>
    /// Inactivate item, shown only for open non-template stories.
    /// </summary>
    public class StoryInactivateAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryInactivateAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        /// <summary>
        /// Inactivate and Reactivate split on Closed: an open non-template story shows only
        /// Inactivate, and a closed one shows only Reactivate.
        /// </summary>
        public bool Visible {
            get { return !_dto.IsTemplate && _dto.AssetState < AssetState.Closed; }
        }

        public bool Enabled {
            // Reads the inherited CheckInactivate flag, so visibility and enablement come from
            // different sources.
            get { return _dto.CheckInactivate; }
        }

        public string Href {
            // Goes through a popup rather than an operation: href, unlike Reactivate.
            get { return "popup:Widgets/Details/InactivateStory"; }
        }

        public string Tag {
            get { return "Link'Inactivate"; }
        }
    }

    public class StoryReactivateAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryReactivateAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            // The >= test is the exact negation of Inactivate's < test, so a state equal to Closed
            // counts as closed.
            get { return !_dto.IsTemplate && _dto.AssetState >= AssetState.Closed; }
        }

        public bool Enabled {
            // CheckReactivate is inherited from the base dto.
            get { return _dto.CheckReactivate; }
        }

        public string Href {
            get { return "operation:Story.Reactivate"; }
        }

        public string Tag {
            get { return "Link'Reactivate'Story"; }
        }
    }

    /// <summary>
    /// Convert-to-defect item; it needs a non-template story and a visible Defect asset type.
    /// </summary>
    public class StoryConvertToDefectAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryConvertToDefectAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return !_dto.IsTemplate && Helper.ToAssetType( "Defect" ).IsVisible(); }
        }

        public bool Enabled {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator() {
            // The flag is filled from the CanConvertToDefect attribute.
            return _dto.CheckConvertToDefect;
        }

        public string Href {
            // Uses the operationandassetredirect: prefix, as the copy items do.
            get { return "operationandassetredirect:ConvertToDefect"; }
        }

        public string Tag {
            get { return "Link'ConvertToDefect'Story"; }
        }
    }

    /// <summary>
    /// Visibility, enablement, href and tag are identical to StoryConvertToDefectAction.
    /// </summary>
    public class StoryConvertToDefectAndRedirectAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryConvertToDefectAndRedirectAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            get { return !_dto.IsTemplate && Helper.ToAssetType( "Defect" ).IsVisible(); }
        }

        public bool Enabled {
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator() {
            return _dto.CheckConvertToDefect;
        }


        public string Href {
            get { return "operationandassetredirect:ConvertToDefect"; }
        }

        public string Tag {
            get { return "Link'ConvertToDefect'Story"; }
        }
    }

    /// <summary>
    /// Generates a new story from a template.
    /// </summary>
    public class TemplateGenerateStoryAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public TemplateGenerateStoryAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        public bool Visible {
            // Only a top-level template, one without a super template, can generate a story.
            // skipRank=true in the href means the new story is not placed in the ranking.
            get { return _dto.IsTemplate && !_dto.HasSuperTemplate; }
        }

        public bool Enabled {
            // Gated by CheckCopy like the copy items, although only templates can see it.
            get { return CheckOperationValidator(); }
        }

        private bool CheckOperationValidator() {
            return _dto.CheckCopy;
        }

        public string Href {
            // Unlike Template Copy, the operation list omits MakeTemplate, and appendCopyOf=false
            // is passed as in Create Template.
            get { return "operationandassetredirect:Copy?appendCopyOf=false&skipRank=true"; }
        }

        public string Tag {
            get { return "Link'Generate Story"; }
        }
    }

    /// <summary>
    /// Delete item for the story.
    /// </summary>
    public class StoryDeleteAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryDeleteAction( StoryActionMenuDto dto ) {
            _dto = dto;
        }

        /// <summary>
        /// Visibility depends only on the deleted flag, so templates show Delete too; whether it is
        /// enabled comes from IsDeletable.
        /// </summary>
        public bool Visible {
            // Example: a deleted story hides Delete; a non-deleted one with IsDeletable false
            // shows it disabled.
            get { return !_dto.IsDeleted; }
        }

        public bool Enabled {
            // IsDeletable is inherited from the base dto.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            // A popup target with no story token, like the edit item.
            get { return "popup:Widgets/Details/DeleteStoryDetails"; }
        }

        public string Tag {
            get { return "Link'Delete'Story"; }
        }
    }
}
