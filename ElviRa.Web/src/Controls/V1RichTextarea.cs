/*
 * A textarea that the client turns into a rich-text editor. The constructor keeps the script site,
 * URL helper, asset type, oid and meta model. Just before the opening tag renders, the control
 * loads the rich-text script module and registers a setup call. That call carries this textarea's
 * ID, a 200px maximum height, the oid token, the upload, stylesheet and mention URLs, and whether
 * the asset type may hold embedded images. Rendering then continues as a plain V1Textarea.
 */
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Provides a TinyMCE textarea control.
    /// </summary>
    public class V1RichTextarea : V1Textarea
    {
        private readonly IScriptSite _scriptsite;
        private readonly ElviRa.Web.Helpers.IUrlHelper _urlHelper;
        private readonly IAssetType _assetType;
        private readonly Oid _oid;
        private readonly IMetaModel _metaModel;

        public V1RichTextarea(IScriptSite scriptsite, ElviRa.Web.Helpers.IUrlHelper urlHelper, IAssetType assetType, Oid oid, IMetaModel metaModel)
        {
            _scriptsite = scriptsite;
            _urlHelper = urlHelper;
            _assetType = assetType;
            _oid = oid;
            _metaModel = metaModel;
        }

        /// <summary>
        /// Invokes JS to load and setup TinyMCE and defers to the <see cref="V1Textarea"/> implementation for completing the
        /// prerender process.
        /// </summary>
        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            var uploadUrl = _urlHelper.Action("Upload", "EmbeddedImage");
            this._scriptsite.Uses("JALVERIA.Html.RichText");

            var imageWhiteList = new EmbeddedImageWhiteList(_metaModel, _assetType);

            var EmbeddedImagesAllowed = imageWhiteList.IsAssetAllowed();
            // The template has eight # slots and eight arguments follow in the same order; the
            // embedded-image flag comes from the whitelist check on the asset type.
            this._scriptsite.RegisterScript( 
                "JALVERIA.Html.RichText.Register({textareaId: #, maxHeight: #, oidToken: #, uploadUrl: #, allowEmbeddedImages: #, cssUrl: #, mentionSearchUrl: #, mentionThreadedBaseAssetUrl: #});",
                this.ID,
                "200px",
                this._oid.Token,
                uploadUrl, 
                EmbeddedImagesAllowed,
                this._urlHelper.CssPath("tinymce_overrides.css"),
                this._urlHelper.Action("Search", "Mention"),
                this._urlHelper.Action("ThreadedBaseAsset", "Mention"));

            base.PreRenderBeginTag(writer);
        }

    }
}
