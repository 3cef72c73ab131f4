/*
 * Shows a popup detail form that adds or deletes either a custom column (DetailType "Column") or
 * an attribute inside one (DetailType "Attribute"), with the mode and the detail type read from
 * config. The column and the attribute are taken from the "UniqueID" query string. Child-control
 * creation makes an empty inner table, and each pre-render clears it and rebuilds a single "Main"
 * pane whose rows depend on Detail and Mode. Header links and input changes come back through
 * RaisePostBackEvent as string arguments, and these save or delete through Global.ColumnManager.
 * The "_type" postback stores the chosen asset type and definition in fields, which the later
 * rebuild uses to filter and preselect the attribute dropdown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controls
{
  public class CustomColumnDetailWidget : Widget, IPostBackEventHandler
  {
    private ModeType? _mode;
    /// <summary>
    /// Parsed case-insensitively from config "Mode" on first use and then cached; a value that
    /// names no ModeType member makes Enum.Parse throw.
    /// </summary>
    private ModeType Mode
    {
      get
      {
        return _mode ?? (_mode = (ModeType) Enum.Parse(typeof (ModeType), Config["Mode"].Value, true)).Value;
      }
    }
    
    private DetailType? _detailtype;
    /// <summary>
    /// Same lazy, case-insensitive parse as Mode, using config "DetailType".
    /// </summary>
    private DetailType Detail
    {
      get
      {
        return _detailtype ?? (_detailtype = (DetailType) Enum.Parse(typeof (DetailType), Config["DetailType"].Value, true)).Value;
      }
    }
    
    private bool _columknown;
    private IColumnManagerColumn _column;
    /// <summary>
    /// Resolves the column once per instance. The flag is set before the lookup, so a missing or
    /// empty UniqueID leaves _column null and is not retried. For "ColA/AttrB" only "ColA" is
    /// looked up.
    /// </summary>
    private IColumnManagerColumn Column
    {
      get
      {
        if (!_columknown)
        {
          _columknown = true;
          var name = HttpContext.Current.Request.QueryString["UniqueID"];
          if (!((!string.IsNullOrEmpty(name))))
            return _column;

          // the UniqueID ends with /attribute if we are looking at an attribute.
          if (name.Contains("/"))
            name = name.Split('/')[0];
          _column = Global.ColumnManager.GetColumn(name);
        }
        return _column;
      }
    }
    
    private bool _attribknown;
    private IAttributeDefinition _attribdef;
    /// <summary>
    /// The counterpart of Column: for "ColA/AttrB" it looks up "AttrB" as an attribute definition
    /// token. A UniqueID without a slash is passed whole as the token, and text after a second
    /// slash is ignored.
    /// </summary>
    private IAttributeDefinition Definition
    {
      get
      {
        if (!_attribknown)
        {
          _attribknown = true;
          var name = HttpContext.Current.Request.QueryString["UniqueID"];
          if (!string.IsNullOrEmpty(name))
          {
            // the UniqueID ends with /attribute if we are looking at an attribute.
            if (name.Contains("/"))
              name = name.Split('/')[1];
            _attribdef = Global.MetaModel.GetAttributeDefinition(name);
          }
        }
        return _attribdef;
      }
    }

    /// <summary>
    /// Set by the "_type" postback, or by AddTypeAttribute defaulting to the first allowed type.
    /// AddAttributeAttribute filters its query by this field, so it has to be set before that
    /// method runs.
    /// </summary>
    private IAssetType _selectedtype;
    private IAttributeDefinition _selecteddef;
    
    protected override string GridToken
    {
      get { return Helper.CleanStringToAsciiAlphNum(Config.Name); }
    }
    
    /// <summary>
    /// Key under which the posted JSON dictionaries carry this widget's record, in
    /// ProcessSaveColumn, ProcessSaveAttribute and the "_type" branch.
    /// </summary>
    private string GridAssetToken
    {
      get { return GridToken; }
    }

    public override string TitleTag
    {
      get
      {
        return Config["Title"].Value;
      }
    }

    private GridTable _innerTable;

    /// <summary>
    /// The validation script is registered here because the Save links call
    /// V1.Html.Validate.ValidateGadget on the client.
    /// </summary>
    protected override void InternalCreateChildControls()
    {
      ScriptSite.Uses("V1.Html.Validate");
      BuildInnerTable();
      base.InternalCreateChildControls();
    }

    private void BuildInnerTable()
    {
      _innerTable = new GridTable("DetailPageSection");
      _innerTable.Attributes.Add("_v1_update_key", GridToken);
      _innerTable.Attributes.Add("_v1_asset", GridAssetToken);
      _innerTable.Attributes.Add("_v1_filteritem", "1");
      // id and gref carry the same UniqueID that the header link scripts and the type-change
      // handler pass to the client functions.
      _innerTable.Attributes.Add("id", UniqueID);
      _innerTable.Attributes.Add("gref", UniqueID);
      _innerTable.AddClass("detail");
    }

    private enum DetailType    
    {
      Column,
      Attribute
    }

    private enum ModeType
    {
      Add,
      Delete
    }

    /// <summary>
    /// Postback events are raised before PreRender, so the rebuild here already sees the
    /// _selectedtype and _selecteddef set by a "_type" postback.
    /// </summary>
    protected override void InternalOnPreRender(EventArgs e)
    {
      RebuildTable();
      base.InternalOnPreRender(e);
    }

    private IRenderable GetTitle()
    {
      var titleTable = new GridTable("popup-header");
      var row = titleTable.NewRowInDefaultBody("titlebar");
      var title = new V1H1();
      title.AddControl(Title);
      row.NewCell("title").AddControl(title);
      AddHeaderLinks(row.NewCell("buttons"));
      return titleTable;
    }

    private void RebuildTable()
    {
      _innerTable.Clear();
      // Each input is added both to its grid cell and to Controls, so Controls is emptied together
      // with the table before the inputs are recreated.
      Controls.Clear();
      AddPane("Main");
    }

    private void AddPane(string title)
    {
      GridRow row = _innerTable.NewRowInDefaultBody();
      row.Attributes.Add("_v1_colrow", UniqueID);

      GridCell cell = row.NewCell("content");
      cell.Attributes.Add("colspan", "3");

      var table = new GridTable("Pane");
      cell.AddControl(table);
      table.AddClass("pane");
      table.Attributes.Add("width", "100%");

      AddPaneTitle(title, table);
      // Type is added before Attribute because the attribute dropdown's query uses _selectedtype,
      // which the type row fills in when it is still null.
      if (Detail == DetailType.Column)
      {
        AddPaneAttribute(table, "Title", AttributeType.Title);
      }
      else if (Detail == DetailType.Attribute)
      {
        AddPaneAttribute(table, "Type", AttributeType.Type);
        AddPaneAttribute(table, "Attribute", AttributeType.Attribute);
      }
    }

    private enum AttributeType
    {
      Title,
      Type,
      Attribute
    }

    private void AddPaneAttribute(GridTable table, string title, AttributeType type)
    {
      var row = table.NewRowInDefaultBody("item collapsed");
      // The row key combines the widget ID with the unlocalized label, for example UniqueID +
      // "_Type".
      row.Attributes.Add("_v1_colrow", UniqueID + "_" + title);
      var c = row.NewCell("right");
      c.Attributes.Add("width", "160px");
      c.AddControl(new V1Div("AttributeLabel") {Global.Loc.Resolve(title) + ":"});
      var cell = row.NewCell("value");
      if (type == AttributeType.Title)
        AddTitleAttribute(cell);
      else if (type == AttributeType.Type)
        AddTypeAttribute(cell);
      else if (type == AttributeType.Attribute)
        AddAttributeAttribute(cell);
    }

    /// <summary>
    /// In Delete mode it shows the name of the definition from the query string. In Add mode it
    /// builds the "_def" dropdown from AttributeDefinition assets that are custom, not canned, and
    /// belong to _selectedtype or a type below it. Each result is resolved in the meta model by
    /// "type.name", and entries that cannot be resolved or that have a Base are skipped.
    /// </summary>
    private void AddAttributeAttribute(GridCell c3)
    {
      if (Mode == ModeType.Delete)
      {
        if (Definition != null)
        {
          c3.AddControl(Global.Loc.Resolve(Definition.DisplayName));
        }
      }
      else if (Mode == ModeType.Add)
      {
        var dl = new DropDownList { CssClass = "select", ID = "_def" };
        // The blank first entry means nothing is chosen until the user picks, so the required
        // validator below fails.
        dl.Items.Add(new ListItem("", ""));

        var adefType = Global.MetaModel.GetAssetType("AttributeDefinition");
        var adefName = adefType.GetAttributeDefinition("Name");
        var adefTypeName = adefType.GetAttributeDefinition("Asset.Name");
        var adefCustom = adefType.GetAttributeDefinition("IsCustom");
        var adefCanned = adefType.GetAttributeDefinition("IsCanned");
        var adefAsset = adefType.GetAttributeDefinition("Asset.AssetTypesMeAndDown.Name");

        // get the attribute definitions start with all custom attributes and filter
        var q = new Query2(adefType);

        // reduce the attribute definitions that come back to ones that are custom, not canned, and
        // correspond to the selected asset type
        q.Filter.Include(adefCustom, true);
        q.Filter.Include(adefCanned, false);
        // Needs _selectedtype to be non-null, which holds when AddTypeAttribute ran first in the
        // same pane.
        q.Filter.Include(adefAsset, _selectedtype.Token);
        q.Selection.Add(adefName);
        q.Selection.Add(adefTypeName);

        var qr = Global.ServicesFrontEnd.Retrieve(q);

        var all = qr.Assets;
        foreach (var asset in all)
        {
          // A MetaException while reading either attribute skips only that asset, so one bad
          // record does not stop the list from being built.
          try
          {
            var type = asset.GetAttribute(adefTypeName).Value?.ToString();
            var name = asset.GetAttribute(adefName).Value?.ToString();
            // For example a type "A" and a name "B" give the token "A.B".
            var fullname = type + "." + name;
            IAttributeDefinition a;
            try
            {
              a = Global.MetaModel.GetAttributeDefinition(fullname);
            }
            catch (MetaException)
            {
              // guess there was an attributedef that doesn't correspond to one in the metamodel.
              continue;
            }
            
            // don't list derived attributes, since they can't be customized.
            if (a.Base != null)
              continue;
            var li = new ListItem(Global.Loc.Resolve(a.DisplayName), a.Token);
            dl.Items.Add(li);
            // Interface operands make == a reference comparison, so the item is preselected only
            // when the meta model returns the same instance the "_type" postback stored.
            if (a == _selecteddef)
              dl.SelectedIndex = dl.Items.Count - 1;
          }
          catch (MetaException)
          {
          }
        }

        ((IBasePage)Page).RegisterUpdater(dl, "_def");
        Controls.Add(dl);
        c3.AddControl(dl);
        var valColor = new RequiredDomValidator(ScriptSite)
        {
          ErrorMessage = Global.Loc.Resolve("Validation'Required'Field"),
          ControlToValidate = dl.ClientID
        };
        var rfspanColor = new V1Span("error")
        {
          "&nbsp;*&nbsp;", valColor
        };
        // The error span is tagged with the widget's config name, the same tag used for the title
        // validator's span.
        rfspanColor.Attributes.Add("error", Config.Name);
        c3.AddControl(rfspanColor);
      }
    }

    /// <summary>
    /// In Delete mode it shows the asset type that owns the definition. In Add mode it builds the
    /// "_type" dropdown from the config's allowed custom-attribute types, leaving out invisible
    /// types and types the column already covers as an ancestor or a descendant, sorted by display
    /// name.
    /// </summary>
    private void AddTypeAttribute(GridCell c3)
    {
      if (Mode == ModeType.Delete)
      {
        if (Definition != null)
        {
          c3.AddControl(Global.Loc.Resolve(Definition.AssetType.DisplayName));
        }
      }
      else if (Mode == ModeType.Add)
      {
        DropDownList dl = new DropDownList { CssClass = "select", ID = "_type" };
        dl.Attributes.Add("_v1_updater", "_type");
        // Changing the selection calls the client updater with this widget's grid token and ID.
        HookEvent(dl, "change", "V1.Widgets.Updater_CustomColumn_TypeChanged(this,event,'" + GridToken + "','" + UniqueID + "');");

        var attrasllowed = new AssetTypeSelection(Config["//AssetTypeCollections/AllowedCustomAttributes"].Value, Global.MetaModel);

        // the custom column can only include assets corresponding to the types we constructed
        // based on our config file. Start with all the custom asset types and remove ones that we won't allow
        var list = attrasllowed.
            Where(t => (!Column.AssetTypes.IncludesAncestorOrDescendantOf(t)) && Global.Visibility.IsVisible(t)).
              Select(t => new {item = t, ListItem = new ListItem(Global.Loc.Resolve(t.DisplayName), t.Token)}).OrderAlphabeticallyBy(item => item.ListItem.Text);

        dl.Items.AddRange(list.Select(i => i.ListItem).ToArray());

        // If every allowed type was filtered out, First throws here.
        if (_selectedtype == null)
          _selectedtype = list.First().item;

        // select the appropriate item corresponding to the one in the selectedtype member variable
        dl.SelectedIndex = list.IndexOf(i => i.item == _selectedtype);

        // initialize the linked dl2 with the TypeChanged javascript call.
        ScriptSite.RegisterScript("V1.Widgets.Updater_OnChange(document.getElementById('_type'))");

        Controls.Add(dl);
        c3.AddControl(dl);
      }
    }

    /// <summary>
    /// Add mode shows a required "_title" text box. Delete mode shows the HTML-encoded value of the
    /// column, but only when it is a CustomProfileColumn. Any exception replaces the cell's
    /// contents with an exception widget.
    /// </summary>
    private void AddTitleAttribute(GridCell c3)
    {
      try
      {
        if (Mode == ModeType.Add)
        {
          var ta = new TextBox {CssClass = "text", ID = "_title"};
          ((IBasePage)Page).RegisterUpdater(ta, "_title");
          Controls.Add(ta);
          c3.AddControl(ta);

          var valName = new RequiredDomValidator(ScriptSite)
          {
            ErrorMessage = Global.Loc.Resolve("Validation'Required'Title"),
            ControlToValidate = ta.ClientID
          };

          var rfspanName = new V1Span("error")
          {
            "&nbsp;*&nbsp;",
            valName
          };
          rfspanName.Attributes.Add("error", Config.Name);
          c3.AddControl(rfspanName);
        }
        else if (Mode == ModeType.Delete)
        {
          if (Column != null)
            if (Column is ColumnManager.CustomProfileColumn)
          {
            var ckv = new V1Span();
            ckv.AddControl(HttpUtility.HtmlEncode(((ColumnManager.CustomProfileColumn) Column).Value));
            c3.AddControl(ckv);
          }
        }
      }
      catch (Exception ex)
      {
        // Controls added to the cell before the failure are removed, so only the error is shown.
        c3.ClearControls();
        c3.AddControl(CreateExceptionWidget(ex));
      }
    }

    private static void AddPaneTitle(string title, GridTable table)
    {
      GridCell cell = table.NewRowInDefaultBody("DetailPaneTitle").NewCell();
      cell.Attributes.Add("colspan", "3");
      cell.AddControl(Global.Loc.Resolve(title));
    }

    /// <summary>
    /// Add mode shows Save, Save and New, and Cancel, with Enter bound to Save and New and Escape
    /// to Cancel. Delete mode shows Delete and Cancel, with Enter bound to Delete. Cancel and
    /// Delete post back "cancel" and "delete" directly.
    /// </summary>
    private void AddHeaderLinks(ICompositeRenderable c)
    {
      if (Mode == ModeType.Add)
      {
        var linkSave = new HyperLink
        {
          Text = Global.Loc.Resolve("Link'Save"),
          CssClass = ButtonClass.ButtonType.confirm.ClassName
        };
        // The client save runs only if gadget validation passes; the first argument is false here
        // and true for Save and New.
        HookEvent(linkSave, "click", "if (V1.Html.Validate.ValidateGadget('" + UniqueID + "')) { V1.Widgets.CustomPostUpdates(false,'" + GridToken + "','" + UniqueID + "');};");
        Controls.Add(linkSave);
        c.AddControl(linkSave);
        c.AddControl("&nbsp");

        var linkSaveAndNew = new HyperLink
        {
          Text = Global.Loc.Resolve("Link'Save and New"),
          CssClass = ButtonClass.ButtonType.confirm.ClassName
        };
        HookEvent(linkSaveAndNew, "click", "if (V1.Html.Validate.ValidateGadget('" + UniqueID + "')) { V1.Widgets.CustomPostUpdates(true,'" + GridToken + "','" + UniqueID + "');};");
        Controls.Add(linkSaveAndNew);
        c.AddControl(linkSaveAndNew);
        c.AddControl("&nbsp;");
        ((IBasePage) Page).RegisterDefaultEnter(linkSaveAndNew);

        var linkCancel = new HyperLink
        {
          Text = Global.Loc.Resolve("Link'Cancel"),
          CssClass = ButtonClass.ButtonType.cancel.ClassName
        };
        HookEvent(linkCancel, "click", Page.ClientScript.GetPostBackEventReference(this, "cancel"));
        Controls.Add(linkCancel);
        c.AddControl(linkCancel);
        ((IBasePage) Page).RegisterDefaultEscape(linkCancel);
      }
      else if (Mode == ModeType.Delete)
      {
        var linkDelete = new HyperLink
        {
          Text = Global.Loc.Resolve("Link'Delete"),
          CssClass = ButtonClass.ButtonType.confirm.ClassName
        };
        HookEvent(linkDelete, "click", Page.ClientScript.GetPostBackEventReference(this, "delete"));
        Controls.Add(linkDelete);
        c.AddControl(linkDelete);
        c.AddControl("&nbsp;");
        ((IBasePage) Page).RegisterDefaultEnter(linkDelete);

        var linkCancel = new HyperLink
        {
          Text = Global.Loc.Resolve("Link'Cancel"),
          CssClass = ButtonClass.ButtonType.cancel.ClassName
        };
        HookEvent(linkCancel, "click", Page.ClientScript.GetPostBackEventReference(this, "cancel"));
        Controls.Add(linkCancel);
        c.AddControl(linkCancel);
        ((IBasePage) Page).RegisterDefaultEscape(linkCancel);
      }
    }

    /// <summary>
    /// Json.NET maps the posted keys "_type" and "_def" onto these property names, the same keys
    /// used for the dropdown IDs and updaters.
    /// </summary>
    private class SaveAttributeRecord
    {
      public string _type { get; set; }
      public string _def { get; set; }
    }

    /// <summary>
    /// Draws the header and then the inner table, instead of the default walk over Controls.
    /// </summary>
    protected override void RenderChildren(HtmlTextWriter writer)
    {
      GetTitle().Render(writer);
      _innerTable.Render(writer);
    }

    protected override void InternalRender(HtmlTextWriter writer)
    {
      base.InternalRender(writer);
      // RefreshOpener is set in RaisePostBackEvent by every save or delete.
      if (RefreshOpener)
      {
        ScriptSite.RegisterScript("V1.Widgets.RefreshMyOpenerOnClose()");
      }
    }

    /// <summary>
    /// Dispatches on the argument. "cancel" always closes. "auto" saves and stays open. "post"
    /// saves and closes. "delete" deletes and closes. "_type" only records the new selection.
    /// Remove(0, 5) drops the four-letter prefix and one separator character, so "post:{...}"
    /// leaves "{...}". "_type" is five letters, hence Remove(0, 6).
    /// </summary>
    public void RaisePostBackEvent(string eventArgument)
    {
      bool close = false;
      if (eventArgument == "cancel")
      {
        close = true;
      }
      else if (Detail == DetailType.Column)
      {
        if (eventArgument.StartsWithOrdinal("auto"))
        {
          RefreshOpener = true;
          eventArgument = eventArgument.Remove(0, 5);
          var dict = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>(eventArgument);
          ProcessSaveColumn(dict);
        }
        else if (eventArgument.StartsWithOrdinal("post"))
        {
          close = true;
          RefreshOpener = true;
          eventArgument = eventArgument.Remove(0, 5);
          var dict = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>(eventArgument);
          ProcessSaveColumn(dict);
        }
        else if (eventArgument == "delete")
        {
          close = true;
          RefreshOpener = true;
          Global.ColumnManager.DeleteCustomColumn(Column);
        }
      }
      else if (Detail == DetailType.Attribute)
      {
        if (eventArgument.StartsWithOrdinal("auto"))
        {
          RefreshOpener = true;
          eventArgument = eventArgument.Remove(0, 5);
          var dict = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, SaveAttributeRecord>>(eventArgument);
          ProcessSaveAttribute(dict);
        }
        else if (eventArgument.StartsWithOrdinal("post"))
        {
          close = true;
          RefreshOpener = true;
          eventArgument = eventArgument.Remove(0, 5);
          var dict = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, SaveAttributeRecord>>(eventArgument);
          ProcessSaveAttribute(dict);
        }
        else if (eventArgument.StartsWithOrdinal("_type"))
        {
          eventArgument = eventArgument.Remove(0, 6);
          var dict = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, SaveAttributeRecord>>(eventArgument);
          // Throws KeyNotFoundException if the JSON has no entry for this widget's token.
          var sav = dict[GridAssetToken];
          _selectedtype = Global.MetaModel.GetAssetType(sav._type);
          var candidate = sav._def;
          // An empty "_def" leaves _selecteddef as it was.
          if (!String.IsNullOrEmpty(candidate))
          {
            _selecteddef = Global.MetaModel.GetAttributeDefinition(candidate);
          }
        }
        else if (eventArgument == "delete")
        {
          close = true;
          RefreshOpener = true;
          Global.ColumnManager.RemoveNonCannedAttribute(Column, Definition);
        }
      }

      // Only "cancel", "post" and "delete" set close, so "auto" and "_type" leave the window open.
      if (close)
        BasePage.CloseWindow(RefreshOpener);
    }

    /// <summary>
    /// Column names are checked as "Column_" + title, so the title "Risk" is rejected if
    /// "Column_Risk" exists. In that case the error is logged, the posted update is rolled back and
    /// nothing is created.
    /// </summary>
    private void ProcessSaveColumn(System.Collections.Generic.IDictionary<string, System.Collections.Generic.Dictionary<string, string>> dict)
    {
      var rec = dict[GridAssetToken];
      string title = rec["_title"];
      var colex = Global.ColumnManager.GetColumn("Column_" + title);
      if (colex != null)
      {
        ((IBasePage) Page).LogError(Global.Loc.Resolve("Violation'Column Name Already Taken"));
        ((IBasePage) Page).RollbackUpdate(dict, GridToken, GridAssetToken);
        return;
      }
      Global.ColumnManager.CreateCustomColumn(title);
    }

    /// <summary>
    /// When at.Is(ad.AssetType) holds, the definition is looked up again by name on the chosen
    /// type, so the column stores the definition as seen from the type the user picked. Otherwise
    /// it throws with both tokens and the column name.
    /// </summary>
    private void ProcessSaveAttribute(System.Collections.Generic.IDictionary<string, SaveAttributeRecord> dict)
    {
      var rec = dict[GridAssetToken];
      string type = rec._type;
      string attribute = rec._def;
      var at = Global.MetaModel.GetAssetType(type);
      var ad = Global.MetaModel.GetAttributeDefinition(attribute);
      if (at.Is(ad.AssetType))
      {
        ad = at.GetAttributeDefinition(ad.Name);
      }
      else
      {
        throw new Exception("Attempting to save '" + ad.Token + "' with type '" + at.Token + "' to column '" + Column.Name + "'.");
      }

      Global.ColumnManager.AddCustomAttribute(Column, ad);
    }
  }
}
