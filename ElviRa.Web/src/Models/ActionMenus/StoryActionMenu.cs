/*
 * Defines the items and submenus of a story's action menu. Each item implements IActionItem:
 * Visible and Enabled gate how it renders, Tag is a localization key, and Href is an action string
 * whose prefix names the handler. StoryActionMenu lists item types in display order, passes them
 * to the ActionMenu base constructor and then calls Inject with the dto. The block submenus do the
 * same with their two item types. The watch and unwatch items test the same subscription in
 * opposite ways, so at most one of them is visible.
 */
using System;
using System.Collections.Generic;
using ElviRa.Domain.Ideas;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Helpers;
using ElviRa.Web.Config;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    /// <summary>
    /// Shown only for non-template stories whose Message asset type is visible and which the user
    /// has no subscription for.
    /// </summary>
    public class StoryWatchAction : IActionItem {
        private readonly StoryActionMenuDto _dto;

        public StoryWatchAction(StoryActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return !_dto.IsTemplate && Helper.ToAssetType("Message").IsVisible()
                    && !AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken);
            }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Subscribe"; }
        }

        public string Tag {
            get { return "Link'SubscribeToAsset'Story"; }
        }
    }

   /// <summary>
   /// The mirror of StoryWatchAction: shown only when a subscription for the asset already exists.
   /// </summary>
   public class StoryUnwatchAction : IActionItem {
       private readonly StoryActionMenuDto _dto;

        public StoryUnwatchAction(StoryActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get {
                return !_dto.IsTemplate && Helper.ToAssetType("Message").IsVisible()
                    && AssetSubscriptionProcessor.HasSubscriptionForAsset(_dto.OidToken);
            }
        }

        public bool Enabled {
            get { return true; }
        }

        public string Href {
            get { return "assetsubscription:Unsubscribe"; }
        }

        public string Tag {
            get { return "Link'UnsubscribeFromAsset'Story"; }
        }
    }

    public class StoryGenerateIdea : IActionItem {
       private readonly StoryActionMenuDto _dto;
       private readonly IdeasConfig _config;
       private readonly IIdeasService _ideasService;
       private readonly IContextManager _contextManager;
       private readonly ElviRa.Web.Helpers.IUrlHelper _urlHelper;

       public StoryGenerateIdea(StoryActionMenuDto dto, IdeasConfig config, IIdeasService ideasService, IContextManager contextManager, ElviRa.Web.Helpers.IUrlHelper urlHelper) {
            _dto = dto;
            _config = config;
            _ideasService = ideasService;
            _contextManager = contextManager;
            _urlHelper = urlHelper;
        }

        /// <summary>
        /// Needs the ideas feature enabled, a non-template story, and the ideas service confirming
        /// the current member may create ideas.
        /// </summary>
        public bool Visible {
            get { return _config.IsEnabled && !_dto.IsTemplate && UserCanGenerateIdea(); }
        }

        public bool Enabled {
            // On a read-only story the item is still shown but disabled.
            get { return !_dto.IsReadOnly; }
        }
       
        public string Href {
            // The href is the generateidea: prefix followed by the URL the helper builds for the
            // GenerateIdea controller's Index action.
            get { return "generateidea:" + _urlHelper.Action("Index", "GenerateIdea"); }
        }

        public string Tag {
            get { return "Link'Generate Idea"; }
        }

        private bool UserCanGenerateIdea() {
            // The member token comes from the context manager at each read of Visible, not from
            // the dto.
            return _ideasService.CanUserCreateIdea(_contextManager.MemberContext.Token);
        }
    }

   public class BlockSubmenu<T> : SubmenuBase where T : PrimaryWorkitemMenuDto {
        private readonly T _dto;

        /// <summary>
        /// ActionItemTypes is static, so it can be passed to the base constructor before this
        /// instance's fields are set.
        /// </summary>
        public BlockSubmenu(T dto)
            : base(ActionItemTypes) {
            _dto = dto;
            Inject(_dto);
        }

        public override string Tag {
            get {
                return "Link'Block'Story";
            }
        }

        public override bool Visible {
            get {
                return !_dto.IsTemplate
                           && Helper.ToAssetType("Issue").IsVisible();
            }
        }

        public override bool Enabled {
            // Enabled only while the asset state orders before Closed in the AssetState enum and
            // the effective rights for the dto's scope pass HasSome against Rights.
            get { return _dto.AssetState < AssetState.Closed && Global.Services.GetEffectiveRights(_dto.Scope).HasSome(Rights); }
        }

        /// <summary>
        /// Virtual so subclasses can check a different rights set, as TestSetBlockSubmenu does.
        /// </summary>
        protected virtual NamedBitCollection Rights {
            get {
                return Global.MetaModel.Rights("EditTests,EditTasks");
            }
        }

       private static readonly IEnumerable<Type> ActionItemTypes = new[] { typeof(BlockWithNewAction), typeof(BlockWithExistingAction) };
    }

    public class EpicBlockSubmenu : SubmenuBase {
        private readonly EpicActionMenuDto _dto;

        public EpicBlockSubmenu(EpicActionMenuDto dto)
            : base(ActionItemTypes) {
            _dto = dto;
            Inject(_dto);
        }

        public override string Tag {
            get {
                return "Link'Block'Epic";
            }
        }

        /// <summary>
        /// Unlike BlockSubmenu, no template check is made here; only the Issue asset type's
        /// visibility counts.
        /// </summary>
        public override bool Visible {
            get {
                return Helper.ToAssetType("Issue").IsVisible();
            }
        }

        public override bool Enabled {
            get { return _dto.AssetState < AssetState.Closed && Global.Services.GetEffectiveRights(_dto.Scope).HasSome(Rights); }
        }

        protected virtual NamedBitCollection Rights {
            get {
                return Global.MetaModel.Rights("EditTests,EditTasks");
            }
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[] { typeof(BlockWithNewAction), typeof(BlockWithExistingAction) };
    }


    public class TestSetBlockSubmenu : BlockSubmenu<TestSetActionMenuDto> {
        public TestSetBlockSubmenu(TestSetActionMenuDto dto)
            : base(dto)
        {}

        /// <summary>
        /// Test-set blocking is gated by the regression-test edit right instead of the test and
        /// task edit rights.
        /// </summary>
        protected override NamedBitCollection Rights {
            get {
                return Global.MetaModel.Rights("EditRegressionTests");
            }
        }
    }

    public class BlockWithNewAction : IActionItem {

        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {
            get {
                return true;
            }
        }

        public string Href {
            get {
                var config = new {
                    title = "Title'AddBlockingIssue", position = "CenterScreen", width = 640,
                    buttons = new object[] {
                        new { text = "Link'Save", handler = "V1.Gadgets.BlockingIssue.Save", key = 13, className = "confirm-btn" },
                        new { text = "Link'Cancel", handler = "V1.Gadgets.BlockingIssue.Cancel", key = 27, className = "cancel-btn" }
                    }
                };
                // The anonymous config becomes JSON, and EscapeDataString percent-encodes its
                // braces, quotes and spaces so it fits in one query parameter.
                string json = config.ToJsonString();
                return "modalentity:BlockPrimaryWorkitemPage?config=" + System.Uri.EscapeDataString(json);
            }
        }

        public string Tag {
            get {
                return "Link'New";
            }
        }
    }

    public class BlockWithExistingAction : IActionItem {
        public bool Visible {
            get {
                return true;
            }
        }

        public bool Enabled {
            get {
                return true;
            }
        }

        public string Href {
            get {
                // A fixed href with no per-asset data; the handler for the blockwithexistingissue
                // prefix must get the context from the page.
                return "blockwithexistingissue:existing";
            }
        }

        public string Tag {
            get {
                return "Link'Existing";
            }
        }
    }

    public class StoryActionMenu : ActionMenu {

        public StoryActionMenu(StoryActionMenuDto dto) : base(ActionItemTypes) {
            Inject(dto);
        }

        /// <summary>
        /// The array order is the menu order, and each Separator type starts a new group: edit,
        /// adding, workflow, convert and delete, then subscription and idea items.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            // Edit item.
            typeof(StoryEditAction),

            typeof(Separator),
            // Adding items allowed.
            typeof(StoryPlanAction), 
            typeof(StoryAddTaskAction), 
            typeof(StoryAddTestAction), 
            typeof(StoryAddParentEpicAction),
            typeof(StoryCopyAction),

            typeof(Separator),
            typeof(StoryQuickSignupAction),
            typeof(BlockSubmenu<StoryActionMenuDto>), 
            typeof(StorySplitAction), 
            typeof(StoryQuickCloseAction), 
            typeof(StoryInactivateAction), 
            typeof(StoryReactivateAction),
            
            typeof(Separator),
            typeof(StoryConvertToDefectAction),
            typeof(StoryDeleteAction),
            typeof(Separator),
            typeof(StoryWatchAction),
            typeof(StoryUnwatchAction),
            typeof(StoryGenerateIdea),
        };

    }

}
