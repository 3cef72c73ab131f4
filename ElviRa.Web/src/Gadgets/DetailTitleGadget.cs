/*
 * Renders a detail header made of an optional asset icon and the context asset's name, cut to 70
 * characters and HTML-encoded. The context Oid comes from the request parameters and falls back to
 * the Oid named in the settings, and it is cached. The asset is then fetched once through the
 * injected data retriever, with only the attributes RequiredAttributes lists, and its name
 * attribute becomes the title.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Settings;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(DetailTitleSettings))]
    public class DetailTitleGadget : Gadget
    {
        private Oid _contextoid;
        private Asset _contextAsset;

        private readonly IDataRetriever _dataRetriever;

        public DetailTitleGadget(IDataRetriever dataRetriever)
        {
            _dataRetriever = dataRetriever;
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                return new V1Div("detailtitle")
                {
                    GetAssetIcon(),
                    new V1Div("title-container") {GetTitle()}
                };
            }
        }

        protected IDetailTitleSettings Settings
        {
            get { return (IDetailTitleSettings)base.Settings; }
        }

        protected Oid ContextOid
        {
            get
            {
                if (_contextoid == null)
                {
                    _contextoid = Helper.ToOid(Parameters["ContextOid"]);
                    // When the request carries no usable Oid, the settings value is resolved and
                    // its token is written back into Parameters, so later readers of
                    // Parameters["ContextOid"] see the same context.
                    if (_contextoid.IsNull && !string.IsNullOrEmpty(Settings.ContextOid))
                    {
                        _contextoid = Helper.ResolveContextOid(Settings.ContextOid);
                        Parameters["ContextOid"] = _contextoid.Token;
                    }
                }
                return _contextoid;
            }
        }

        protected Asset ContextAsset
        {
            get
            {
                if (_contextAsset == null)
                {
                    // Fetched once per instance. The attributes requested come from the virtual
                    // RequiredAttributes, so a subclass that reads more attributes from
                    // ContextAsset must add them there.
                    _contextAsset = _dataRetriever.Retrieve(ContextOid, RequiredAttributes);
                }
                return _contextAsset;
            }
        }

        protected virtual IAttributeDefinition[] RequiredAttributes
        {
            get
            {
                // Only the name attribute of the context Oid's asset type is requested, which is
                // the one attribute GetTitle reads.
                return new[]
                {
                    ContextOid.AssetType.NameAttribute
                };
            }
        }

        protected V1ControlRenderer GetAssetIcon()
        {
            if (Settings.Icon == null)
            {
                // No icon is configured, so null stands in place of an icon renderer.
                return null;
            }
            var iconService = Locator.Resolve<IAssetIconService>();
            return iconService.GetAssetIcon(Settings.Icon);
        }

        protected IRenderable GetTitle()
        {
            string title;
            try
            {
                // A missing asset leaves the title empty rather than failing the render.
                title = (string)new DB.Str(ContextAsset.GetAttribute(ContextAsset.AssetType.NameAttribute).Value);
            } catch (AssetMissingException)
            {
                title = string.Empty;
            }

            // Shortening happens before encoding, so the 70-character cut is measured on the raw
            // name and entities added by encoding do not count toward it.
            return new V1Div
            {
                System.Web.HttpUtility.HtmlEncode(ShortenTitle(title))
            };
        }

        private static string ShortenTitle(string title)
        {
            // Example: a 75-character name becomes its first 70 characters plus "...", 73
            // characters in total, while a name of exactly 70 characters is returned unchanged.
            return title.Length > 70 ? title.Substring(0, 70) + "..." : title;
        }
    }
}
