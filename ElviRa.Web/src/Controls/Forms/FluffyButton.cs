/*
 * Renders an HTML button through one V1Element per instance, created on first use. Most subclasses
 * fix a label, resolved through Localizer from a localization key, and a ButtonType.
 * FlexibleButton instead takes its raw text and its type from its constructor. The base class
 * collects the ID, extra attributes, tooltip, tab index, visibility, enabled state and click
 * handler. Render registers the "V1.Html.Button" script with the resolved IScriptSite, then copies
 * these settings onto the element as attributes and CSS classes, appends the text and writes the
 * element. Tooltip reads and writes the same element that Render later writes.
 */
using System.Collections.Generic;
using System.Web.UI;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Controls;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Controls.Forms
{
    public abstract class FluffyButton : IRenderable
    {
        protected abstract string Text { get; }
        /// <summary>
        /// Render reads this when it runs: ClassName becomes a CSS class, and ToString fills the
        /// _v1_button and name attributes. The fixed subclasses override it with a constant getter.
        /// </summary>
        public virtual ButtonClass.ButtonType ButtonType { get; protected set; }
        /// <summary>
        /// The getter is private, so the ID can only be set from outside. It is emitted as an ID
        /// attribute only when it is not null or empty.
        /// </summary>
        public string ID { private get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public short TabIndex { get; set; }
        /// <summary>
        /// Emitted as a "clickhandler" attribute only when HasValue is true. The text is passed
        /// through unchanged.
        /// </summary>
        public string OnClick { get; set; }

        private V1Element _button;
        /// <summary>
        /// Attributes queued by AddAttribute until Render copies them onto the element. Indexer
        /// assignment means a repeated key overwrites the earlier value instead of adding a second
        /// entry.
        /// </summary>
        private readonly IDictionary<string, string> _attributes = new Dictionary<string, string>();

        private V1Element Button 
        {
            // Lazily creates the element, so every later access, from Tooltip or from Render,
            // works on the same instance for the life of the button.
            get { return _button ?? (_button = new V1Element(HtmlTextWriterTag.Button, "submit")); }
        }


    /// <summary>
    /// A new button renders shown and clickable unless Visible or Enabled is turned off before
    /// Render.
    /// </summary>
    protected FluffyButton()
        {
            Enabled = true;
            Visible = true;
        }

        public void Render(HtmlTextWriter writer)
        {
            ServiceLocator.Locator.Resolve<IScriptSite>().Uses("V1.Html.Button");

            if (!string.IsNullOrEmpty(ID))
            {
                Button.Attributes.Add("ID", ID);
            }

            foreach(var key in _attributes.Keys)
            {
                Button.Attributes.Add(key, _attributes[key]);
            }

            BuildLink();
            Button.AddClass(ButtonType.ClassName);
            // A hidden button is still written out; it only gets the "hidden" class.
            if (!Visible)
            {
                Button.AddClass("hidden");
            }
            // A disabled button gets both the "disabled" class and the HTML disabled attribute.
            if (!Enabled)
            {
                Button.AddClass("disabled");
                Button.Attributes.Add("disabled", "disabled");
            }
            if (OnClick.HasValue())
            {
                Button.Attributes.Add("clickhandler", OnClick);
            }
            
            // Text is read here, at render time, so the localized label is resolved on each Render
            // call.
            Button.AddControl(Text);
            Button.Render(writer);
        }

        private void BuildLink()
        {
            if (!string.IsNullOrEmpty(Tooltip))
            {
                Button.Attributes.Add("title", Tooltip);
            }
            // Besides the tab index, BuildLink sets the title (when a tooltip is set) and the
            // _v1_button, name and type attributes.
            Button.TabIndex = TabIndex;
            Button.Attributes.Add("_v1_button", ButtonType.ToString());
            Button.Attributes.Add("name", ButtonType.ToString());
            Button.Attributes.Add("type", "button");
        }

        /// <summary>
        /// The tooltip has no field of its own; it is stored directly as the element's "title"
        /// attribute.
        /// </summary>
        public string Tooltip
        {
            get { return Button.Attributes["title"]; }
            set { Button.Attributes.Add("title", value); }
        }

        /// <summary>
        /// Returns this so that calls chain, e.g. new GoButton().AddAttribute("a",
        /// "1").AddAttribute("b", "2").
        /// </summary>
        public FluffyButton AddAttribute(string attribute, string value)
        {
            _attributes[attribute] = value;
            return this;
        }

        private ILocalizerResolver _localizer;
        /// <summary>
        /// Falls back to Global.Loc when no localizer has been set. Only subclasses can read it.
        /// </summary>
        public ILocalizerResolver Localizer
        {
            protected get { return _localizer ?? Global.Loc; }
            set { _localizer = value; }
        }
    }

public class GridApplyButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Save"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.inlineconfirm;
        }
    }
}

public class GridResetButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Cancel"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.inlinecancel;
        }
    }
}

public class ResetDefaultsButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("CustomizeButton'Reset Defaults"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.resetdefaults;
        }
    }
}

public class GoButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Go"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.go;
        }
    }
}

public class ReportResetButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Reset"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.cancel;
        }
    }
}

public class CloseWindowButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Link'CloseWindow"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.closewindow;
        }
    }
}

/// <summary>
/// Uses the same label key as GridApplyButton but renders with the ok button type.
/// </summary>
public class OKButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Save"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.ok;
        }
    }
}

public class CancelButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Cancel"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.cancel;
        }
    }
}

public class DeleteButton : FluffyButton
{
    protected override string Text
    {
        get { return Localizer.Resolve("Button'Delete"); }
    }

    public override ButtonClass.ButtonType ButtonType
    {
        get
        {
            return ButtonClass.ButtonType.delete;
        }
    }
}

/// <summary>
/// The text is fixed at construction. The type defaults to generic and can be changed later through
/// SetButtonType, which takes effect on the next Render.
/// </summary>
public class FlexibleButton : FluffyButton
{
    private readonly string _text;
    protected override string Text
    {
        get { return _text; }
    }

    public override ButtonClass.ButtonType ButtonType { get; protected set; }

    public FlexibleButton(string text) : this(text, ButtonClass.ButtonType.generic){}

    public FlexibleButton(string text, ButtonClass.ButtonType buttonType)
    {
        _text = text;
        ButtonType = buttonType;
    }

    public void SetButtonType(ButtonClass.ButtonType btnType)
    {
        ButtonType = btnType;
    }
}
}
