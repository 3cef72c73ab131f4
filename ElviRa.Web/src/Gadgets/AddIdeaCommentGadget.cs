/*
 * Renders an editing form for a new IdeaComment asset attached to the context asset named by the
 * ContextOid parameter. Configuration must run first: it parses the oid and asks the data
 * retriever for a new note asset, which the lazily built cell arguments then wrap in edit mode.
 * The top-level element is a div marked "editing" that carries updater attributes for the new note
 * type and the context. It holds a two-row grid of AuthorName and Body fields with localized
 * labels, and Apply and Cancel buttons whose client scripts receive the gadget ID. Registered
 * scripts mark the form editable and focus its first field.
 */
using System;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using ElviRa.Web.Controls.Forms;
namespace ElviRa.Web.Gadgets
{
    public class AddIdeaCommentGadget : Gadget
    {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _dataRetriever;
        private readonly ILocalizer _localizer;

        private Oid _contextOid;
        private Asset _noteAsset;
        private CellArguments _args;

        public AddIdeaCommentGadget(
            IMetaModel metaModel,
            IDataRetriever dataRetriever,
            ILocalizer localizer)
        {
            _meta = metaModel;
            _dataRetriever = dataRetriever;
            _localizer = localizer;
        }

        private IAssetType NoteType
        {
            get { return _meta.GetAssetType("IdeaComment"); }
        }

        protected override void InternalConfigure()
        {
            base.InternalConfigure();
            // A missing parameter throws ArgumentException; a value that is present but not a
            // string throws InvalidCastException on this cast.
            var contextOid = (String) Parameters["ContextOid"];
            if (contextOid == null)
            {
                throw new ArgumentException("Either Oid or ContextOid is required");
            }
            _contextOid = Oid.FromToken(contextOid, _meta);
            // The note asset must exist before TopLevelElement runs, because Args wraps _noteAsset
            // when the first cell is built.
            _noteAsset = _dataRetriever.GetNewAsset(NoteType, _contextOid);
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                var div = new V1Div();
                AddStandardAttributes(div);
                RenderEditMode(div);
                return div;
            }
        }
       
        private void RenderEditMode(V1ControlRenderer div)
        {
            div.AddClass("editing");
            this.ScriptSite.RegisterScript("V1Next.Gadgets.IdeaComments.RegisterEditable(#)", ID);                       
            SetUpdaterAttributes(div);
            
            var gridTable = new GridTable("fields");
            
            var authorNameRow = gridTable.NewRowInDefaultBody();
            // Each row holds one label cell then one input cell.
            var bodyRow = gridTable.NewRowInDefaultBody();
            // The column terms are built from the IdeaComment type's attribute tokens, so both
            // fields edit attributes of the new note rather than of the context asset.
            RenderTitledCell(new AttributeColumnTerm(NoteType.GetAttributeDefinition("AuthorName").Token), authorNameRow.NewCell(), authorNameRow.NewCell());
            RenderTitledCell(new AttributeColumnTerm(NoteType.GetAttributeDefinition("Body").Token), bodyRow.NewCell(), bodyRow.NewCell());
            var buttons = new V1Div("noteactions")
                              {
                                  new FlexibleButton(_localizer.Resolve("Link'Apply"))
                                                   {
                                                       OnClick =
                                                           ElviRa.Web.ScriptSite.FormatScript("V1Next.Gadgets.IdeaComments.SaveNote(event, 13, #)", ID)
                                                   },
                                                   new FlexibleButton(_localizer.Resolve("Link'Cancel"))
                                                   {
                                                       OnClick =
                                                           ElviRa.Web.ScriptSite.FormatScript("V1Next.Gadgets.IdeaComments.Cancel(event, 27, #)", ID)
                                                   }
                              };
            div.AddControl(gridTable, buttons);
            ScriptSite.Uses("V1.Html");
            // V1.Html is declared as used before FocusFirst is registered, and focusing is
            // registered after the grid and buttons are added to the div.
            this.ScriptSite.RegisterScript("V1.Html.FocusFirst(#)", ID);
        }

        private IRenderable WrapTitle(String title)
        {
            // A title T renders as "T:&nbsp;" inside an AttributeLabel span.
            return new V1Span("AttributeLabel") { _localizer.Resolve(title) + ":&nbsp;" };
        }

        private void RenderTitledCell(ColumnTerm ctb, ICompositeRenderable labelCell, ICompositeRenderable inputCell)
        {
            // The input is built before the label, so a term that throws is turned into an
            // exception widget before its label is added.
            inputCell.AddControl(GetCellContents(ctb));
            labelCell.AddControl(WrapTitle(GetCellTitle(ctb)));   
        }

        private string GetCellTitle(ColumnTerm ctb)
        {
            return _localizer.Resolve(ctb.Title);
        }
       
        private void SetUpdaterAttributes(V1ControlRenderer div)
        {
            // The gadget ID appears as both the new-item updater key and the update key, next to
            // the note type token and the context oid token.
            div.Attributes.Add("_v1_updater_new_key", ID);
            div.Attributes.Add("_v1_updater_new_type", NoteType.Token);
            div.Attributes.Add("_v1_asset", _contextOid.Token);
            div.Attributes.Add("_v1_update_key", ID);
        }

        private CellArguments Args
        {
            get
            {
                // Created once and shared by both fields, so AuthorName and Body edit the same new
                // note asset, in edit mode and with this gadget attached.
                return _args ?? (_args = new CellArguments(_noteAsset) {ControlMode = ControlMode.Edit, Gadget = this});
            }
        }

        private IRenderable GetCellContents(ColumnTerm term)
        {
            try
            {
                return term.GetCellContents(Args);
            }
            catch (Exception ex)
            {
                // A failing field renders an exception widget titled with that field's label in
                // place of its input, and the rest of the form still renders.
                return ExceptionGadget.CreateException(ex, GetCellTitle(term));
            }
        }
    }
}
