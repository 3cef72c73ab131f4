/*
 * Supplies the member-specific parts of a detail page, plus the bulk-edit popups that act on lists
 * of assets. The base ModelBuilder receives the database, stream, member and link services, and
 * this class overrides its relations, quick-action, tab-bar and conversation hooks. Relation
 * counts are delegated to MemberSummaryRelationshipBuilder. Each public Assign method returns a
 * MoveToAssetViewModel for one popup: the attribute the picker edits, the widget profiles that
 * list affected and unaffected items, the client action name, and whether the action is available.
 * Fields are set only in the constructor, and every call builds a fresh model.
 */
namespace ElviRa.Web.DomainServices
{
    using System.Collections.Generic;
    using System.Linq;

    using ElviRa.Localization;
    using ElviRa.Model;
    using ElviRa.Retrieval;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.Config;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Conversations;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;
    using ElviRa.Web.Persistence;
    using ElviRa.Web.Util;
    using ElviRa.Web.Visibility;

    public class MemberModelBuilder : ModelBuilder<MemberHoverViewModel, MemberSummaryViewModel>
    {
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly MemberSummaryRelationshipBuilder _memberSummaryRelationshipBuilder;
        private readonly FeatureToggles _featureToggles;
        /// <summary>
        /// Supplies the primary scope for the blank owner asset and the asset-list context token
        /// used by the role popups.
        /// </summary>
        private readonly IContextManager _contextManager;
        /// <summary>
        /// Used only by DefaultRoles, to read Role assets into DefaultRole items.
        /// </summary>
        private readonly IMappingBuilder _mappingBuilder;

        public MemberModelBuilder(
            TabBarViewModelBuilder tabBarViewModelBuilder,
            MemberSummaryRelationshipBuilder memberSummaryRelationshipBuilder,
            IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            ILinkService linkService,
            FeatureToggles featureToggles,
            IContextManager contextManager,
            IMappingBuilder mappingBuilder) : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _memberSummaryRelationshipBuilder = memberSummaryRelationshipBuilder;
            _featureToggles = featureToggles;
            _contextManager = contextManager;
            _mappingBuilder = mappingBuilder;
        }

        public override object Relations(string oidToken)
        {
            return _memberSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // The base read-only helper is consulted first. If it returns a quick action, that one
            // is kept, and only its action menu is changed.
            var qa = QuickActionIfReadOnly(oidToken);
            // Read before the branch because both outcomes use it. A collaborator never gets the
            // action menu, and in the edit case also gets no quick action.
            var isCurrentMemberACollaborator = _memberService.CurrentlyLoggedIn().IsCollaborator;

            if (qa != null)
            {
                qa.HideActionMenu = isCurrentMemberACollaborator;
                return qa;
            }
            else
            {
                // For a token T the link is "popup:Widgets/Details/QuickEditMember?oid=T".
                return new QuickAction()
                {
                    Href = "popup:Widgets/Details/QuickEditMember?oid=" + oidToken,
                    TextKey = "Link'Edit",
                    HideQuickAction = isCurrentMemberACollaborator,
                    HideActionMenu = isCurrentMemberACollaborator
                };
            }
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            var tb = _tabBarViewModelBuilder.WithLinks();
            // The two extra tabs appear only on the viewer's own member page or for a holder of
            // the ManageMembers privilege. Each tab is also gated by its own feature toggle. When
            // both apply, the permitted-apps tab comes before the push-notifications tab.
            if (oidToken == Security.LoggedInUser.Token || Locator.Resolve<ISecurityProvider>().HasPrivilege("ManageMembers"))
            {
                if (_featureToggles.AreApplicationGrantsEnabled)
                {
                    // The result of WithTab is reassigned so that later tabs and Build apply to
                    // the returned builder. Tab titles are resolved through the localizer on each
                    // call.
                    tb = tb.WithTab(Locator.Resolve<ILocalizer>().Resolve("Plural'PermittedApp"), "AccessTokenClient");
                }

                if (_featureToggles.ArePushNotificationsEnabled)
                {
                    tb = tb.WithTab(Locator.Resolve<ILocalizer>().Resolve("Menu'PushNotifications"), "NotificationConfiguration");
                }
            }

            return tb.Build("member", oidToken, selected);
        }

        public override PagedResult<ConversationViewModel> Conversations(string oidToken)
        {
            // Asks for one page of up to 10 conversations, and for the total so the paged result
            // can report how many exist in all.
            var streamRequest = new StreamRequest<Conversation> { count = 10, needTotal = true };
            streamRequest.Involving(oidToken);

            // Each conversation is wrapped in a ConversationViewModel that shares the base class's
            // ExpressionViewModelFactory.
            return StreamService
                .PagedStream(streamRequest)
                .Transform(conversation => new ConversationViewModel(conversation, ExpressionViewModelFactory));
        }

        /// <summary>
        /// isAssign switches every assign/unassign variant in the model. Example: token "Issue"
        /// with isAssign true gives the item path "//Widgets/Popups/AssignIssueToOwner/Items", a
        /// "single" lookup and the action "assignToMe".
        /// </summary>
        public MoveToAssetViewModel AssignOrUnassignToOwners(OidCollection assetList, string assetTypeToken, bool isAssign)
        {
            var assetType = assetTypeToken.ToAssetType();
            // A blank asset of the target type, placed in the primary scope context, gives the
            // valid-values filter an asset to evaluate the owner attribute against.
            var owneredAsset = new StandardAsset(assetType);
            owneredAsset.SetAttributeValue("Scope", _contextManager.PrimaryScopeContext);

            // Workitem, and any type that Is reports as one, uses the multi-valued Owners
            // attribute; every other type uses Owner. The path and lookup-type helpers below match
            // only the literal tokens.
            var ownersAttributeDefinition = assetType.Is("Workitem".ToAssetType())
                ? assetType.GetAttributeDefinition("Owners")
                : assetType.GetAttributeDefinition("Owner");

            // IsActionUnavailable is true when no oid in the list has the target type or a type
            // derived from it, so an empty list also disables the action.
            var moveToAssetViewModel = new MoveToAssetViewModel()
            {
                AssetListContextToken = assetList.Token,
                PickerAttributeDefinition = ownersAttributeDefinition,
                Instructions = isAssign ? V1LocalizableString.Create("Text'AssignToOwners") : V1LocalizableString.Create("Text'UnassignOwners"),
                ItemsProfilePath = (isAssign ? AssignOwnerWidgetPath(assetTypeToken) : UnassignOwnerWidgetPath(assetTypeToken)) + "/Items",
                NonEffectedItemsProfilePath = (isAssign ? AssignOwnerWidgetPath(assetTypeToken) : UnassignOwnerWidgetPath(assetTypeToken)) + "/NonEffectedItems",
                InputId = Gadget.UniqueID(), LookupId = Gadget.UniqueID(),

                LookupOptions = new Dictionary<string, object>
                {
                    { "lookupType", GetLookupType(assetTypeToken) },
                    { "assetType", "Member" },
                    { "showSuggestions", true },
                    { "allowUnassigned", false },
                    { "allowAny", false },
                    { "showMyself", true },
                    { "listMode", "compact" },
                    { "validvaluesfilter", ValidValuesHelper.GetValidValuesFilter2(owneredAsset, ownersAttributeDefinition) },
                },
                ActionName = isAssign ? "assignToMe" : "unassignToMe",
                LinkActionResolveKey = isAssign ? "Link'Assign" : "Link'Unassign",
                IsActionUnavailable = !assetList.Any(oid => oid.AssetType.Is(assetType))
            };

            return moveToAssetViewModel;
        }

        /// <summary>
        /// Workitem gets one shared plural popup; Request and Issue each get their own singular
        /// one. Any other token returns null, and the concatenations above then yield just "/Items"
        /// and "/NonEffectedItems".
        /// </summary>
        private string AssignOwnerWidgetPath(string assetTypeToken)
        {
            switch (assetTypeToken)
            {
                case "Workitem":
                    return "//Widgets/Popups/AssignToOwners";
                case "Request":
                case "Issue":
                    return "//Widgets/Popups/Assign" + assetTypeToken + "ToOwner";
                default:
                    return null;
            }
        }

        private string UnassignOwnerWidgetPath(string assetTypeToken)
        {
            switch (assetTypeToken)
            {
                case "Workitem":
                    return "//Widgets/Popups/UnassignOwners";
                case "Request":
                case "Issue":
                    return "//Widgets/Popups/Unassign" + assetTypeToken + "ToOwner";
                default:
                    return null;
            }
        }

        /// <summary>
        /// For the literal tokens this matches the attribute choice: Workitem's Owners accepts
        /// several members, and the Owner of Request and Issue accepts one. Other tokens give a
        /// null lookup type.
        /// </summary>
        private string GetLookupType(string assetTypeToken)
        {
            switch (assetTypeToken)
            {
                case "Workitem":
                    return "multi";
                case "Request":
                case "Issue":
                    return "single";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The context token comes from the context manager's asset-list context, not from
        /// assetList. assetList is only checked for emptiness: an empty list makes the action
        /// unavailable.
        /// </summary>
        public MoveToAssetViewModel AssignDefaultRoleToMembers(OidCollection assetList)
        {
            var defaultRoles = DefaultRoles();

            var moveToAssetViewModel = new MoveToAssetViewModel()
            {
                AssetListContextToken = _contextManager.AssetListContext.Token,
                PickerAttributeDefinition = Helper.ToAttributeDefinition("Member.DefaultRole"),
                PickerChoices = defaultRoles,
                ItemsProfilePath = "//Widgets/Popups/AssignDefaultRole/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/AssignDefaultRole/NonEffectedItems",
                ActionName = "assignDefaultRole",
                LinkActionResolveKey = "Link'Assign",
                IsActionUnavailable = !assetList.Any(),
            };

            return moveToAssetViewModel;
        }

        /// <summary>
        /// Reads Role assets ordered by their Order attribute. Each ID is copied into OidToken, and
        /// each Name is wrapped as a localizable string. The roles are read again on every call.
        /// </summary>
        private IEnumerable<DefaultRole> DefaultRoles()
        {
            return _mappingBuilder.For<DefaultRole>("Role")
                .Map("ID", (DefaultRole item, string oid) => item.OidToken = oid)
                .Map("Name", (DefaultRole item, string name) => item.Name = V1LocalizableString.Create(name))
                .OrderBy("Order")
                .Retrieve();
        }

        /// <summary>
        /// Uses a single-select member lookup on the Manager attribute. Unlike the owner popup's
        /// blank asset, this one gets no scope before the valid-values filter is computed from it.
        /// </summary>
        public MoveToAssetViewModel AssignManager(OidCollection assetList)
        {
            var assetType = "Member".ToAssetType();
            var member = new StandardAsset(assetType);
            var managerAttributeDefinition = assetType.GetAttributeDefinition("Manager");

            var moveToAssetViewModel = new MoveToAssetViewModel()
            {
                AssetListContextToken = assetList.Token,
                PickerAttributeDefinition = managerAttributeDefinition,
                ItemsProfilePath = "//Widgets/Popups/MemberAdminList/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/MemberAdminList/NonEffectedItems",
                InputId = Gadget.UniqueID(),
                LookupId = Gadget.UniqueID(),
                LookupOptions = new Dictionary<string, object>
                {
                    { "lookupType", "single" },
                    { "assetType", "Member" },
                    { "showSuggestions", true },
                    { "allowUnassigned", false },
                    { "allowAny", false },
                    { "showMyself", true },
                    { "listMode", "compact" },
                    { "validvaluesfilter", ValidValuesHelper.GetValidValuesFilter2(member, managerAttributeDefinition) },
                },
                ActionName = "assignManager",
                LinkActionResolveKey = "Link'Assign",
                IsActionUnavailable = !assetList.Any(oid => oid.AssetType.Is(assetType)),
            };

            return moveToAssetViewModel;
        }

        /// <summary>
        /// Uses the same role list, picker attribute and availability rule as
        /// AssignDefaultRoleToMembers. It differs only in its project-role picker title, its item
        /// profiles and the "assignProjectRole" action.
        /// </summary>
        public MoveToAssetViewModel AssignProjectRoleToMembers(OidCollection assetList)
        {
            var defaultRoles = DefaultRoles();

            var moveToAssetViewModel = new MoveToAssetViewModel()
            {
                AssetListContextToken = _contextManager.AssetListContext.Token,
                PickerAttributeDefinition = Helper.ToAttributeDefinition("Member.DefaultRole"),
                PickerChoices = defaultRoles,
                OverridePickerTitle = "Title'Project Role",
                ItemsProfilePath = "//Widgets/Popups/AssignMembersProjectRole/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/AssignMembersProjectRole/NonEffectedItems",
                ActionName = "assignProjectRole",
                LinkActionResolveKey = "Link'Assign",
                IsActionUnavailable = !assetList.Any(),
            };

            return moveToAssetViewModel;
        }
    }
}
