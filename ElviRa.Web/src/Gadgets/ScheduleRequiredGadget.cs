/*
 * Shows a notice that a schedule is required for the current scope. The top-level element
 * evaluates the "Can Edit Timeboxes" predicate. If it passes, the notice gets a spacer and an
 * assign button; if not, a cannot-add message is shown instead. The button registers a modal
 * action with an ActionExecutor script. That action opens the quick-edit schedule gadget for the
 * primary scope context, with Save and Cancel links. Localizer, PredicateEvaluator and
 * SystemEntitySpace must all be injected before TopLevelElement is read.
 */
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.Util;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Gadgets {
    public class ScheduleRequiredGadget : Gadget, INeedLocalizer, INeedPredicateEvaluator, INeedSystemEntitySpace {
        public ILocalizer Localizer { private get; set; }

        public IPredicateEvaluator PredicateEvaluator { private get; set; }

        public IEntitySpace SystemEntitySpace { private get; set; }

        protected override ICompositeRenderable TopLevelElement {
            get {
                var result = new V1Div();
                // The predicate is looked up and evaluated again on every read of TopLevelElement,
                // so the result is never cached between renders.
                if(CanEditSchedules) {
                    result.AddControl(CreateMessage(), new V1Div { "&nbsp;" }, CreateActionMenu());
                } else {
                    result.AddControl(CreateInactionMessage());
                }
                AddStandardAttributes(result);
                return result;
            }
        }

        private IRenderable CreateMessage() {
            var text = Localizer.Resolve("Label'ScheduleRequired");
            return new V1Div("message") { text };
        }

        private IRenderable CreateActionMenu() {
            var quickButton = new FlexibleButton(Localizer.Resolve("Link'Assign Schedule"), ButtonClass.ButtonType.create);
            var script = new ActionExecutor();
            var actionIndex = script.AddAction(CreateAddScheduleAction());
            // The two # placeholders are filled with the executor's ID and the index returned by
            // AddAction, which is how the client click finds the action registered just above.
            var click =  Web.ScriptSite.FormatScript("V1Next.Gadgets.ActionExecutor.Execute(event,#,#,'')", script.ID, actionIndex);
            quickButton.OnClick = click;
            // The executor must be rendered to the script site; otherwise the ID referenced in the
            // click script would not exist on the page.
            script.Render(ScriptSite);
            return new V1Div("action") { quickButton };
        }

        private IRenderable CreateInactionMessage() {
            var text = Localizer.Resolve("Label'CannotAddSchedule");
            return new V1Div("message") { text };
        }

        private FluffyAction CreateAddScheduleAction() {
            var title = Localizer.Resolve("Link'Assign Schedule");
            ScriptSite.Uses("JALVERIA.Gadgets.Detail");
            // Key code 27 (Escape) triggers Cancel and 13 (Enter) triggers Save in the floating
            // gadget.
            var cancelMenuLink = new FloatingGadgetLinkImpl {Handler = "JALVERIA.True", KeyCode = 27, Title = "Link'Cancel", ClassName = "cancel-btn"};
            var saveMenuLink = new FloatingGadgetLinkImpl {Handler = "JALVERIA.Gadgets.Detail.ScheduleRequiredSave", KeyCode = 13, Title = "Link'Save", ClassName = "confirm-btn"};
            var link = new FloatGadgetActionItemImpl { Gadget = "//Gadgets/QuickEditScopeSchedule", Anchor = AnchorPoint.Center, Size = 525 };
            link.Links.Add(saveMenuLink);
            link.Links.Add(cancelMenuLink);
            // Passing the primary scope token as "Oid" makes the schedule editor target the scope
            // currently in context.
            link.Parameters.Add("Oid", ContextManager.PrimaryScopeContext.Token);
            return new ModalGadgetAction(title, true, true, link);
        }

        private bool CanEditSchedules {
            get {return PredicateEvaluator.Evaluate(SystemEntitySpace.Get<Predicate>("Can Edit Timeboxes")); }
        }
    }
}
