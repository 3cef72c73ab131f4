/*
 * Defines the menu entries for a Task. Each entry class implements IActionItem by reading flags
 * from one TaskActionMenuDto, and some also read a tracking-settings service, model configuration
 * or feature toggles, to answer whether it is visible and enabled; Href and Tag are fixed strings.
 * Every answer is recomputed on each property read. TaskActionMenu lists entry types with
 * Separator entries between groups and hands the DTO to the base menu, so each listed type must be
 * buildable from the DTO plus whatever its constructor asks for. Most Enabled answers rest
 * directly on DTO flags such as CheckDeepCopy or IsDeletable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Models.Configuration;
using ElviRa.Visibility;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    /// <summary>
    /// Always shown; enabled only while the task's state is ordered below Closed and the task is
    /// not read-only, so a closed task shows Edit greyed out.
    /// </summary>
    public class TaskEditAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskEditAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        public bool Enabled
        {
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditTask"; }
        }

        public string Tag
        {
            get { return "Link'Edit'Task"; }
        }
    }

    public class TaskAssignAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskAssignAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        public bool Enabled
        {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            // EscapeDataString encodes the configuration so that characters such as & or = in it
            // stay inside the config query value.
            get { return "modaldirect:Gadgets/DetailTracking/TaskBoard/TaskAssignmentGadget?config=" + Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag
        {
            get { return "Link'Assign"; }
        }
    }

    /// <summary>
    /// Visible comes from the tracking check rather than from a DTO flag; Enabled only requires
    /// that the task not be read-only.
    /// </summary>
    public class TaskTrackAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;
        private readonly IEffortTrackingSettingManager _trackingInfo;

        public TaskTrackAction(TaskActionMenuDto dto, IEffortTrackingSettingManager trackingInfo)
        {
            _dto = dto;
            _trackingInfo = trackingInfo;
        }

        public bool Visible
        {
            get
            {
                return IsTaskTrackingEnabled;
            }
        }

        /// <summary>
        /// For example, a Story parent whose tracking level is On gives false and hides the entry,
        /// while any other level gives true. A TestSet parent returns before the settings lookup,
        /// so the tracking manager is never asked about it.
        /// </summary>
        protected bool IsTaskTrackingEnabled
        {
            get
            {
                //When TestSet action links are on a task card(from Test run modal) parent asset type is passed as TestSet. 
                if (_dto.ParentAssetType == "TestSet")
                    return true;
                bool isTrackingEnabledLPC =
                    _trackingInfo.GetTrackingLevel(_dto.ParentAssetType) ==
                    TrackingLevel.On;
                // set visible = false when tracking is enabled at LPC (Lowest possible level)
                return !(isTrackingEnabledLPC);
            }
        }

        public bool Enabled
        {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "modaldirect:Gadgets/DetailTracking/TaskBoard/TaskTrackingGadget?config=" + Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag
        {
            get { return "Link'Track"; }
        }
    }

    /// <summary>
    /// Enabled mirrors CheckDeepCopy through a private helper and adds no state check of its own,
    /// so the flag alone decides.
    /// </summary>
    public class TaskCopyAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskCopyAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get
            {
                return CheckOperationValidator();
            }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckDeepCopy;
        }

        public string Href
        {
            get { return "operationandassetredirect:DeepCopy"; }
        }

        public string Tag
        {
            get { return "Link'Copy'Task"; }
        }
    }

    /// <summary>
    /// Shown only when quick actions are switched on in model configuration.
    /// </summary>
    public class TaskQuickSignupAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;

        public TaskQuickSignupAction(TaskActionMenuDto dto, IModelConfiguration modelConfig)
        {
            _dto = dto;
            _modelConfig = modelConfig;
        }

        public bool Visible
        {
            get { return _modelConfig.QuickActions.Enabled.Value; }
        }

        public bool Enabled
        {
            get
            {
                // Needs both the flag and the user not already being an owner; for example,
                // CheckQuickSignup true with CountOfOwnersThatAreMe 1 gives false.
                return CheckOperationValidator() && !_dto.InstigatorIsAnOwner;
            }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckQuickSignup;
        }

        public string Href
        {
            get { return "operation:Task.QuickSignup"; }
        }

        public string Tag
        {
            get { return "Link'QuickSignup'Task"; }
        }
    }

    public class TaskQuickCloseAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;
        private readonly FeatureToggles _features;

        public TaskQuickCloseAction(TaskActionMenuDto dto, IModelConfiguration modelConfig, FeatureToggles features)
        {
            _dto = dto;
            _modelConfig = modelConfig;
            _features = features;
        }

        public bool Visible
        {
            get { return _modelConfig.QuickActions.Enabled.Value; }
        }

        /// <summary>
        /// True when at least one important-field name resolves to an attribute definition of the
        /// Task type. The is var pattern always matches and only names the lookup result, so names
        /// whose lookup yields null are skipped by the null test. An empty list gives false.
        /// </summary>
        private bool HasRelevantImportantFields
        {
            get { return _dto.ImportantFields.Any(field => (Helper.TryAttributeDefinition(field) is var _f) && _f != null && _f.AssetType.Equals(Helper.ToAssetType("Task"))); }
        }

        /// <summary>
        /// The feature toggle and the scheme's required-at-close setting must both be on; if either
        /// is off, quick close ignores important fields.
        /// </summary>
        private bool IsRequiredAtClose
        {
            get { return _features.IsRequiredAtCloseEnabled && _dto.IsRequiredAtClose; }
        }

        /// <summary>
        /// For example, CheckQuickClose true, toggle and scheme both on, and one Task attribute
        /// among the important fields give true &amp;&amp; (false || false) = false; turning off
        /// the toggle makes it true. The fields are only scanned when IsRequiredAtClose is true,
        /// and CheckQuickClose false always disables.
        /// </summary>
        public bool Enabled
        {
            get { return _dto.CheckQuickClose && (!IsRequiredAtClose || !HasRelevantImportantFields); }
        }

        public string Href
        {
            get { return "operation:Task.QuickClose"; }
        }

        public string Tag
        {
            get { return "Link'QuickClose"; }
        }
    }

    public class TaskInactivateAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskInactivateAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Inactivate and Reactivate split on the same Closed boundary, so exactly one of them is
        /// visible for any state: states below Closed show Inactivate, and Closed or later show
        /// Reactivate.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _dto.AssetState < AssetState.Closed;
            }
        }

        public bool Enabled
        {
            get
            {
                return _dto.CheckInactivate;
            }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/InactivateTask"; }
        }

        public string Tag
        {
            get { return "Link'Inactivate"; }
        }
    }

    public class TaskReactivateAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskReactivateAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get
            {
                // Mirrors the Inactivate test so that the two entries never show together.
                return _dto.AssetState >= AssetState.Closed;
            }
        }

        public bool Enabled
        {
            get
            {
                return _dto.CheckReactivate;
            }
        }

        public string Href
        {
            get { return "operation:Task.Reactivate"; }
        }

        public string Tag
        {
            get { return "Link'Reactivate'Task"; }
        }
    }

    public class TaskDeleteAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskDeleteAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Always shown; IsDeletable alone decides whether it can be used.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _dto.IsDeletable;
            }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteTaskDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete'Task"; }
        }
    }

    public class TaskWatchAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskWatchAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Watch and Unwatch test the same two conditions with the subscription check inverted.
        /// When Message assets are visible exactly one of them shows, and when they are not,
        /// neither does. The subscription lookup runs on every read of Visible.
        /// </summary>
        public bool Visible
        {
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
            get { return "Link'SubscribeToAsset'Task"; }
        }
    }

    public class TaskUnwatchAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskUnwatchAction(TaskActionMenuDto dto)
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
            get { return "Link'UnsubscribeFromAsset'Task"; }
        }
    }

    public class TaskMoveCardToTopAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskMoveCardToTopAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Always shown and enabled, whatever the DTO holds.
        /// </summary>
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

    public class TaskConvertToStoryAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskConvertToStoryAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Always shown, unlike the defect conversion, which depends on Defect visibility.
            get { return true; }
        }

        public bool Enabled
        {
            get
            {
                return CheckOperationValidator();
            }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckConvertToStory;
        }

        public string Href
        {
            get { return "operationandassetredirect:ConvertToStory"; }
        }

        public string Tag
        {
            get { return "Link'ConvertToStory'Task"; }
        }
    }

    public class TaskConvertToDefectAction : IActionItem
    {
        private readonly TaskActionMenuDto _dto;

        public TaskConvertToDefectAction(TaskActionMenuDto dto)
        {
            _dto = dto;
        }

        /// <summary>
        /// Shown only when the Defect asset type is visible.
        /// </summary>
        public bool Visible
        {
            get { return Helper.ToAssetType("Defect").IsVisible(); }
        }

        public bool Enabled
        {
            get
            {
                return CheckOperationValidator();
            }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckConvertToDefect;
        }

        public string Href
        {
            get { return "operationandassetredirect:ConvertToDefect"; }
        }

        public string Tag
        {
            get { return "Link'ConvertToDefect'Task"; }
        }
    }

    public class TaskActionMenu : ActionMenu
    {
        /// <summary>
        /// Static, so every TaskActionMenu instance shares this one list and passes it to the base
        /// class in this order.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(TaskEditAction),
            typeof(Separator),
            typeof(TaskCopyAction),
            typeof(Separator),
            typeof(TaskQuickSignupAction),
            typeof(TaskQuickCloseAction),
            typeof(TaskInactivateAction),
            typeof(TaskReactivateAction),
            typeof(Separator),
            typeof(TaskConvertToStoryAction),
            typeof(TaskConvertToDefectAction),
            typeof(TaskDeleteAction),
            typeof(Separator),
            typeof(TaskWatchAction),
            typeof(TaskUnwatchAction)
        };

        public TaskActionMenu(TaskActionMenuDto dto)
            : base(ActionItemTypes)
        {
            // Runs after the base constructor, so the DTO is supplied to a menu that already holds
            // its type list.
            this.Inject(dto);
        }
    }
}
