/*
 * Builds the tree of nodes and relation hubs that a D3 graph of one asset and its related assets
 * is drawn from, by registering mapping callbacks on an injected IMapping<D3Node> builder. Each
 * configuring method only adds lambdas to the builder and returns the same instance, so calls
 * chain fluently and nothing is read until RetrieveNetwork or Retrieve asks the builder for the
 * node of _oid. Child nodes are produced through D3Service.CreateNode or CreateIdea, which receive
 * a child-mapper lambda; the lambdas here treat its arguments as the child's own AssetNetwork and
 * its oid token, so each child is configured with the same fluent methods. The relation lambdas
 * record the relation types they find visible in _relations, which is handed to D3NetworkResult
 * alongside the built root node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Visualization.Relationships;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices.Visualization {
    public class AssetNetwork {
        /// <summary>
        /// Shared by every configuring method; each Map or Each call adds to what this builder will
        /// do when Retrieve is called on it.
        /// </summary>
        private readonly IMapping<D3Node> _builder;
        /// <summary>
        /// Filled only inside mapping lambdas, so it stays empty until the builder runs them; a
        /// type is added once per node and relation whose attribute is visible, so repeats are
        /// possible.
        /// </summary>
        private readonly List<RelationType> _relations;
        private readonly string _oid;
        /// <summary>
        /// Read only by the AddAHub overload that takes setConfig, which passes it on to child
        /// networks; it stays false unless ShowClosed is called.
        /// </summary>
        private bool _showClosed;
        private readonly IAssetIconService _iconService;
        
        public AssetNetwork(IMapping<D3Node> builder, string oid, IAssetIconService iconService) {
            _builder = builder;
            _oid = oid;
            _iconService = iconService;
            _relations = new List<RelationType>();
        }

        /// <summary>
        /// Passing false also sets "$ExcludeClosed" to true in the builder's filter context, which
        /// the Dependants relation strings below refer to; passing true sets nothing in that
        /// context.
        /// </summary>
        public AssetNetwork ShowClosed(bool showClosed) {
            _showClosed = showClosed;
            if (!showClosed) {
                _builder.WithFilterContext("$ExcludeClosed", true);
            }
            return this;
        }

        public AssetNetwork MapType(RelationType relationType) {
            _builder.Each(node => { node.Type = relationType.ToString(); });
            return this;
        }

        /// <summary>
        /// With a null nodeType the id is the bare oid token and the type is the asset type of the
        /// root _oid, not of each node; otherwise, for nodeType "Story" and token T, id becomes
        /// "Story-T" and Type "Story".
        /// </summary>
        public AssetNetwork MapNodeIdAndType(string nodeType) {
            if (nodeType == null) {
                _builder.Each(node => {
                    node.id = node.OidToken;
                    node.Type = Helper.ToOid(_oid).AssetType.Token;
                });
            } else {
                _builder.Each(node => {
                    node.id = nodeType + "-" + node.OidToken;
                    node.Type = nodeType;
                });
            }

            return this;
        }

        /// <summary>
        /// Adds the children with a child mapper that does nothing, so they get no stacks or
        /// lazy-load urls of their own.
        /// </summary>
        public AssetNetwork MapChildRelation(string relation, RelationType relationType) {
            MapChildRelation(relation, relationType, (n, oid) => { });
            return this;
        }

        /// <summary>
        /// The relation's attribute must be visible in the node's scope before the type is recorded
        /// and the children are added; every item in the list must be an Oid, or the Cast throws.
        /// </summary>
        public AssetNetwork MapChildRelation(string relation, RelationType relationType, Action<AssetNetwork, string> childMapper) {
            var d3Service = Locator.Resolve<D3Service>();
            _builder.Map<ArrayList>(relation, (node, list) => {
                if (!DefinitionIsVisible(relation, node)) {
                    return;
                }
                _relations.Add(relationType);

                node.children.AddRange(list.Cast<Oid>().Select(oid => d3Service.CreateNode(oid.Token, relationType, childMapper).Retrieve()).ToList());
            });
            return this;
        }

        /// <summary>
        /// Checks the same visibility rule inline but, unlike MapOneFixed, never records
        /// relationType in _relations; a null Oid adds no child.
        /// </summary>
        public AssetNetwork MapOne(string relation, RelationType relationType, Action<AssetNetwork, string> childMapper) {
            var d3Service = Locator.Resolve<D3Service>();
            _builder.Map<Oid>(relation, (node, oid) => {
                if (!Helper.ToAssetType( node.AssetType).GetAttributeDefinition(relation).IsVisible(new ScopeAmbit(Helper.ToOid(node.ScopeOidToken)))) {
                    return;
                }
                if (oid.IsNull) {
                    return;
                }
                node.children.Add(d3Service.CreateNode(oid.Token, relationType, childMapper).Retrieve());
            });
            return this;
        }

        public AssetNetwork AddSimpleHub(RelationType relationType, string relation, object setConfig) {
            return AddAHub(relationType, relation, (n, oid) => { }, setConfig);
        }

        /// <summary>
        /// The visibility check runs before the relation type is recorded, and the empty-list check
        /// after it, so a visible but empty relation appears in _relations yet adds no hub node.
        /// </summary>
        public AssetNetwork AddAHub(RelationType relationType, string relation, Action<AssetNetwork, string> howToBuild, object setConfig) {
            string relationName = relationType.ToString();
            _builder.Map<ArrayList>(relation, (D3Node x, ArrayList list) => {
                if (!DefinitionIsVisible(relation, x)) {
                    return;
                }
                _relations.Add(relationType);
                if (list.Count == 0) {
                    return;
                }

                // Idea, Ideas and Issues use the relation name itself as the icon token; every
                // other relation asks the attribute definition for its related asset type.
                string assetTypeToken = relationType == RelationType.Idea || relationType == RelationType.Ideas || relationType == RelationType.Issues ? relationName : Helper.ToAssetType(x.AssetType).GetAttributeDefinition(relation)
                                                                               .RelatedAssetType.Token;
                var d3Service = Locator.Resolve<D3Service>();
                // The hub's id is the relation name, so two hubs of one RelationType on the same
                // node share an id.
                var hub = new D3Node {
                                         id = relationName,
                                         Name = Locator.Resolve<ILocalizer>().Resolve("Visualization'" + relationName),
                                         IsHub = true,
                                         Type = relationName,
                                         IconMarkup = _iconService.GetAssetIconMarkup(assetTypeToken),
                                         Configuration = setConfig,
                                     };
                // Items that are Oids become asset nodes; anything else is unboxed as long and
                // becomes an idea node, which throws if the boxed value has another type. Both
                // kinds inherit this network's _showClosed.
                hub.children.AddRange(list.Cast<object>()
                    .Select(o => o is Oid ? d3Service.CreateNode(((Oid)o).Token, relationType, howToBuild).ShowClosed(_showClosed).Retrieve() : d3Service.CreateIdea((long)o, relationType, howToBuild).ShowClosed(_showClosed).Retrieve())
                    .ToList());
                x.children.Add(hub);
            });
            return this;
        }

        /// <summary>
        /// Resolves the relation's attribute definition on the node's asset type and checks its
        /// visibility within the node's scope oid; the node must already carry AssetType and
        /// ScopeOidToken, which MapBasics supplies.
        /// </summary>
        private static bool DefinitionIsVisible(string relation, D3Node x) {
            return Helper.ToAssetType(x.AssetType).GetAttributeDefinition(relation).IsVisible(new ScopeAmbit(Helper.ToOid(x.ScopeOidToken)));
        }

        /// <summary>
        /// Follows the same check order as the overload above but builds a D3Hub whose icon is a
        /// skin image under svg/relationships named after the relation, sets no Configuration, and
        /// does not pass _showClosed to the children.
        /// </summary>
        public AssetNetwork AddAHub(RelationType relationType, string relation, Action<AssetNetwork, string> howToBuild) {
            string relationName = relationType.ToString();
            _builder.Map<ArrayList>(relation, (D3Node x, ArrayList list) => {
                if (!DefinitionIsVisible(relation, x)) {
                    return;
                }
                _relations.Add(relationType);
                if (list.Count == 0) {
                    return;
                }
                var d3Service = Locator.Resolve<D3Service>();
                var hub = new D3Hub {
                                        id = relationName,
                                        Name = Locator.Resolve<ILocalizer>().Resolve("Visualization'" + relationName),
                                        IsHub = true,
                                        Type = relationName,
                                        IconHref = Locator.Resolve<ISkin>().ResolveImage("svg/relationships/" + relationName + ".svg"),
                                    };
                hub.children.AddRange(list.Cast<object>().Select(o => o is Oid ? d3Service.CreateNode(((Oid)o).Token, relationType, howToBuild).Retrieve() : d3Service.CreateIdea((long)o, relationType, howToBuild).Retrieve()).ToList());
                x.children.Add(hub);
            });
            return this;
        }

        /// <summary>
        /// Runs per node, so it needs AssetType and AssetState already mapped; the wait image is
        /// the same for every node.
        /// </summary>
        public AssetNetwork MapHrefs(IUrlResolver resolver, ISkin skin, IAssetIconService assetIconService) {
            _builder.Each(x => {
                x.IconHref = assetIconService.GetAssetIconMarkup(x.AssetType, x.AssetState);
                x.HoverHref = resolver.HoverPath(x.OidToken);
                x.WaitImageHref = skin.ResolveImage("ajax-loader.gif");
            });
            return this;
        }

        /// <summary>
        /// "AssetType" is mapped twice: once as the token and once lowered for the CSS class, so a
        /// token "Story" gives the class "story".
        /// </summary>
        public AssetNetwork MapBasics() {
            _builder
                .Map<Oid>("ID", (node, o) => node.OidToken = o.Token)
                .Map<IAssetType>("AssetType", (node, type) => node.AssetType = type.Token)
                .Map<string>("Name", (node, name) => node.Name = name)
                .Map<string>("Number", (node, name) => node.Number = name)
                .Map<Oid>("Scope", (node, scopeOid) => node.ScopeOidToken = scopeOid.Token)
                .Map<bool>("IsClosed", (node, isClosed) => node.IsClosed = isClosed)
                .Map<string>("Epic.Category.ColorName", (node, colorName) => node.IconColorClass = colorName)
                .Map<IAssetType>("AssetType", (node, type) => node.IconCssClass = type.Token.ToLowerInvariant())
                .Map<AssetState>("AssetState", (node, assetState) => node.AssetState = assetState);
            return this;
        }

        /// <summary>
        /// The given oid string is used unchanged as the node's token and id, and the asset type
        /// and node type are both fixed to "Idea"; only the Summary attribute is read from the
        /// data.
        /// </summary>
        public AssetNetwork MapIdea(string oid) {
            _builder.Map<string>("Summary", (node, name) => node.Name = name)
                .Each(node => {
                    node.AssetType = "Idea";
                    node.OidToken = oid;
                    node.id = oid;
                    node.Type = "Idea";
                });
            return this;
        }

        /// <summary>
        /// The count arrives boxed as double and must be exactly that type to unbox; 3.0 adds 3 to
        /// ChildrenCount and adds the relation name to Stacks once, while 0 adds nothing to Stacks.
        /// </summary>
        public AssetNetwork StackUp(string relation, RelationType relationType) {
            _builder.Map(relation + ".@Count", (node, o) => {
                                                                int count = (int)(double)o;
                                                                node.ChildrenCount += count;
                                                                if (count > 0) {
                                                                    node.Stacks.Add(relationType.ToString());
                                                                }
            });
            return this;
        }

        /// <summary>
        /// A non-null Oid adds exactly one to ChildrenCount and one Stacks entry; the value must be
        /// an Oid or the cast throws.
        /// </summary>
        private AssetNetwork StackOne(string relation, RelationType relationType) {
            _builder.Map(relation, (node, o) => {
                if (!((Oid)o).IsNull) {
                    node.ChildrenCount += 1;
                    node.Stacks.Add(relationType.ToString());
                }
            });
            return this;
        }

        /// <summary>
        /// Each node's url carries its own oid token as the oid route value, so the action can load
        /// that node's children later.
        /// </summary>
        public AssetNetwork UnstackUrl(string action, string controller) {
            _builder.Each(n => n.LoadChildrenUrl = Locator.Resolve<IUrlHelper>().Action(action, controller, new {@oid = n.OidToken}));
            return this;
        }

        /// <summary>
        /// Unlike StackOne, this sets ChildrenCount to 1 rather than adding to it, and the url uses
        /// the relation name as the action and the node's own asset type token as the controller.
        /// </summary>
        public AssetNetwork LazyLoadOne(string relation) {
            _builder.Map(relation, (n, o) => {
                var oid = (Oid)o;

                if (oid.IsNull) {
                    return;
                }

                n.ChildrenCount = 1;
                n.LoadChildrenUrl = Locator.Resolve<IUrlHelper>().Action(relation, Helper.ToOid(n.OidToken).AssetType.Token, new { oid = n.OidToken });
            });
            return this;
        }

        /// <summary>
        /// The relation type is recorded before the null check, so a visible but empty single
        /// relation still appears in _relations; the child gets setDegree as its Configuration.
        /// </summary>
        public AssetNetwork MapOneFixed(string relation, RelationType relationType, Action<AssetNetwork, string> childMapper, object setDegree) {
            var d3Service = Locator.Resolve<D3Service>();

            _builder.Map<Oid>(relation, (node, oid) => {
                if (!DefinitionIsVisible(relation, node)) {
                    return;
                }

                _relations.Add(relationType);

                if (oid.IsNull) {
                    return;
                }

                var child = d3Service.CreateNode(oid.Token, relationType, childMapper).Retrieve();
                child.Configuration = setDegree;
                node.children.Add(child);
            });
            return this;
        }

        /// <summary>
        /// _builder.Retrieve runs before _relations is passed, so the list already holds what the
        /// mapping lambdas recorded.
        /// </summary>
        public D3NetworkResult RetrieveNetwork() {
            return new D3NetworkResult(_builder.Retrieve(_oid), _relations);
        }

        /// <summary>
        /// Same as RetrieveNetwork, with the adjustment callback passed on to D3NetworkResult.
        /// </summary>
        public D3NetworkResult RetrieveNetworkWithAdjustment(Action<List<VisualizationCustomizer>> adjustment) {
            return new D3NetworkResult(_builder.Retrieve(_oid), _relations, adjustment);
        }

        /// <summary>
        /// Returns only the root node without the relation list; useful when another network needs
        /// a built child node.
        /// </summary>
        public D3Node Retrieve() {
            return _builder.Retrieve(_oid);
        }

        /// <summary>
        /// The relation string keeps only blocking issues whose state is not Closed, and the
        /// children get no stacking.
        /// </summary>
        public AssetNetwork LinkBlockingIssues() {
            return MapChildRelation("BlockingIssues[AssetState!='Closed']", RelationType.BlockingIssues);
        }

        public AssetNetwork LinkAffectedDefects() {
            // Each affected defect shows counts for its own affected work items and open blocking
            // issues, and gets a url to load its affected work items through the Defect
            // controller.
            return MapChildRelation("AffectedPrimaryWorkitems:Defect", RelationType.AffectedPrimaryWorkitems, (n, oid) => {
                n.StackUpAffectedPrimaryWorkitems().StackUpBlockingIssues().UnstackUrl("AffectedPrimaryWorkitems", "Defect");
            });
        }

        public AssetNetwork LinkAffectedStories() {
            // Affected stories stack only open blocking issues, though their url still points at
            // AffectedPrimaryWorkitems on Story.
            return MapChildRelation("AffectedPrimaryWorkitems:Story", RelationType.AffectedPrimaryWorkitems, (n, oid) => {
                n.StackUpBlockingIssues().UnstackUrl("AffectedPrimaryWorkitems", "Story");
            });
        }

        public AssetNetwork LinkWorkItemsHub() {
            // Passes no configuration, so the hub's Configuration stays null.
            return AddSimpleHub(RelationType.Workitems, "Workitems", null);
        }

        public AssetNetwork LinkAffectedPrimaryWorkitemsHub(object settings = null) {
            // The branch is chosen per child from its oid token: a Defect token stacks both
            // relations and links to AffectedPrimaryWorkitems on Defect; any other type stacks
            // only open blocking issues and links to BlockingIssues on Story.
            return AddAHub(RelationType.AffectedPrimaryWorkitems, "AffectedPrimaryWorkitems", (n, oidToken) => {
                if (Helper.ToOid(oidToken).AssetType.Is(Helper.ToAssetType("Defect"))) {
                    n.StackUpBlockingIssues()
                        .StackUpAffectedPrimaryWorkitems()
                        .UnstackUrl("AffectedPrimaryWorkitems", "Defect");
                } else {
                    n.StackUpBlockingIssues();
                    n.UnstackUrl("BlockingIssues", "Story");
                }
            }, settings);
        }

        public AssetNetwork StackUpAffectedPrimaryWorkitems() {
            StackUp("AffectedPrimaryWorkitems", RelationType.AffectedPrimaryWorkitems);
            return this;
        }

        public AssetNetwork StackUpBlockingIssues() {
            StackUp("BlockingIssues[AssetState!='Closed']", RelationType.BlockingIssues);
            return this;
        }

        public AssetNetwork StackUpAffectedByDefects() {
            StackUp("AffectedByDefects", RelationType.AffectedByDefects);
            return this;
        }

        public AssetNetwork LinkAffectedByDefects() {
            return MapChildRelation("AffectedByDefects", RelationType.AffectedByDefects, (n, oid) => {
                n.StackUpAffectedByDefects().StackUpBlockingIssues().UnstackUrl("AffectedByDefects", "Defect");
            });
        }

        /// <summary>
        /// Registers two relations on the node: dependencies with their own stacks and lazy-load
        /// url under assetType, then open blocking issues as plain children.
        /// </summary>
        public AssetNetwork LinkDependencies(string assetType) {
            MapChildRelation("Dependencies", RelationType.Dependencies, (n, oid) => {
                n.StackUpDependencies().StackUpBlockingIssues().UnstackUrl("Dependencies", assetType);
            });
            MapChildRelation("BlockingIssues[AssetState!='Closed']", RelationType.BlockingIssues);
            return this;
        }

        public AssetNetwork StackUpDependencies() {
            StackUp("Dependencies", RelationType.Dependencies);
            return this;
        }

        public AssetNetwork StackUpDependants() {
            // The filter string compares IsClosed with $ExcludeClosed, the value ShowClosed(false)
            // puts in the filter context.
            StackUp("Dependants[IsClosed='true','false';IsClosed!=$ExcludeClosed]", RelationType.Dependants);
            return this;
        }


        /// <summary>
        /// Mirrors LinkDependencies for dependants, with the same closed filter used by
        /// StackUpDependants and a second relation adding open blocking issues.
        /// </summary>
        public AssetNetwork LinkDependants(string assetType) {

            MapChildRelation("Dependants[IsClosed='true','false';IsClosed!=$ExcludeClosed]", RelationType.Dependants, (n, oid) => {
                n.StackUpDependants().StackUpBlockingIssues().UnstackUrl("Dependants", assetType);
            });
            MapChildRelation("BlockingIssues[AssetState!='Closed']", RelationType.BlockingIssues);
            return this;
        }

        public AssetNetwork LinkParentEpic(object settings = null) {
            // The parent epic child is lazy-loadable through its own "Super" relation and also
            // stacks its parent epic; LazyLoadOne sets the count to 1 and StackOne adds one more
            // when the callbacks run in that order.
            return MapOneFixed("Super", RelationType.ParentEpic, (n, oid) => {
                n.LazyLoadOne("Super").StackUpEpic();
            }, settings);
        }

        public AssetNetwork LinkChildEpics() {
            // Child epics get no stacks here, only a url to load their own child epics.
            return MapChildRelation("Subs:Epic", RelationType.ChildEpics, (network, s) => network.UnstackUrl("Subs", "Epic"));
        }

        public AssetNetwork StackUpEpics() {
            return StackUp("Subs:Epic", RelationType.Epic);
        }

        public AssetNetwork LinkTheme(object setting = null) {
            // Identical to LinkParentTheme apart from recording RelationType.Theme instead of
            // ParentTheme.
            return MapOneFixed("Parent", RelationType.Theme, (n, oid) => {
                n.LazyLoadOne("Parent").StackUpParentTheme();
            }, setting);
        }

        public AssetNetwork LinkParentTheme(object setting = null) {
            return MapOneFixed("Parent", RelationType.ParentTheme, (n, oid) => {
                n.LazyLoadOne("Parent").StackUpParentTheme();
            }, setting);
        }

        public AssetNetwork StackUpThemes() {
            return StackUp("Children:Theme", RelationType.Theme);
        }

        public AssetNetwork StackUpDefects() {
            return StackUp("Children:Defect", RelationType.Defect);
        }

        public AssetNetwork StackUpStories() {
            return StackUp("Children:Story", RelationType.Story);
        }

        public AssetNetwork StackUpTestSets() {
            return StackUp("Children:TestSet", RelationType.TestSet);
        }

        public AssetNetwork StackUpParentTheme() {
            // Counts the single parent under the Theme stack, not ParentTheme.
            return StackOne("Parent", RelationType.Theme);
        }

        public AssetNetwork StackUpEpic() {
            // Counts the single "Super" parent under the Epic stack.
            return StackOne("Super", RelationType.Epic);
        }

        public AssetNetwork LinkChildThemes() {
            // Child themes get no stacks here, only a url to load their own child themes.
            return MapChildRelation("Children:Theme", RelationType.Theme, (network, s) => network.UnstackUrl("Children", "Theme"));
        }

        public AssetNetwork LinkPrimaryWorkitemHubs() {
            // Adds three hubs whose configurations differ only by the radius value given, for
            // blocked stories, blocked epics and blocked defects.
            return AddSimpleHub(RelationType.Story, "BlockedPrimaryWorkitems:Story", new { radius = 270 })
                    .AddSimpleHub(RelationType.Epic, "BlockedEpics", new { radius = 120 })
                    .AddSimpleHub(RelationType.Defect, "BlockedPrimaryWorkitems:Defect", new { radius = 315 });
        }

        public AssetNetwork LinkWorkitemHubs(object config = null) {
            // Adds story, defect and test set hubs with fixed radius values; config is not passed
            // to any of them.
            return AddSimpleHub(RelationType.Story, "Workitems:Story", new { radius = 270 })
                    .AddSimpleHub(RelationType.Defect, "Workitems:Defect", new { radius = 315 })
                    .AddSimpleHub(RelationType.TestSet, "Workitems:TestSet", new { radius = 225 });
        }

        public AssetNetwork LinkPrimaryWorkitemStoryHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Story, "PrimaryWorkitems:Story", setConfig);
        }

        public AssetNetwork LinkPrimaryWorkitemDefectHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Defect, "PrimaryWorkitems:Defect", setConfig);
        }

        public AssetNetwork LinkStoryHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Story, "Children:Story", setConfig);
        }

        public AssetNetwork LinkDefectHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Defect, "Children:Defect", setConfig);
        }

        public AssetNetwork LinkEpicsHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Epic, "Epics", setConfig);
        }

        public AssetNetwork LinkTestSetHub(object setConfig = null) {
            return AddSimpleHub(RelationType.TestSet, "Children:TestSet", setConfig);
        }

        public AssetNetwork LinkPrimaryWorkitemTestSetHub(object setConfig = null) {
            return AddSimpleHub(RelationType.TestSet, "BlockedPrimaryWorkitems:TestSet", setConfig);
        }

        public AssetNetwork LinkRequestsHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Requests, "Requests", setConfig);
        }

        public AssetNetwork LinkWorkitemThemeHub(object setConfig = null) {
            // Theme children in this hub show their child theme count and can lazy-load their
            // children.
            return AddAHub(RelationType.Theme, "Workitems:Theme", (network, s) => network.StackUpThemes().UnstackUrl("Children", "Theme"), setConfig);
        }

        /// <summary>
        /// This hub uses RelationType.Epic, so its hub id stays apart from theme hubs.
        /// </summary>
        public AssetNetwork LinkWorkitemEpicHub(object setConfig = null) {
            return AddAHub(RelationType.Epic, "Workitems:Epic", (network, s) => network.StackUpEpics().UnstackUrl("Subs", "Epic"), setConfig);
        }

        public AssetNetwork LinkThemeHub(object setConfig = null) {
            // Same children and child setup as LinkChildThemeHub, but recorded and identified
            // under RelationType.Theme.
            return AddAHub(RelationType.Theme, "Children:Theme", (network, s) => network.StackUpThemes().UnstackUrl("Children", "Theme"), setConfig);
        }

        public AssetNetwork LinkChildThemeHub(object setConfig = null) {
            // Hub id and recorded type are ChildTheme, so this hub does not share an id with a
            // Theme hub on the same node.
            return AddAHub(RelationType.ChildTheme, "Children:Theme", (network, s) => network.StackUpThemes().UnstackUrl("Children", "Theme"), setConfig);
        }

        public AssetNetwork LinkGoalsHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Goals, "Goals", setConfig);
        }

        public AssetNetwork LinkTasksHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Tasks, "Children:Task", setConfig);
        }

        public AssetNetwork LinkIdeasHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Ideas, "Ideas", setConfig);
        }

        public AssetNetwork LinkAffectedByDefectsHub(object setConfig = null) {
            // Each defect child stacks its own affecting defects and gets a url to load them; open
            // blocking issues are not stacked.
            return AddAHub(RelationType.AffectedByDefects, "AffectedByDefects", (n, oid) => {
                n.StackUpAffectedByDefects().UnstackUrl("AffectedByDefects", "Defect");
            }, setConfig);
        }
        public AssetNetwork LinkTestsHub(object setConfig = null) {
            return AddSimpleHub(RelationType.Tests, "Children:Test", setConfig);
        }

        public AssetNetwork LinkBlockingIssuesHub(object setConfig = null) {
            // Only blocking issues whose state is not Closed go into this hub.
            return AddSimpleHub(RelationType.BlockingIssues, "BlockingIssues[AssetState!='Closed']", setConfig);
        }

        public AssetNetwork LinkIssuesHub(object setConfig = null) {
            // Issues is one of the relations whose hub icon token is the relation name itself.
            return AddSimpleHub(RelationType.Issues, "Issues", setConfig);
        }

        public AssetNetwork LinkDependantsHub(string assetType, object settings = null) {
            // assetType picks the controller of each child's lazy-load url; unlike LinkDependants,
            // the hub reads the unfiltered "Dependants" relation while the child stacks use the
            // closed filter.
            return AddAHub(RelationType.Dependants, "Dependants", (n, oid) => {
                n.StackUpDependants().StackUpBlockingIssues().UnstackUrl("Dependants", assetType);
            }, settings);
        }

        public AssetNetwork LinkDependenciesHub(string assetType, object settings = null) {
            // assetType picks the controller of each child's lazy-load url; children stack their
            // dependencies and open blocking issues.
            return AddAHub(RelationType.Dependencies, "Dependencies",
                (n, oid) => { n.StackUpDependencies().StackUpBlockingIssues().UnstackUrl("Dependencies", assetType); }, settings);
        }

        public AssetNetwork LinkChildEpicsHub(object settings = null) {
            // Child epics inside the hub stack their own child epics and can lazy-load them,
            // unlike LinkChildEpics which adds no stacks.
            return AddAHub(RelationType.ChildEpics, "Subs:Epic", (network, s) => network.StackUpEpics().UnstackUrl("Subs", "Epic"), settings);
        }
    }
}
