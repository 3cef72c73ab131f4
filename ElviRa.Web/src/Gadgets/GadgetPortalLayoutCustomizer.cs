/*
 * Renders an editing view of a named portal layout: a two-cell table with one drag-and-drop list
 * of gadgets per portal, and a checkbox on each gadget row. TopLevelElement reads the layout name
 * from the "entity" parameter and loads the layout from the system entity space. It then hands the
 * first two portals to RenderPortalCustomizer. That method takes the checked set from the user's
 * stored customization when one exists, otherwise from the portal's own selection. It hides
 * gadgets whose Active predicate fails under the injected evaluator. The client script named in
 * the row and table attributes handles the dragging.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.Gadgets {
    using System.Linq;
    using EntityStorage;
    using Global = Global;
    using Controls;
    using MetaControllers.PredicateControllers;
    using Settings;
    using UIMeta;
    using Util;
    using Injection;
    using ElviRa.Utility.Extensions;

    [Settings(typeof(StubSettings))]
    public class GadgetPortalLayoutCustomizer : Gadget, INeedPredicateEvaluator {
        /// <summary>
        /// Starts as NoopPredicateEvaluator.Default so the gadget filter in RenderPortalCustomizer
        /// has an evaluator even when none is injected through PredicateEvaluator.
        /// </summary>
        private IPredicateEvaluator _predicateEvaluator = NoopPredicateEvaluator.Default;

        protected override ICompositeRenderable TopLevelElement {
            get {
                var outerdiv = new V1Div();

                AddStandardAttributes(outerdiv);

                var layoutname = (string)Parameters["entity"];

                // The layout name is repeated on the outer div as a "layout" attribute, so the
                // client-side script can tell which layout is being edited.
                outerdiv.Attributes.Add("layout", layoutname);

                // Registers the HTML and drag scripts that the onmousedown and ondragdrop handlers
                // set on each portal table depend on.
                ScriptSite.Uses("V1.Html");
                ScriptSite.Uses("V1.Html.Drag");
                var layout = Global.SystemEntitySpace.Get<GadgetPortalLayout>(layoutname);
                var table = new GridTable("t");
                outerdiv.AddControl(table);
                var customizationbodyrow = table.NewRowInDefaultBody();
                // Only Portals[0] and Portals[1] are rendered, into the "l" and "r" cells, so the
                // layout must hold at least two portals or the indexer fails.
                RenderPortalCustomizer(customizationbodyrow.NewCell("l"), layout.Portals[0], ScriptSite);
                RenderPortalCustomizer(customizationbodyrow.NewCell("r"), layout.Portals[1], ScriptSite);
                return outerdiv;
            }
        }

        public IPredicateEvaluator PredicateEvaluator {
            get { return _predicateEvaluator; }
            set { _predicateEvaluator = value; }
        }

        private void RenderPortalCustomizer(ICompositeRenderable container, GadgetPortal gadgetPortal, IScriptSite scriptsite) {
            var eid = UIFactory.Default.EntityCustomizationId(gadgetPortal);
            // A per-user customization is looked up by the id that UIFactory derives from the
            // portal; when none exists in the user entity space, customization stays null.
            GadgetPortalCustomization customization = Global.UserEntitySpace.Exists(eid) ? Global.UserEntitySpace.Get<GadgetPortalCustomization>(eid) : null;
            var table = new GridTable("p");
            {
                table.Attributes.Add("cellspacing", "0");
                table.Attributes.Add("cellpadding", "0");
                table.Attributes.Add("width", "100%");
                // The portal ID on the table, together with the _gid on each row, lets the
                // drag-drop handlers report which gadget moved to which portal.
                table.Attributes.Add("portal", gadgetPortal.ID);
                table.Attributes.Add("ondragdrop", "V1Next.Gadgets.GadgetPortalLayoutCustomizer.DragDrop(this, drag)");
                table.Attributes.Add("onmousedown", "V1.Html.Drag.Start(event, this)");
                table.Attributes.Add("dragsourceimgsrc", Global.Skin.ResolveImage("icons/column-icon.gif"));
                table.Attributes.Add("ondragmarktarget", "V1Next.Gadgets.GadgetPortalLayoutCustomizer.DragMarkTarget(marking, drag)");
            }
            AddHeaderRow(table, gadgetPortal.Title);
            // The user's saved selection takes precedence; for example, if a customization exists
            // with Selection ["a"], only gadget "a" is checked, whatever the portal's default
            // selection holds.
            Vector<string> selection = customization != null ? customization.Selection : gadgetPortal.Selection;
            // Each gadget whose Active predicate evaluates true is projected to its id, title and
            // whether its ID is in the selection. The sequence goes through TakingFirst keyed on
            // that flag, and each resulting item becomes one row in the order it arrives.
            gadgetPortal.Gadgets
                .Where(gadget => PredicateEvaluator.Evaluate(gadget.Active))
                .Select(gadget => new { id = gadget.ID, title = gadget.Title, selected = selection.Contains(gadget.ID) })
                .TakingFirst(g => g.selected)
                .ForEach(g => { AddGadgetRow(table, g.id, g.title, g.selected, scriptsite); });
            container.AddControl(table);
        }

        /// <summary>
        /// The header row has a localized "Customize'Display" label in its "c" cell, above the
        /// checkbox column, and the localized portal title in its "t" cell.
        /// </summary>
        private static void AddHeaderRow(GridTable table, string title) {
            var row = table.NewRowInDefaultBody("h");
            var ccell = row.NewCell("c");
            ccell.AddControl(Global.Loc.Resolve("Customize'Display"));

            var tcell = row.NewCell("t");
            tcell.AddControl(Global.Loc.Resolve(title));
        }

        /// <summary>
        /// Each gadget row is both a drag source and a drag target, and carries the gadget ID in
        /// _gid. The checkbox starts out reflecting whether the gadget was in the selection.
        /// </summary>
        private static void AddGadgetRow(GridTable table, string id, string title, bool selected, IScriptSite scriptsite) {
            var row = table.NewRowInDefaultBody("b");
            {
                row.Attributes.Add("dragsource", "V1Next.Gadgets.GadgetPortalLayoutCustomizer.DragSource(this)");
                row.Attributes.Add("dragtarget", "V1Next.Gadgets.GadgetPortalLayoutCustomizer.DragTargetAboveOrBelow(this,drag,pagex,pagey)");
                row.Attributes.Add("_gid", id);
            }

            var ccell = row.NewCell("c");
            var checkbox = new V1CheckBox(scriptsite);
            ccell.AddControl(checkbox);
            checkbox.Checked = selected;

            var tcell = row.NewCell("t");
            tcell.AddControl(Global.Loc.Resolve(title));
        }
    }
}
