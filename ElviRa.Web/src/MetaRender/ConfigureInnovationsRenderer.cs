/*
 * Supplies a generic base for settings forms that adds labelled rows to a GridTable, and the ideas
 * connection settings form built on it. Each Add method makes an input tagged with the subclass's
 * UniqueInputAttribute and a key, wires its client handler from a format string filled with
 * ScriptClass, labels it through MakeLabel, and appends one row of label cell plus input cell.
 * ConfigureInnovationsRenderer registers StableKey with the client script, adds the enabled
 * checkbox, URL and secret rows, then a button row and a message row, and renders them under a
 * heading.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;

namespace ElviRa.Web.MetaRender {
    public abstract class ConfiguartionBaseRenderer<T> : BaseRefreshableRenderer<T>
        where T : IConfigureBaseController {
        /// <summary>
        /// Both V1Next formats take ScriptClass for {0}; the # in the enable format is filled
        /// afterwards by FormatScript with StableKey. Subclasses pass them in place of the
        /// V1.Gadgets defaults of the Add methods.
        /// </summary>
        protected const string V1NextFieldChangedFormat = "V1Next.Gadgets.{0}.FieldChanged(this,event);";

        protected const string V1NextEnableCheckedFormat =
            "V1Next.Gadgets.{0}.EnabledChecked(this,event,#);";

        protected ConfiguartionBaseRenderer(string id) : base(id) {
        }

        protected void AddEnabled(string labelText, bool isEnabled, GridTable table,
            string checkboxKey, string scriptNamespaceFormat = "V1.Gadgets.{0}.EnabledChecked(this,event,#)") {
            V1CheckBox checkbox = new V1CheckBox(ScriptSite) {Checked = isEnabled};
            checkbox.Attributes.Add(UniqueInputAttribute, checkboxKey);
            // With V1NextEnableCheckedFormat and ScriptClass "ConfigureInnovations", string.Format
            // gives "V1Next.Gadgets.ConfigureInnovations.EnabledChecked(this,event,#);", and
            // FormatScript then fills # from StableKey.
            checkbox.ClickHandler = Web.ScriptSite.FormatScript(string.Format(scriptNamespaceFormat, ScriptClass),
                StableKey);

            IRenderable checkboxLabel = MakeLabel(labelText, checkbox);

            var enabledRow = table.NewRowInDefaultBody();
            enabledRow.NewCell("label").AddControl(checkboxLabel);
            enabledRow.NewCell().AddControl(checkbox);
        }

        protected void AddPassword(string labelText, GridTable table, string passwordBoxKey,
            string requiredMessage, string compareMessage) {
            // Passes an empty existing password, so both boxes start with an empty value.
            AddPassword(labelText, table, passwordBoxKey, requiredMessage, compareMessage, string.Empty);
        }

        protected void AddPassword(string labelText, GridTable table, string passwordBoxKey,
            string requiredMessage, string compareMessage, string existingPassword) {
            var label = new V1Label {Text = labelText + ":"};
            var passwordRow = table.NewRowInDefaultBody();
            passwordRow.NewCell("label").AddControl(label);
            passwordRow.NewCell().AddControl(
                CreatePasswordBox(passwordBoxKey, requiredMessage, compareMessage, existingPassword));
        }

        /// <summary>
        /// Attribute name under which every input's key is stored; both password boxes share one
        /// key.
        /// </summary>
        protected abstract string UniqueInputAttribute { get; }

        protected abstract string ScriptClass { get; }

        private IRenderable CreatePasswordBox(string passwordBoxKey, string requiredMessage,
            string compareMessage, string existingPassword) {
            // Both boxes get the same key and start with the same value; only the first is
            // validated, and the second serves as the comparison target.
            var passwordBox1 = CreatePasswordTextBox(existingPassword);
            var passwordBox2 = CreatePasswordTextBox(existingPassword);
            passwordBox1.Attributes.Add(UniqueInputAttribute, passwordBoxKey);
            passwordBox2.Attributes.Add(UniqueInputAttribute, passwordBoxKey);

            V1Span error = null;
            RequiredDomValidator passwordRequired = null;
            // A null requiredMessage leaves the star span and required validator null and instead
            // prefixes " * " to the mismatch text, so "Passwords differ" becomes " * Passwords
            // differ".
            if (requiredMessage != null) {
                error = new V1Span("error") {"&nbsp;*&nbsp;"};

                passwordRequired = new RequiredDomValidator(ScriptSite)
                {ControlToValidate = passwordBox1.ID, ErrorMessage = requiredMessage};
            } else {
                compareMessage = " * " + compareMessage;
            }
            var passwordMatch = new PasswordMismatchDomValidator(ScriptSite)
            {ControlToValidate = passwordBox1.ID, ControlToCompare = passwordBox2.ID, ErrorMessage = compareMessage};

            GridTable password = new GridTable("password");
            password.NewRowInDefaultBody().NewCell().AddControl(passwordBox1, error, passwordRequired,
                passwordMatch);
            password.NewRowInDefaultBody().NewCell().AddControl(passwordBox2);
            return password;
        }

        private V1PasswordBox CreatePasswordTextBox(string existingPassword) {
            // Each password box gets TabIndex 50, and its change event calls FieldChanged in the
            // V1Next namespace for ScriptClass, whatever format the caller uses for other inputs.
            V1PasswordBox pwd = new V1PasswordBox("text") {TabIndex = 50, Value = existingPassword};
            pwd.Attributes.Add("onchange", string.Format(V1NextFieldChangedFormat, ScriptClass));
            return pwd;
        }

        protected void AddInput(string key, string labelText, int value, GridTable table, string requiredMessage,
            string scriptNamespaceFormat = "V1.Gadgets.{0}.FieldChanged(this,event);") {
            // Unlike the string overload, this one always adds the star span and a required
            // validator.
            var box = new V1TextBox("text number") {Value = value.ToString()};
            box.Attributes.Add(UniqueInputAttribute, key);
            box.Attributes.Add("onchange", string.Format(scriptNamespaceFormat, ScriptClass));

            IRenderable boxLabel = MakeLabel(labelText, box);

            V1Span error = new V1Span("error") {"&nbsp;*&nbsp;"};

            // Bounds are 1 and 65535; a value such as 70000 lies outside them and shows the
            // controller's NumberFormatterMessage.
            var numberFormatter = new RangeDomValidator(ScriptSite)
            {
                ControlToValidate = box.ID, MinimumValue = "1", MaximumValue = "65535",
                ErrorMessage = Controller.NumberFormatterMessage
            };

            var requireField = new RequiredDomValidator(ScriptSite)
            {ControlToValidate = box.ID, ErrorMessage = requiredMessage};

            var lengthForRow = table.NewRowInDefaultBody();
            lengthForRow.NewCell("label").AddControl(boxLabel);
            lengthForRow.NewCell().AddControl(box, error, numberFormatter, requireField);
        }

        protected V1ControlRenderer AddInput(string key, string labelText, string value, GridTable table,
            string requiredMessage, string regex, string regexMessage,
            string scriptNamespaceFormat = "V1.Gadgets.{0}.FieldChanged(this,event);") {
            var box = new V1TextBox("text") {Value = value};
            box.Attributes.Add(UniqueInputAttribute, key);
            box.Attributes.Add("onchange", string.Format(scriptNamespaceFormat, ScriptClass));

            IRenderable boxLabel = MakeLabel(labelText, box);

            V1Span error = null;

            // The star span appears when either validator will exist; with both messages null the
            // box gets no validators, and the cell receives nulls alongside it.
            if (requiredMessage != null || regex != null) {
                error = new V1Span("error") {"&nbsp;*&nbsp;"};
            }

            RequiredDomValidator requireField = null;
            if (requiredMessage != null) {
                requireField = new RequiredDomValidator(ScriptSite)
                {ControlToValidate = box.ID, ErrorMessage = requiredMessage};
            }

            RegexDomValidator regexValidator = null;
            if (regex != null) {
                regexValidator = new RegexDomValidator(ScriptSite)
                {
                    ControlToValidate = box.ID,
                    ErrorMessage = regexMessage,
                    ValidationExpression = regex
                };
            }

            var lengthForRow = table.NewRowInDefaultBody();
            lengthForRow.NewCell("label").AddControl(boxLabel);
            lengthForRow.NewCell().AddControl(box, error, requireField, regexValidator);
            // Returns the text box so the caller can reach it, for example its ID.
            return box;
        }

        private static IRenderable MakeLabel(string text, V1ControlRenderer input) {
            return new V1Label {Text = text + ":", For = input.ID};
        }

        /// <summary>
        /// Boolean overload: a plain checkbox with the key but no click handler, unlike AddEnabled.
        /// </summary>
        protected void AddInput(string key, string labelText, bool value, GridTable table) {
            var box = new V1CheckBox(ScriptSite) {Checked = value};
            box.Attributes.Add(UniqueInputAttribute, key);

            IRenderable boxLabel = MakeLabel(labelText, box);

            var lengthForRow = table.NewRowInDefaultBody();
            lengthForRow.NewCell("label").AddControl(boxLabel);
            lengthForRow.NewCell().AddControl(box);
        }
    }

    public class ConfigureInnovationsRenderer : ConfiguartionBaseRenderer<IConfigureInnovationsController> {
        public ConfigureInnovationsRenderer(string id) : base(id) {
        }

        protected override void InternalRender(HtmlTextWriter writer) {
            writer.WriteBreak();
            // Registers StableKey with the client before rows are built; the same key is passed to
            // the checkbox and button calls below.
            ScriptSite.RegisterScript("V1Next.Gadgets.ConfigureInnovations.Register(#)", StableKey);

            var table = new GridTable("configureinnovations");

            // The V1Next formats are passed so handlers land in the V1Next namespace. The URL row
            // has no required message, so only the regex check and star apply; the secret row is
            // required but has no regex.
            AddEnabled(Controller.IsEnabledText, Controller.InnovationsIsEnabled, table, "Innovations.Enabled",
                V1NextEnableCheckedFormat);
            AddInput("Innovations.Url", Controller.UrlLabel, Controller.Url, table, null,
                Controller.UrlRegEx, Controller.UrlRegExText, V1NextFieldChangedFormat);
            AddInput("Innovations.Secret", Controller.SecretLabel, Controller.Secret, table,
                Controller.PasswordRequiredText, null, null, V1NextFieldChangedFormat);

            // Button row: the left cell is a spacer, and the right cell holds a nested table with
            // test, save and cancel in that order.
            var leaveRow = table.NewRowInDefaultBody();
            leaveRow.NewCell().AddControl("&nbsp;");
            GridCell checkboxCell = leaveRow.NewCell();

            var buttons = new GridTable();
            var btns = buttons.NewRowInDefaultBody();

            FluffyButton saveButton = new FlexibleButton(Controller.SubmitText, ButtonClass.ButtonType.confirm);
            saveButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.Save(#);", StableKey);
            FluffyButton resetButton = new FlexibleButton(Controller.CancelText, ButtonClass.ButtonType.cancel);
            resetButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.Cancel(#);", StableKey);
            FluffyButton testButton = new FlexibleButton(Controller.TestButtonText, ButtonClass.ButtonType.alt);
            testButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.Test(#);", StableKey);
            btns.NewCell().AddControl(testButton);
            btns.NewCell().AddControl(saveButton);
            btns.NewCell().AddControl(resetButton);

            checkboxCell.AddControl(buttons);


            var messageRow = table.NewRowInDefaultBody();
            messageRow.NewCell().AddControl("&nbsp;");
            var messageCell = messageRow.NewCell("message");
            // With StableKey "abc" the message cell's id is "abc_message", derived from the same
            // key the client calls receive.
            messageCell.ID = StableKey + "_message";


            V1Div div = new V1Div {
                new V1H1 {"Configure Ideas"},
                new V1Div("configureinnovations-container") {table}
            };

            div.Render(writer);
        }

        /// <summary>
        /// Each input of this form carries this attribute with its key as value, such as
        /// "Innovations.Url".
        /// </summary>
        protected override string UniqueInputAttribute {
            get { return "_v1_innovations"; }
        }

        protected override string ScriptClass {
            get { return "ConfigureInnovations"; }
        }
    }
}
