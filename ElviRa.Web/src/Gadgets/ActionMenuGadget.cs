/*
 * Builds an action menu for one asset. When an Asset parameter is present, that asset is used and
 * notify and generate-idea menu extenders are added; otherwise the asset comes from the context
 * OID in settings and no extender is used. The attributes needed by the configured links and by
 * the extender are merged and retrieved in one call. A deleted asset yields only a div holding a
 * non-breaking space; otherwise the builder's root menu is appended to that same div.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(ActionMenuSettings))]
    public class ActionMenuGadget : Gadget {
        protected override ICompositeRenderable TopLevelElement {
            get {
                // Runs before Parameters is read below.
                SetParameters();
                Oid oid;
                IMenuExtender menuExtender;
                if(Parameters["Asset"] != null) {
                    menuExtender = new AggregatingMenuExtender {new NotifyMenuExtender(), new GenerateIdeaFromStoryMenuExtender()};
                    oid = Helper.ToOid(Parameters["Asset"]);
                }
                else {
                    oid = Helper.ResolveContextOid(Settings.ContextOid);
                    menuExtender = null;
                }
                
                var sel = FluffyActionMenuBuilder.NeededAttributes(Settings.Links, oid.AssetType);

                // One merged selection lets a single retrieval fetch what both the links and the
                // extender need; NeededAttributes receives a null extender in the context-OID
                // case.
                sel = AttributeSelection.Merge(new[] { sel, FluffyActionMenuBuilder.NeededAttributes(menuExtender, oid.AssetType) });

                Asset asset = Global.ServicesFrontEnd.Retrieve(oid, sel);
                V1Div container = new V1Div();
                container.AddControl("&nbsp;");
                if (Helper.IsAssetDeleted(asset))
                {
                    return container;
                }

                var builder = new FluffyActionMenuBuilder(Settings.Links, asset, ScriptSite, ID
                                                          , new System.Collections.Generic.List<Oid>(), oid
                                                          , Settings.DefaultFinalScriptForExecute, Settings.QuickDisplay, menuExtender, this)
                                  {
                                      ActionsClass = Settings.ActionsClass,
                                      LinkName = Global.Loc.Resolve(Settings.LinkName)
                                  };
                AddStandardAttributes(container);
                container.AddControl(builder.Root);
                return container;
            }
        }

        protected IActionMenuSettings Settings { get { return (IActionMenuSettings) base.Settings; } }

    }
}
