/*
 * Renders the quick-action configuration screen as one SystemConfig div. Each section is built
 * from dummy objects supplied by the controller: groups hold actions, actions hold parameters, and
 * each parameter becomes a drop-down of options. Every drop-down carries a _v1systemconfig key
 * attribute. Its change handler calls the client EnableButtons script with the same StableKey that
 * the apply and reset buttons use, and both buttons start disabled. Only the quick actions section
 * has an enabled checkbox, and that checkbox's state decides whether its drop-downs are enabled.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.MetaControllers;
using CssClass = ElviRa.Web.Controls.ButtonClass.ButtonType;

namespace ElviRa.Web.MetaRender {
    public class ConfigureQuickActionsRenderer : BaseRefreshableRenderer<IConfigureQuickActionsController>, IRenderable {
        public ConfigureQuickActionsRenderer(string id) : base(id) {}

        private ConfigureActionsDummy GetConfigureActionsDummy() {
            return Controller.GetConfigureActionsDummy();
        }

        private ConfigureActionsDummy GetStatusChangeActionsDummy() {
            return Controller.GetStatusChangeActionsDummy();
        }
        /// <summary>
        /// Supplies the work item status change groups, which are appended below the plain status
        /// change groups in BuildStatusChangeTransitionDiv.
        /// </summary>
        private ConfigureActionsDummy GetStatusChangeActions() {
            return Controller.GetWorkItemStatusChangeActionsDummy();
        }

        private ConfigureActionsDummy GetApplyCancelActionsDummy() {
            return Controller.GetApplyCancelActionsDummy();
        }


        /// <summary>
        /// The order of these AddControl calls sets the order on the page: buttons first, then
        /// quick actions, then status change transitions.
        /// </summary>
        protected override void InternalRender(HtmlTextWriter writer) {
            var container = new V1Div("SystemConfig");
            container.AddControl(BuildApplyCancelButtonDiv());
            container.AddControl(BuildQuickActionsDiv());
            container.AddControl(BuildStatusChangeTransitionDiv());

           
            container.Render(writer);
        }


        private V1Div BuildQuickActionsDiv() {
            ConfigureActionsDummy quickActionDummy = GetConfigureActionsDummy();
            // The section's ID is the dummy's key, so BuildEnabledCheckbox can hand that ID to the
            // checkbox's click script.
            var quickActionsDiv = new V1Div("quickActionsConfig section") {
                                                                            ID = quickActionDummy.Key
                                                                        };
            var controlsDiv = new V1Div("controls");
            // The checkbox's current state is passed on as the fieldsEnabled flag, so an unchecked
            // box renders every drop-down in this section disabled.
            controlsDiv.AddControl(new IRenderable[] {
                                                        BuildEnabledCheckbox(quickActionDummy.Enabled, quickActionsDiv.ID),
                                                        new V1Div("quickActions") {
                                                                                    BuildQuickActionConfigSection(quickActionDummy.Groups, quickActionDummy.Enabled.State)
                                                                                }
                                                     });

            quickActionsDiv.AddControl(controlsDiv);
            return quickActionsDiv;
        }


        private V1Div BuildStatusChangeTransitionDiv() {
            ConfigureActionsDummy quickActionDummy = GetStatusChangeActionsDummy();
            var quickActionsDiv = new V1Div("statusChangeTransitionConfig section");
            var statusChangeActions = GetStatusChangeActions();
            // Status change fields are always enabled, and this section has no enabled checkbox.
            IRenderable section = BuildQuickActionConfigSection(quickActionDummy.Groups, true);
            // AddQuickActionConfigSections appends to the same container that
            // BuildQuickActionConfigSection returned as a V1Container. The work item groups
            // therefore render after the status change groups, and they get field sets but no H1
            // headers.
            IRenderable actionsgroup =AddQuickActionConfigSections(section as V1Container, statusChangeActions.Groups, true);
            var controlsDiv = new V1Div("controls");
			controlsDiv.AddControl(new V1Div("statusChangeTransition") {
                                                                      actionsgroup
                                                                  });
            quickActionsDiv.AddControl(controlsDiv);
           

            return quickActionsDiv;
        }

        private V1Div BuildApplyCancelButtonDiv() {
            ConfigureActionsDummy quickActionDummy = GetApplyCancelActionsDummy();
            var buttonsDiv = new V1Div("buttonWrapper") {
                                                            ID = "Buttons"
                                                        };
            buttonsDiv.AddControl(BuildButtons(quickActionDummy.ApplyText, quickActionDummy.ResetText));
            return buttonsDiv;
        }

        /// <summary>
        /// The checkbox ID serves as its _v1systemconfig key and as the label's For target, so
        /// clicking the label toggles the box. The click script is formatted with the section ID as
        /// its argument.
        /// </summary>
        private IRenderable BuildEnabledCheckbox(ActionsEnabledDummy actionsEnabledDummy, string sectionId) {
            string id = actionsEnabledDummy.Key;
            var cb = new V1CheckBox(ScriptSite) {
                                                    ID = id,
                                                    Checked = actionsEnabledDummy.State
                                                };
            cb.Attributes.Add("_v1systemconfig", id);
            cb.ClickHandler = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureQuickActions.EnabledChecked(this, event, #)", sectionId);
            var label = new V1Label {
                                        Text = "&nbsp;" + actionsEnabledDummy.Label,
                                        For = id
                                    };
            return new V1Container { cb, label };
        }

        /// <summary>
        /// Adds, for each group, an H1 header followed by one fieldset per action. An empty group
        /// list yields an empty container.
        /// </summary>
        private IRenderable BuildQuickActionConfigSection(IEnumerable<ActionGroupDummy> actionGroupDummies, bool fieldsEnabled) {
            var container = new V1Container();
            foreach (ActionGroupDummy agd in actionGroupDummies) {
                container.AddControl(new IRenderable[] {
                                                         BuildSectionHeader(agd.Label),
                                                         BuildFieldSets(agd.Actions, fieldsEnabled)
                                                     });
            }
            return container;
        }
        /// <summary>
        /// Mutates and returns the container passed in. Groups added here get no header.
        /// </summary>
        private IRenderable AddQuickActionConfigSections(V1Container container, IEnumerable<ActionGroupDummy> actionGroupDummies, bool fieldsEnabled)
        {
            foreach (ActionGroupDummy agd in actionGroupDummies)
            {
                container.AddControl(BuildFieldSets(agd.Actions, fieldsEnabled));
            }
            return container;
        }

        private V1Div BuildButtons(string applyText, string resetText) {
            // Both buttons start disabled, and their scripts are formatted with StableKey to
            // target this gadget instance.
            var apply = new FlexibleButton(applyText, CssClass.confirm) {OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureQuickActions.Apply(#)", StableKey), Enabled = false};
            var reset = new FlexibleButton(resetText, CssClass.cancel) {OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureQuickActions.Reset(#)", StableKey), Enabled = false};
            return new V1Div("buttons") { apply, reset };
        }
        private IRenderable BuildSectionHeader(string text) {
            return new V1Element(HtmlTextWriterTag.H1) {text};
        }

        private IRenderable BuildFieldSets(IEnumerable<ActionDummy> actions, bool fieldsEnabled) {
            var container = new V1Container();
            foreach (ActionDummy ad in actions) {
                container.AddControl(BuildFieldSet(ad, fieldsEnabled));
            }
            return container;
        }

        /// <summary>
        /// The legend shows the action label, and the body is a table of the action's parameters.
        /// </summary>
        private V1Fieldset BuildFieldSet(ActionDummy actionDummy, bool enabled) {
            var fs = new V1Fieldset("group") {BuildInputTable(actionDummy.Parameters, enabled)};
            fs.Legend.Class = "groupLegend";
            fs.Legend.Text = actionDummy.Label;
            return fs;
        }

        /// <summary>
        /// Adds one row per parameter, with a label cell and an assignment cell holding its
        /// drop-down.
        /// </summary>
        private GridTable BuildInputTable(IEnumerable<ActionParameterDummy> parameters, bool enabled) {
            var gt = new GridTable("quickAction");
            gt.Attributes.Add("cellspacing", "2");
            gt.Attributes.Add("cellpadding", "2");
            foreach (ActionParameterDummy pd in parameters) {
                GridRow row = gt.NewRowInDefaultBody();
                row.NewCell("label").AddControl(pd.Label);
                row.NewCell("assignment").AddControl(BuildDropDown(pd, enabled));
            }
            return gt;
        }

        private V1DropDownList BuildDropDown(ActionParameterDummy actionParameterDummy, bool enabled) {
            var ddl = new V1DropDownList("select");
            // A disabled drop-down is marked both with a CSS class and with the HTML disabled
            // attribute, and browsers do not submit disabled selects.
            if (!enabled) {
                ddl.AddClass("disabled");
                ddl.Attributes.Add("disabled", "disabled");
            }
            ddl.Attributes.Add("_v1systemconfig", actionParameterDummy.Key);
            ddl.Attributes.Add("OnChange", Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureQuickActions.EnableButtons(#)", StableKey));
            string selectedValue = actionParameterDummy.CurrentValue;
            IEnumerable<IOption> list = actionParameterDummy.Values;
            foreach (IOption option in list) {
                // ListItem takes text then value, so the option's Value is shown and its Key is
                // submitted. An item is preselected when its Key equals CurrentValue, e.g. Key "2"
                // with CurrentValue "2". If no Key matches, no item is marked selected.
                ddl.AddItem(new ListItem(option.Value, option.Key) {Selected = option.Key == selectedValue});
            }
            return ddl;
        }
    }
}
