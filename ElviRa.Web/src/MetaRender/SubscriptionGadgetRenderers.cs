/*
 * Renders add and edit forms for a subscription as a detail table. The table has a title row, name
 * and description attribute rows, an optional filter prompt, then one row per controller drop-down
 * definition. Before building, request parameters are copied onto the controller, and the wrapping
 * div gets updater attributes tied to the context asset and StableKey. Member-typed definitions
 * get an owner lookup, and all others get a drop-down with an "any" choice. The add variant also
 * reads the event definition token and adds new-item updater attributes.
 */
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender {
    public class AddSubscriptionGadgetRenderer : SubscriptionGadgetRenderer<IAddSubscriptionGadgetController> {
        public AddSubscriptionGadgetRenderer(string id) : base(id) {}

        /// <summary>
        /// Calls the base first, so ContextOidToken is set as well.
        /// </summary>
        protected override void SetParameterProperties() {
            base.SetParameterProperties();
            Controller.EventDefinitionToken = (string)Parameters["EventDefinitionToken"];
        }

        protected override void SetUpdaterAttributes(V1ControlRenderer div) {
            // Keeps the base asset and update key attributes, then marks the div as a new
            // Subscription under the same StableKey.
            base.SetUpdaterAttributes(div);
            div.Attributes.Add("_v1_updater_new_key", StableKey);
            div.Attributes.Add("_v1_updater_new_type", "Subscription");   
        }

        protected override ControlMode Mode {
            get { return ControlMode.Add; }
        }
    }

    public class EditSubscriptionGadgetRenderer : SubscriptionGadgetRenderer<IEditSubscriptionGadgetController> {
        public EditSubscriptionGadgetRenderer(string id) : base(id) {}

        protected override ControlMode Mode {
            get { return ControlMode.Edit; }
        }
    }

    public abstract class SubscriptionGadgetRenderer<ControllerType> : BaseRefreshableRenderer<ControllerType>, INeedUpdaterSite, INeedControlManager, INeedMetaModel, INeedLocalizer, INeedDataRetriever 
        where ControllerType : ISubscriptionGadgetController {
        /// <summary>
        /// These properties can only be set from outside. DataRetriever and Localizer are handed to
        /// the owner lookup.
        /// </summary>
        public IUpdaterSite UpdaterSite { private get; set; }
        public ControlManager.IControlManager ControlManager { private get; set; }
        public Meta.IMetaModel MetaModel { private get; set; }
        public ILocalizer Localizer { private get; set; }
        public IDataRetriever DataRetriever { private get; set; }

        protected static readonly IAttributeModifierRelatedAsset AttributeModifier = new GadgetAttributeModifier();

        protected SubscriptionGadgetRenderer(string id) : base(id) {}

        protected override void InternalRender(HtmlTextWriter writer) {               
            // Runs first, so the controller holds the parameter tokens before any of its members
            // are read below.
            SetParameterProperties();

            var table = new GridTable("detail");

            GridCell titleCell = table.NewRowInDefaultBody("title").NewCell("title");
            // colspan 2 spans both the label column and the value column used by later rows.
            titleCell.Attributes.Add("colspan", "2");
            titleCell.AddControl(Controller.TitleText);

            // Mode decides whether the attribute cells are built for add or for edit.
            var args = new CellArguments(Controller.Subscription) {ControlMode = Mode};

            RenderAttributeRow(args, "Subscription.Name", table.NewRowInDefaultBody("attribute"));
            RenderAttributeRow(args, "Subscription.Description", table.NewRowInDefaultBody("attribute"));

            V1Div div;

            // The prompt row appears only when at least one drop-down row follows it.
            if(Controller.Dropdowns.Any()) {
                GridCell promptCell = table.NewRowInDefaultBody("prompt").NewCell("prompt");
                promptCell.Attributes.Add("colspan", "2");
                promptCell.AddControl(Controller.FilterText);
            }

            foreach(IAttributeDefinition definition in Controller.Dropdowns)
                RenderDropdownRow(table.NewRowInDefaultBody("attribute"), definition);

            div = new V1Div("editsubscription") { table };

            SetUpdaterAttributes(div);

            div.Render(writer);
        }

        protected virtual void SetUpdaterAttributes(V1ControlRenderer div) {
            div.Attributes.Add("_v1_asset", (string)Parameters["ContextOidToken"]);
            div.Attributes.Add("_v1_update_key", StableKey);
        }

        protected virtual void SetParameterProperties() {
            Controller.ContextOidToken = (string)Parameters["ContextOidToken"];
        }

        protected abstract ControlMode Mode { get;}
        /// <summary>
        /// Label cell "l" gets the resolved title. Value cell "r" gets the select control followed
        /// by the controller's extra label.
        /// </summary>
        private void RenderDropdownRow(GridRow row, IAttributeDefinition definition) {
            row.NewCell("l").AddControl(WrapTitle(Controller.ResolveTitle(definition)));
            row.NewCell("r").AddControl(CreateSelectControl(definition), "&nbsp;" + Controller.GetExtraLabel(definition));
        }

        private IRenderable CreateSelectControl(IAttributeDefinition attributeDefinition) {
            string token = attributeDefinition.RelatedAssetType.Token;

            // Only definitions whose related asset type token is "Member" get a lookup instead of
            // a drop-down.
            if(token == "Member")
                return CreateLookup(attributeDefinition);

            return CreateDropdown(attributeDefinition);
        }

        private IRenderable CreateLookup(IAttributeDefinition attributeDefinition) {
            var info = new SubscriptionOwnerLookup.Info {
                AttributeDefinition = attributeDefinition,
                Value = Controller.Subscription.IsNewAsset ? Oid.Null : Controller.GetSelected(attributeDefinition) ?? Oid.Null
            };

            return new SubscriptionOwnerLookup(ScriptSite, DataRetriever, Localizer, info);
        }

        private IRenderable CreateDropdown(IAttributeDefinition attributeDefinition) {
            var dropDown = new V1DropDownList("select");

            dropDown.Attributes.Add("_v1_token", attributeDefinition.Token);
            // The "-" item stands for any value, and it is also what gets selected when nothing is
            // set.
            dropDown.AddItem(new ListItem(Controller.AnyText, "-"));

            Widget.FillFilterItems(dropDown, Controller.GetDropdownItems(attributeDefinition), 0);

            Oid selected = Controller.GetSelected(attributeDefinition);

            // No selection gives "-". A selection gives its token.
            dropDown.SelectedValue = selected == null? "-" : selected.Token;

            return dropDown;
        }

        private void RenderAttributeRow(CellArguments args, string columnName, GridRow row) {
            ColumnTerm term = new AttributeColumnTerm(columnName);

            row.NewCell("l").AddControl(WrapTitle(Controller.ResolveTitle(term)));
            row.NewCell("r").AddControl(term.GetCellContents(args));
        }

        /// <summary>
        /// Appends a colon and a non-breaking space, so "Name" becomes "Name:&amp;nbsp;".
        /// </summary>
        private static IRenderable WrapTitle(string title) {
            return new V1Span("AttributeLabel") { title + ":&nbsp;" };
        }
    }
}
