/*
 * Supplies a single-value drop-down whose editable form is an autocomplete widget. The builder
 * hands the pending updates, a fresh DropDownInfo and a unique ID to AutoCompleteEditableDropDown.
 * That class renders an outer div carrying the current and original values, a hidden input bound
 * to the attribute token, and a visible text box. The inner element IDs are derived from the outer
 * ID, and the toggle and preload scripts receive that outer ID.
 */
using System.Collections;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    [Settings(typeof(StubSettings))]
    public class AutoCompleteSingleValueDropdown : SingleValueDropDown {
        public AutoCompleteSingleValueDropdown(IControlManager controlManager,
                                    IScriptSite scriptSite,
                                    IMetaModel metaModel,
                                    ITextLinkBuilder textLinkBuilder)
            : base(controlManager, scriptSite, metaModel, textLinkBuilder) {
        }

        protected override V1ControlRenderer CreateEditableControl(ControlInfo info) {
            // A new DropDownInfo and a new unique ID are created on each call, so each editable
            // rendering gets its own set of element IDs.
            return new AutoCompleteEditableDropDown(_scriptSite, info.PendingUpdates, CreateDropDownInfo(info), _controlManager.UniqueID());
        }
    }

   public class AutoCompleteEditableDropDown : EditableDropDown
   {
    /// <summary>
    /// Keeps its own references to the constructor arguments for use in the overrides below.
    /// </summary>
    private readonly IScriptSite _scriptSite;
    private readonly IDictionary _pendingUpdates;
    private readonly DropDownInfo _info;

    public AutoCompleteEditableDropDown(IScriptSite scriptSite, IDictionary pendingupdates, DropDownInfo info, string id) : base(scriptSite, pendingupdates, info, id)
      {
       _scriptSite = scriptSite;
       _pendingUpdates = pendingupdates;
       _info = info;
      }

    override protected IRenderable CreateEditableControl()
      {
        var editableControl = new V1Div("autocomplete-dropdown svdropdown") {ID = ID}; 
        editableControl.AddClass(Class);
        // Base attributes are copied first, so the originalvalue, value and toggle assignments
        // that follow override any copied attribute with the same key.
        foreach(string key in Attributes.Keys)
        {
            editableControl.Attributes[key] = Attributes[key];
        }
        editableControl.Attributes["originalvalue"] = _info.OriginalValue;
        editableControl.Attributes["value"] = _info.Value;
        editableControl.Attributes["toggle"] = BuildClientSideToggleArgs();
        editableControl.Attributes["onmousedown"] = ScriptSite.FormatScript("V1Next.Gadgets.AutoCompleteSingleValueDropdown.Toggle(#,event)", ID);

        // Preload is registered only when the pending updates already hold an entry for this
        // attribute's token; a null dictionary means no preload.
        var preload = _pendingUpdates != null && _pendingUpdates.Contains(_info.AttributeDefinition.Token);
        if(preload) {
            _scriptSite.RegisterArray("_v1next_gadgets_autocomplete_singlevaluedropdown_preload",
                                    ID,
                                    "V1Next.Gadgets.AutoCompleteSingleValueDropdown.Preload(#)");
        }

        editableControl.AddControl(CreateDropdownContainer());
        return editableControl;
    }

    override protected IRenderable CreateDropdown()
      {
       var input = new V1Div();
       input.AddControl(CreateHiddenInputElement());
       // The text box ID is the outer ID plus "_autocomplete". For example, outer "c12" gives
       // "c12_autocomplete", and the hidden input below gets "c12_input_text".
       input.AddControl(new V1TextBox("text ui-autocomplete-input") { ID = ID + "_autocomplete", Value = _info.Text, TabIndex = 50});
       return input;
      }

    private V1Element CreateHiddenInputElement()
      {
       // _v1_updater carries the attribute token, and _parentid points back to the outer div's ID.
       var hiddenElement = new V1Hidden("text")
                            {
                                Value = _info.Value,
                                ID = ID + "_input_text",
                                Attributes =
                                    {
                                        {"originalvalue", _info.OriginalValue},
                                        {"_v1_dt", "Text"},
                                        {"_parentid", ID},
                                        {"dragsource", "false"},
                                        {"_v1_required_elements", ""},
                                        {"_v1_updater", _info.AttributeDefinition.Token}
                                    }
                            };
       return hiddenElement;
      }
   }
}
