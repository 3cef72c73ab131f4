/*
 * Provides the base class for Razor views: its constructor pulls services from the service
 * locator, and it exposes short helpers for localization, formatting, resource paths, JSON output,
 * asset links and rendering. The rendering helpers write renderables, controls, gadgets, filters
 * and entities into a V1HtmlTextWriter over a string and wrap the text as MvcHtmlString. TryRender
 * turns a render exception into exception-gadget markup, while RenderToMvcHtmlString lets the
 * exception reach the caller. The script site, meta model and controls container are resolved on
 * first use and cached on the page instance, so every later call on the same page sees the same
 * object. A per-page flag limits the filter-set link to the first RenderFilter call that yields a
 * control.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.UI;
using ElviRa.Domain.Enumerations;
using ElviRa.EntityStorage;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Infrastructure;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Room;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;
using JsonSerializerSettings = Newtonsoft.Json.JsonSerializerSettings;

namespace ElviRa.Web.Views
{
    public abstract class RazorViewPage<T> : WebViewPage<T>, IRenderable
    {
        /// <summary>
        /// Composite format strings for f and fnc: none prints the value as is, numeric uses the N
        /// specifier (1234.5 in en-US gives "1,234.50"), and date uses the short date pattern.
        /// </summary>
        public class pattern
        {
            public static readonly string none= "{0}";
            public static readonly string numeric= "{0:N}";
            public static readonly string date = "{0:d}";
        }

        private readonly IFilterManager _filterManager;
        private readonly ILocalizer _loc;
        private readonly IAutoHyperlink _hyperlink;
        private readonly JavaScriptSerializer _json;
        private readonly IUrlResolver _urlResolver;
        private readonly IUrlHelper _urlHelper;
        private readonly IEntitySpace _space;
        private readonly IUIFactoryProcessor _factory;
        private readonly IDocumentTagger _documentTagger;
        private readonly IAssetIconService _assetIconService;
        private IMetaModel _meta;
        /// <summary>
        /// Set by IncludeFiltersInPage so that the filter-set link is written only once per page
        /// instance.
        /// </summary>
        private bool _filtersInitialized;
        private IScriptSite _scriptSite;
        private Helpers.IControlRendererContainer<T> _controls;
        private IUserSettingsService _userSettingsService;
        private IAppShellConfigProvider _appShellConfig;

        public IControlRendererContainer<T> Controls
        {
            // Built on first read from the Model and Html present at that moment, then reused; the
            // setter lets a caller supply another container.
            get { return _controls ?? (_controls = new ControlRendererContainer<T>(Model, Html, _loc.Resolve)); }
            set { _controls = value; }
        }
        protected RazorViewPage()
        {
            _filterManager = Locator.Resolve<IFilterManager>();
            _loc = Locator.Resolve<ILocalizer>();
            _hyperlink = Locator.Resolve<IAutoHyperlink>();
            _json = new JavaScriptSerializer();
            _urlResolver = Locator.Resolve<IUrlResolver>();
            _urlHelper = Locator.Resolve<IUrlHelper>();
            // This is the system entity space, and RenderEntity looks ids up only in it.
            _space = Locator.Resolve<IEntitySpaceManager>().GetSystemEntitySpace();
            _factory = Locator.Resolve<IUIFactoryProcessor>();
            _documentTagger = Locator.Resolve<IDocumentTagger>();
            _userSettingsService = Locator.Resolve<IUserSettingsService>();
            _assetIconService = Locator.Resolve<IAssetIconService>();
            _appShellConfig = Locator.Resolve<IAppShellConfigProvider>();

            // Must run before json is used, so that Oids and very large payloads serialize as
            // configured.
            ConfigureJavaScriptSerializer();
        }

        public string Edition
        {
            get { return _documentTagger.GetEditionTag(); }
        }

        public string Theme
        {
            get { return _documentTagger.GetThemeTag(); }
        }

        public string BrowserTags
        {
            // Tags are joined with single spaces, for example tags "a" and "b" give "a b".
            get { return _documentTagger.GetBrowserTags().Join(" "); }
        }

        public IScriptSite ScriptSite
        {
            // Resolved once per page, so InstrumentClient and RenderScriptSite act on the same
            // script site instance.
            get { return _scriptSite ?? (_scriptSite = Locator.Resolve<IScriptSite>()); }
        }

        private IMetaModel Meta
        {
            get { return _meta ?? (_meta = Locator.Resolve<IMetaModel>()); }
        }

        public string MyActionUrl
        {
            // Uses the current route's action name with the current controller, so the URL points
            // back at the action that rendered this view.
            get { return Url.Action(ViewContext.RouteData.Values["action"].ToString()); }
        }

        public string SvgBundlePath
        {
            get
            {
                return Global.Skin.ResolveSvgBundle();
            }
        }

        protected void InstrumentClient()
        {
            Locator.Resolve<ClientInstrumentationService>().Instrument(ScriptSite);
        }

        public MvcHtmlString RenderScriptSite()
        {
            return RenderToMvcHtmlString(ScriptSite);
        }

        /// <summary>
        /// The RelationViewModel properties of a relations, summary or delivery model, in the order
        /// the model declares them.
        /// </summary>
        public IEnumerable<Models.Details.RelationViewModel> RelationsOf(object model)
        {
            // Reads public properties by reflection and keeps only those whose declared type is
            // exactly RelationViewModel, so a property typed as a subclass is skipped; a null
            // property value is yielded as null.
            return model.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(Models.Details.RelationViewModel))
                .Select(p => (Models.Details.RelationViewModel)p.GetValue(model));
        }

        public string AssetStateTag(AssetState assetState)
        {
            // The state's numeric byte value follows the quote, so a state whose value is 64 gives
            // "AssetState'64".
            return "AssetState'" + ((Byte)assetState).ToString();
        }

        public IUrlResolver UrlResolver
        {
            get { return _urlResolver; }
        }

        public MvcHtmlString RenderGadgetByProfilePath(string profilePath, Action<GadgetParameters> paramsMucking = null)
        {
            var gadget = GetGadgetByProfilePath(profilePath, paramsMucking);
            // Unlike Render, this does not catch render exceptions, so they propagate to the view.
            return RenderToMvcHtmlString(gadget);
        }

        public Gadget GetGadgetByProfilePath(string profilePath, Action<GadgetParameters> paramsMucking = null)
        {
            var parameters = new GadgetParameters();
            parameters["gadget"] = profilePath;
            if (paramsMucking != null)
            {
                // The callback runs after the profile path is set, so it can add or overwrite
                // entries before the gadget is built from the parameters.
                paramsMucking(parameters);
            }
            return parameters.Gadget;
        }

        public MvcHtmlString RenderGadgetByType(string gadgetType, Action<GadgetParameters> paramsMucking = null)
        {
            var parameters = new GadgetParameters();
            // Same flow as GetGadgetByProfilePath, but the gadget is chosen by type under the
            // "GadgetType" key.
            parameters["GadgetType"] = gadgetType;
            if (paramsMucking != null)
            {
                paramsMucking(parameters);
            }
            var gadget = parameters.Gadget;
            return RenderToMvcHtmlString(gadget);
        }

        public void Render(IRenderable renderable)
        {
            // Goes through TryRender, so a failing renderable shows exception markup in place of
            // its output instead of aborting the page.
            Output.Write(TryRender(renderable));
        }

        public string style(string relativePath)
        {
            return PathHelpers.CssPath(relativePath);
        }

        public string img(string relativePath)
        {
            return PathHelpers.ImagePath(relativePath);
        }

        public string svgimg(string name) {
            return PathHelpers.SvgPath(name);
        }

        public string listTypeColor(string colorName)
        {
            return ListTypeColorPalette.PrefixedColorName(colorName);
        }

        public string help(string topic)
        {
            return Locator.Resolve<IHelpPathService>().HelpUrl(topic);
        }

        public string script(string filename)
        {
            return PathHelpers.JSPath(filename);
        }

        public string l(string tag)
        {
            if (tag == null)
            {
                return null;
            }
            // Backticks become apostrophes before lookup, so a view can write "Foo`Bar" to resolve
            // the tag "Foo'Bar"; a null tag gives null.
            return _loc.Resolve(tag.Replace("`", "'"));
        }

        public string l(string singleTag, string pluralTag, int count)
        {
            if (singleTag == null || pluralTag == null)
            {
                return null;
            }
            // Only a count of exactly 1 picks the singular tag; 0, negatives and larger counts all
            // pick the plural.
            var tag = count == 1 ? singleTag : pluralTag;
            return _loc.Resolve(tag.Replace("`", "'"));
        }

        public string l(V1LocalizableString tag)
        {
            if(tag == null)
            {
                return null;
            }
            return tag.ToString(_loc);
        }

        public string localizeOrNothing(string tag)
        {
            // Unlike l, there is no null check here, so the tag must be non-null.
            tag = tag.Replace("`", "'");
                
            string result = _loc.Resolve(tag);
            // The localizer is taken to return the tag unchanged when it has no entry, and that
            // case yields an empty string instead of the raw tag.
            if (result != tag)
                return result;
            return "";
        }

        public string f(string format, params object[] to_be_formatted)
        {
            // Uses the current culture, whereas fnc uses the invariant culture: fnc("{0}", 1.5)
            // gives "1.5" in every culture, while f gives "1,5" in cultures that use a decimal
            // comma.
            return String.Format(format, to_be_formatted);
        }

        public string fnc(string format, params object[] to_be_formatted)
        {
            return String.Format(CultureInfo.InvariantCulture, format, to_be_formatted);
        }

        public string unique()
        {
            return Gadget.UniqueID();
        }

        public string js(string format, params object[] args)
        {
            return ElviRa.Web.ScriptSite.FormatScript(format, args);
        }

        public IHtmlString JsonEncode(Object obj)
        {
            // Uses System.Web.Helpers.Json, which has no Oid converter and no HTML escaping
            // setting.
            return MvcHtmlString.Create(Json.Encode(obj));
        }

        public IHtmlString attributablejson(Object obj)
        {
            var serializerSettings = new JsonSerializerSettings();
            serializerSettings.StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeHtml;
            return MvcHtmlString.Create(Newtonsoft.Json.JsonConvert.SerializeObject(obj, serializerSettings));
        }

        public IHtmlString camelcasejson(Object obj)
        {
            var serializerSettings = new JsonSerializerSettings();
            // Property names are camel-cased, so a property FullName is written as "fullName".
            serializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
            serializerSettings.StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeHtml;
            var result = Newtonsoft.Json.JsonConvert.SerializeObject(obj, serializerSettings);

            return MvcHtmlString.Create(result);
        }

        public IHtmlString mvcjson(Object obj)
        {
            var serializerSettings = new JsonSerializerSettings();
            // Writes the JSON on a single line, with the same HTML escaping as attributablejson.
            serializerSettings.Formatting = Newtonsoft.Json.Formatting.None;
            serializerSettings.StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeHtml;
            return MvcHtmlString.Create(Newtonsoft.Json.JsonConvert.SerializeObject(obj, serializerSettings));
        }

        public IHtmlString json(Object obj)
        {
            // Uses the page's JavaScriptSerializer, which has no length limit and writes each Oid
            // as an object with a single Token member.
            return MvcHtmlString.Create(_json.Serialize(obj));
        }

        public string booltext(bool check, string output)
        {
            return check ? output : String.Empty;
        }

        public string utm_url(string url, string campaign)
        {
            return UrlResolver.UtmUrl(url, campaign).FullUri.AbsoluteUri;
        }

        public string contextVideo(string pageId)
        {
            return Locator.Resolve<IVideoPathService>().RelatedVideoUrl(pageId);
        }

        public string track(object value)
        {
            Oid theValue = value as Oid;
            // A null Oid, or any value whose string form parses as a null Oid token, is tracked as
            // an empty string, so an empty field and a null reference compare equal on the client.
            if (theValue != null && theValue.IsNull)
            {
                value = string.Empty;
            }
            else if (value != null && Oid.TryFromToken(value.ToString(), Meta, out theValue))
            {
                if (theValue.IsNull) value = string.Empty;
            }

            // The value is attribute-encoded; for a plain string abc the result is
            // data-original-value="abc".
            return string.Format("data-original-value=\"{0}\"", Html.AttributeEncode(value));
        }

        public string linkify(string raw)
        {
            // The input is HTML-encoded first, so markup in the raw text is shown as text before
            // the hyperlink transform runs.
            return _hyperlink.Transform(Html.Encode(raw));
        }

        public AlvoTiaAppshellConfig appShellConfig(ProjectBarViewModel projectBar = null, RoomSummaryViewModel roomSummaryViewModel = null, string concept = null)
        {
            // Starts from the provider's config for the concept; each argument below overrides its
            // part only when it is non-null.
            var appShellConfig = _appShellConfig.GetAppShellConfig(concept);

            if (projectBar != null)
            {
                appShellConfig.ProjectBar = projectBar;
            }

            if (roomSummaryViewModel != null)
            {
                // The room config is derived entirely from the room summary: its title, OID token,
                // hover and mascot URLs, and an Edit action URL on the room's own controller keyed
                // by its ID.
                appShellConfig.RoomConfig = new RoomConfigViewModel()
                {
                    Name = roomSummaryViewModel.Title,
                    RoomContext = roomSummaryViewModel.OidToken,
                    HoverURL = _urlResolver.HoverPath(roomSummaryViewModel.Oid),
                    MascotURL = _urlHelper.Mascot(roomSummaryViewModel.MascotOid),
                    CanEdit = roomSummaryViewModel.CanEdit,
                    EditURL = _urlHelper.Action("Edit", roomSummaryViewModel.Controller, new { oid = roomSummaryViewModel.ID }),
                    IsDefaultScopeClosed = roomSummaryViewModel.IsDefaultScopeClosed
                };
            }

            if (concept != null)
            {
                appShellConfig.Concept = concept;
            }

            return appShellConfig;
        }

        protected MvcHtmlString Render(string key)
        {
            // A missing key yields null, which reaches the fallback branch of TryRender; there
            // o.ToString() throws inside the try, so exception-gadget markup is returned.
            return TryRender(ViewData[key]);
        }

        public MvcHtmlString TryRender(object o)
        {
            using (var sw = new StringWriter(CultureInfo.CurrentCulture))
            {
                using (var htmlWriter = new V1HtmlTextWriter(sw))
                {
                    try
                    {
                        // The checks run in order, so an object that is both IRenderable and a
                        // Control renders through IRenderable; an unrecognised object is shown as
                        // "[? text ?]".
                        if (o is IRenderable)
                        {
                            ((IRenderable)o).Render(htmlWriter);
                        }
                        else if (o is Control)
                        {
                            ((Control)o).RenderControl(htmlWriter);
                        }
                        else if (o is IEnumerable<IRenderable>)
                        {
                            ((IEnumerable<IRenderable>)o).ForEach(r => r.Render(htmlWriter));
                        }
                        else
                        {
                            htmlWriter.WriteLine("[? " + o.ToString() + " ?]");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Output written before the exception stays in the buffer, and the
                        // exception gadget markup follows it.
                        ExceptionGadget.CreateException(ex, null).Render(htmlWriter);
                    }
                    return MvcHtmlString.Create(sw.ToString());
                }
            }
        }

        private MvcHtmlString RenderToMvcHtmlString(IRenderable renderable)
        {
            // There is no try block here, so render exceptions reach the caller, unlike in
            // TryRender.
            using (var sw = new StringWriter(CultureInfo.CurrentCulture))
            {
                using (var htmlWriter = new V1HtmlTextWriter(sw))
                {
                    renderable.Render(htmlWriter);
                    return MvcHtmlString.Create(sw.ToString());
                }
            }
        }

        protected IEnumerable<string> AllScriptFiles()
        {
            return JavaScriptSources.GetAllScripts();
        }

        public bool AnyVisible(params IField[] fields)
        {
            // For an empty argument list, AnyVisible and AnyHasValue both return false.
            return fields.Any(f => f.IsVisible);
        }

        public bool AnyHasValue(params IField[] fields)
        {
            return fields.Any(f => f.HasValue);
        }

        void IRenderable.Render(HtmlTextWriter writer)
        {
            // A view page cannot itself be rendered through IRenderable; only its helpers render
            // other objects.
            throw new NotSupportedException();
        }
        
        public string FullyQualifiedUrl(string absolutePath)
        {
            // absolutePath must be an absolute URI; a relative path makes the Uri constructor
            // throw UriFormatException.
            var uri = new V1Url(new Uri(absolutePath, UriKind.Absolute));
            return uri.FullUri.AbsoluteUri;
        }

        /// <summary>
        /// Returns null for an empty token or one that resolves to a null Oid, so callers render
        /// nothing; otherwise it returns an anchor with hover URL, asset type token and the
        /// asset-hover class, plus closed, deleted and extra CSS classes as requested.
        /// </summary>
        private static TagBuilder BuildAssetHover(IUrlResolver urlResolver, string oidToken, string text, string css, bool isClosed, bool isDeleted)
        {
            if (!oidToken.HasValue())
            {
                return null;
            }
            var oid = Helper.ToOid(oidToken);
            if (oid.IsNull)
            {
                return null;
            }
            var link = new TagBuilder("a");
            link.Attributes["data-hoverhref"] = urlResolver.HoverPath(oidToken);
            link.Attributes["data-assettype"] = oid.AssetType.Token;
            link.AddCssClass("asset-hover");
            if (isClosed)
            {
                link.AddCssClass("closed");
            }
            if (isDeleted)
            {
                link.AddCssClass("deleted");
            }
            if (css.HasValue())
            {
                link.AddCssClass(css);
            }
            // SetInnerText HTML-encodes the text, so asset titles cannot inject markup.
            link.SetInnerText(text);
            return link;
        }

        public void AssetHover(string oidToken, string text, string css, bool isClosed, bool isDeleted)
        {
            var link = BuildAssetHover(UrlResolver, oidToken, text, css, isClosed, isDeleted);
            if (link != null)
            {
                Output.Write(link.ToString());
            }
        }

        public static TagBuilder AssetLink(IUrlResolver urlResolver, string oidToken, string text, string css, bool isClosed, bool isDeleted)
        {
            var link = BuildAssetHover(urlResolver, oidToken, text, css, isClosed, isDeleted);
            if (link == null)
            {
                return null;
            }
            // Adds navigation on top of the hover anchor: the href points at the detail page,
            // which opens in a new window or tab.
            link.Attributes["href"] = urlResolver.DetailPath(oidToken);
            link.Attributes["target"] = "_blank";
            link.AddCssClass("open-by-name");
            return link;
        }

        protected MvcHtmlString AssetLink(string oidToken, string text, string css, bool isClosed, bool isDeleted)
        {
            var link = AssetLink(UrlResolver, oidToken, text, css, isClosed, isDeleted);
            // When no link can be built, the result is an empty string rather than null.
            return MvcHtmlString.Create(link != null ? link.ToString() : string.Empty);
        }

        protected MvcHtmlString Join(string separator, ICollection<string> strings)
        {
            return MvcHtmlString.Create(string.Join(separator, strings));
        }

        public MvcHtmlString RenderEntity(string id)
        {
            // An unknown id renders nothing; a known entity is first turned into UI by the
            // factory, then rendered with exception handling.
            if (_space.Exists(id))
                return TryRender(_factory.ProcessEntity(_space.Get<IEntity>(id)));

            return MvcHtmlString.Empty;
        }

        public MvcHtmlString RenderFilter(string path)
        {
            using (var sw = new StringWriter(CultureInfo.CurrentCulture))
            {
                using (var htmlWriter = new V1HtmlTextWriter(sw))
                {

                    var filterItem = _filterManager.GetFilterItem(path);
                    // The string is the client-side handler that the control calls when the filter
                    // changes.
                    var filterControl = filterItem.GetControl(ScriptSite, "V1Next.Common.Filters.Resolver.filterIt(event)");
                    
                    // Without a control nothing is written, not even the filter-set link, so the
                    // flag stays unset.
                    if (filterControl == null)
                    {
                        return MvcHtmlString.Empty;
                    }

                    IncludeFiltersInPage(htmlWriter);

                    htmlWriter.AddAttribute(HtmlTextWriterAttribute.Class, "filter-item");
                    htmlWriter.RenderBeginTag("div");
                    filterControl.Render(htmlWriter);
                    htmlWriter.RenderEndTag();

                    return MvcHtmlString.Create(sw.ToString());
                }
            }
        }

        /// <summary>
        /// The link goes straight to the page Output rather than into the returned string; the flag
        /// limits this to the first call.
        /// </summary>
        private void IncludeFiltersInPage(HtmlTextWriter htmlWriter)
        {
            if (_filtersInitialized)
                return;

            htmlWriter.AddAttribute("rel", "filterSet");
            htmlWriter.AddAttribute("href", string.Format("{0}", Url.Action("Set", "Filter")));
            Output.Write("<link rel='filterSet' href='{0}'/>", Url.Action("Set", "Filter"));
            htmlWriter.RenderBeginTag("link");
            htmlWriter.RenderEndTag();
            _filtersInitialized = true;
        }

        public string DisplayNameFor<TType>(Expression<Func<T, TType>> expression)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, ViewData);
            var fullPath = NameFor(expression);
            // The name falls back from DisplayName to PropertyName to the last segment of the
            // expression text; for m => m.Owner.Name with neither set, "Name" is localized.
            return l(metadata.DisplayName ?? metadata.PropertyName ?? fullPath.Split('.').Last());
        }

        public string NameFor<TType>(Expression<Func<T, TType>> expression)
        {
            return ExpressionHelper.GetExpressionText(expression);
        }

        public string LocalizedValidationTextFor<TType>(Expression<Func<T, TType>> expression)
        {
            var expressionText = NameFor(expression);
            // ModelState is keyed by the expression text, for example "Owner.Name"; only the first
            // error for that key is localized and returned.
            if (!Html.ViewData.ModelState.ContainsKey(expressionText))
            {
                return null;
            }

            var modelState = Html.ViewData.ModelState[expressionText];
            var modelErrors = modelState == null ? null : modelState.Errors;
            var modelError = (modelErrors == null || modelErrors.Count == 0) ? null : modelErrors[0];

            return modelError == null ? null : l(modelError.ErrorMessage);
        }

        public bool HasValidationSummary()
        {
            // The empty key holds errors that belong to the whole model rather than to one field.
            return Html.ViewData.ModelState.ContainsKey("") && Html.ViewData.ModelState[""].Errors.Count > 0;
        }

        public IEnumerable<MvcHtmlString> LocalizedValidationSummary()
        {
            if (!HasValidationSummary())
            {
                return new List<MvcHtmlString>();
            }
           // Each message is localized lazily as the sequence is enumerated.
           return Html.ViewData.ModelState[""].Errors.Select(e => MvcHtmlString.Create(l(e.ErrorMessage)));
        }

        public string NoFilter { get { return "-"; } }

        public IHtmlString FormatScriptWithTag(string code, params object[] values)
        {
            return Html.Raw(ElviRa.Web.ScriptSite.FormatScriptWithTag(code, values));
        }

        public string AddUserPreferencesDataAttributes()
        {
            var newHeaderEnabled = "data-newHeaderEnabled";
            // Produces data-font-family, data-font-size and data-theme from the user settings,
            // then a bare data-newHeaderEnabled attribute with no value.
            return "data-font-family=\"" + FontFamily() + "\" " + "data-font-size=\"" + FontSize() + "\" " + "data-theme=\"" + _userSettingsService.Theme + "\" " + newHeaderEnabled;
        }

        public string FontFamily()
        {
            return _userSettingsService.FontFamily;
        }
        public string FontSize()
        {
            return _userSettingsService.FontSize;
        }

        public MvcHtmlString AssetIcon(string assetType)
        {
            return MvcHtmlString.Create(_assetIconService.GetAssetIconMarkup(assetType));
        }

        private void ConfigureJavaScriptSerializer()
        {
            // Int32.MaxValue lifts the serializer's default limit of 2,097,152 characters.
            _json.MaxJsonLength = Int32.MaxValue;
            _json.RegisterConverters(new[] { new OidToJsonConverter() });
        }

        /// <summary>
        /// Serialize-only converter: each Oid becomes a dictionary with one "Token" entry holding
        /// its string form, and Deserialize throws.
        /// </summary>
        private class OidToJsonConverter : System.Web.Script.Serialization.JavaScriptConverter
        {
            public override IEnumerable<Type> SupportedTypes
            {
                get { return new[] { typeof(Oid) }; }
            }

            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                var result = new Dictionary<string, object>();

                // A null object yields null instead of a dictionary.
                if (obj == null)
                {
                    return null;
                }

                result["Token"] = ((Oid)obj).ToString();

                return result;
            }
        }
    }
}
