/*
 * Compact filter panel that renders on its own, outside the grid it serves. Its body is a layout
 * table of the non-checkbox filter items, a separate column of checkbox items, and Apply and
 * Cancel buttons. With auto-apply on, no buttons are built and the script method becomes
 * FilterAndGo. Localizer is set through its public setter and must be present before CreateBody
 * runs without auto-apply, because the button text is resolved from it.
 */
using System.Linq;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
    public class MiniFilterPanel : FilterPanelBase, INeedLocalizer, INeedUrlResolver
    {
        protected readonly string _gridGadgetID;
        private readonly bool _isAutoApply;
        
        public ILocalizer Localizer { protected get; set; }
        public IUrlResolver UrlResolver { private get; set; }
        private readonly string _focusKey;

        public MiniFilterPanel(IFilterSettings filterSettings, string focusKey, string gridGadgetID, bool isAutoApply)
            : base(filterSettings.FilterItems)
        {
            _focusKey = focusKey;
            _gridGadgetID = gridGadgetID;
            _isAutoApply = isAutoApply;
        }

        protected override string ScriptRoot
        {
            get { return "V1Next.Gadgets.Filters.Standalone"; }
        }

        protected override string ScriptMethod
        {
            // Auto-apply switches to FilterAndGo. Otherwise the base method is kept.
            get { return _isAutoApply ? "FilterAndGo": base.ScriptMethod; }
        }

        protected override IRenderable CreateBody()
        {
            // The body takes BodyID as its ID.
            var body = new V1Div("body") { ID = BodyID };
            var leftColumn = new V1Div();
            var checkboxColumn = new V1Div("filter-checkboxes");

            var table = new GridTable("filter-layout");
            var row = new GridRow();
            var cell = new GridCell { leftColumn };
            row.AddCell(cell);
            table.AddRowToDefaultBody(row);

            // The layout table has two column groups, and only the second carries the
            // filter-control class.
            var columns = new GridColumnCollection
                              {
                                  new ColumnGroupColumnDefinition(), 
                                  new ColumnGroupColumnDefinition("filter-control")
                              };
            table.AddColumnGroup(columns);
            
            // The table comes first, then the checkbox column, then the actions. With auto-apply,
            // CreateActions returns null and no actions div is built.
            body.AddControl(table, checkboxColumn, CreateActions());
            AddFilterItems(leftColumn, BodyFilterItems.Where(i => !i.IsCheckbox));
            // The checkbox filter items go into their own column, rendered below the table.
            AddFilterItems(checkboxColumn, BodyFilterItems.Where(i => i.IsCheckbox));
            // The default keydown handler is attached only to the non-checkbox column, not to the
            // checkbox column.
            leftColumn.Attributes.Add("onkeydown", ScriptRoot + ".DefaultKeydownHandler(event)");
       
            return body;
        }

        private object CreateActions()
        {
            // The auto-apply check here means neither button builder is reached with auto-apply
            // on, from this caller.
            if(_isAutoApply) return null;
            var actions = new V1Div("actions");
            actions.AddControl(CreateApplyButton(), CreateCancelButton());
            return actions;
        }

        private V1Element CreateCancelButton()
        {
            if (_isAutoApply) return null;
            var cancelButton = new V1Element(HtmlTextWriterTag.Button, "cancel-btn");
            cancelButton.Attributes.Add("type", "button");
            cancelButton.Attributes.Add("title", Localizer.Resolve("Button'Cancel"));
            cancelButton.Attributes.Add("onclick", ScriptRoot + ".Cancel(event);");
            cancelButton.AddControl(Localizer.Resolve("Button'Cancel"));

            return cancelButton;
        }

        private V1Element CreateApplyButton()
        {
            if (_isAutoApply) return null;
            var goButton = new V1Element(HtmlTextWriterTag.Button, "confirm-btn FilterGoButton hidableGoButton");
            goButton.Attributes.Add("type", "button");
            goButton.Attributes.Add("title", Localizer.Resolve("Button'Apply"));
            // Reached from CreateActions only when auto-apply is off, so the second argument
            // written is "false", giving Go(event, false).
            goButton.Attributes.Add("onclick", ScriptRoot + ".Go(event, " + _isAutoApply.ToString().ToLowerInvariant() + ");");
            goButton.AddControl(Localizer.Resolve("Button'Apply"));
            return goButton;
        }

        private string FocusKey
        {
            get { return _focusKey; }
        }
        /// <summary>
        /// Overridden with an empty body, so the panel loads no scripts of its own.
        /// </summary>
        protected override void LoadScripts()
        {}
    }
}
