/*
 * Defines the menu entries for a Test. Each class implements IActionItem by reading one
 * TestActionMenuDto, and some also consult model configuration, feature toggles, metadata rights
 * or services, to decide visibility and enablement; Href and Tag are fixed strings. Values are
 * recomputed on every property read. TestActionMenu lists entry types in Separator-divided groups
 * and passes the DTO to the base menu, so each listed type must be buildable from the DTO plus
 * what its constructor requests. The regression-test entry is the only one here that evaluates
 * rights itself instead of reading a DTO flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Retrieval;
using ElviRa.Visibility;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class TestCopyAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestCopyAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Enabled mirrors CheckDeepCopy; no asset-state test is applied.
        /// </summary>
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
            get { return "Link'Copy'Test"; }
        }
    }

    public class TestQuickSignupAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;

        public TestQuickSignupAction(TestActionMenuDto dto, IModelConfiguration modelConfig)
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
                // For example, CheckQuickSignup true with CountOfOwnersThatAreMe 1 gives false,
                // because an owner cannot sign up again.
                return CheckOperationValidator() && !_dto.InstigatorIsAnOwner;
            }
        }

        private bool CheckOperationValidator()
        {
            return _dto.CheckQuickSignup;
        }

        public string Href
        {
            get { return "operation:Test.QuickSignup"; }
        }

        public string Tag
        {
            get { return "Link'QuickSignup'Test"; }
        }
    }

    /// <summary>
    /// Visibility depends on whether the RegressionTest asset type is visible, and enablement on
    /// the user's rights in the test's scope.
    /// </summary>
    public class TestGenerateRegressionTestAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public TestGenerateRegressionTestAction(TestActionMenuDto dto, IMetaModel meta, Services services)
        {
            _dto = dto;
            _services = services;
            // Looked up once when the entry is built, then reused on every Enabled read.
            _rights = meta.Rights("EditRegressionTests");
        }

        public bool Visible
        {
            get { return Helper.ToAssetType("RegressionTest").IsVisible(); }
        }

        public bool Enabled
        {
            get
            {
                // Fetches effective rights for the test's Scope on each read and checks them
                // against the whole EditRegressionTests set, so a change in rights shows up on the
                // next read.
                return _services.GetEffectiveRights(_dto.Scope).HasAll(_rights);
            }
        }

        public string Href
        {
            get { return "popup:Widgets/Menus/Details/DetailPageActions/Links/TestLinks/GenerateRegressionTest/QuickAddControl"; }
        }

        public string Tag
        {
            get { return "Link'Generate RegressionTest'Test"; }
        }
    }

    public class TestQuickCloseAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;
        private readonly FeatureToggles _features;

        public TestQuickCloseAction(TestActionMenuDto dto, IModelConfiguration modelConfig, FeatureToggles features)
        {
            _dto = dto;
            _modelConfig = modelConfig;
            _features = features;
        }

        public bool Visible
        {
            get { return _modelConfig.QuickActions.Enabled.Value; }
        }

        private bool IsRequiredAtClose
        {
            // The toggle and the scheme setting must both be on before important fields matter.
            get { return _features.IsRequiredAtCloseEnabled && _dto.IsRequiredAtClose; }
        }

        private bool HasRelevantImportantFields
        {
            // Matches attributes of the Test asset type. Lookups that yield null are skipped, and
            // an empty list gives false.
            get { return _dto.ImportantFields.Any(field => (Helper.TryAttributeDefinition(field) is var _f) && _f != null && _f.AssetType.Equals(Helper.ToAssetType("Test"))); }
        }

        public bool Enabled
        {
            // For example, CheckQuickClose true with IsRequiredAtClose false gives true without
            // scanning the important fields; with it true, any Test attribute among them gives
            // false.
            get { return _dto.CheckQuickClose && (!IsRequiredAtClose || !HasRelevantImportantFields); }
        }

        public string Href
        {
            get { return "operation:Test.QuickClose"; }
        }

        public string Tag
        {
            get { return "Link'QuickClose"; }
        }
    }

    public class TestInactivateAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestInactivateAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get
            {
                // States below Closed show Inactivate; Reactivate uses the opposite test, so
                // exactly one of the two appears.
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
            get { return "popup:Widgets/Details/InactivateTest"; }
        }

        public string Tag
        {
            get { return "Link'Inactivate"; }
        }
    }

    public class TestReactivateAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestReactivateAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get
            {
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
            get { return "operation:Test.Reactivate"; }
        }

        public string Tag
        {
            get { return "Link'Reactivate'Test"; }
        }
    }

    public class TestDeleteAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestDeleteAction(TestActionMenuDto dto)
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
                // Always shown; IsDeletable alone decides whether it can be used.
                return _dto.IsDeletable;
            }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteTestDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete'Test"; }
        }
    }

    public class TestWatchAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestWatchAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Shown only while Message assets are visible and the test has no subscription yet;
            // Unwatch inverts the subscription test, so at most one of the two shows.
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
            get { return "Link'SubscribeToAsset'Test"; }
        }
    }

    public class TestUnwatchAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestUnwatchAction(TestActionMenuDto dto)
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
            get { return "Link'UnsubscribeFromAsset'Test"; }
        }
    }

    public class TestMoveCardToTopAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestMoveCardToTopAction(TestActionMenuDto dto)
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

    public class TestConvertToStoryAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestConvertToStoryAction(TestActionMenuDto dto)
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
            return _dto.CheckConvertToStory;
        }

        public string Href
        {
            get { return "operationandassetredirect:ConvertToStory"; }
        }

        public string Tag
        {
            get { return "Link'ConvertToStory'Test"; }
        }
    }

    public class TestConvertToDefectAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestConvertToDefectAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            // Hidden when the Defect asset type is not visible; the story conversion has no such
            // check.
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
            get { return "Link'ConvertToDefect'Test"; }
        }
    }

    public class TestActionMenu : ActionMenu
    {
        /// <summary>
        /// Shared by every TestActionMenu. The regression-test entry sits in the sign-up and
        /// state-change group, between quick sign-up and quick close.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(TestEditAction),
            typeof(Separator),
            typeof(TestCopyAction),
            typeof(Separator),
            typeof(TestQuickSignupAction),
            typeof(TestGenerateRegressionTestAction),
            typeof(TestQuickCloseAction),
            typeof(TestInactivateAction),
            typeof(TestReactivateAction),
            typeof(Separator),
            typeof(TestConvertToStoryAction),
            typeof(TestConvertToDefectAction),
            typeof(TestDeleteAction),
            typeof(Separator),
            typeof(TestWatchAction),
            typeof(TestUnwatchAction)
        };

        public TestActionMenu(TestActionMenuDto dto)
            : base(ActionItemTypes)
        {
            // Runs after the base constructor has received the type list.
            this.Inject(dto);
        }
    }
}
