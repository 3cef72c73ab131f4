/*
 * Serves the REST data API. It parses the request path into an asset type, an optional asset id
 * with moment and an optional attribute, and stores them in fields that IDispatchContext exposes.
 * It then picks a processor by resource kind and HTTP method. InternalProcessRequest runs
 * ParsePath before DispatchRequest, because SelectProcessors reads the fields ParsePath sets, and
 * it logs the request when the block exits. The chosen processor gets this handler as context and
 * a writer made on first use for the requested format. For XML rendered with a stylesheet, the
 * output is buffered and transformed after the processor finishes.
 */
using System;
using System.IO;
using System.Web;
using System.Net;
using System.Linq;
using System.Globalization;
using log4net;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
    public class Rest1ApiHandler : BaseApiHandler, IDispatchContext {
        /// <summary>
        /// Rows are indexed by SelectProcessors: 0 for asset types, 1 for assets, 2 for attributes,
        /// 3 to 5 for their historical forms (each base row plus 3), and 6 for the New root. Row
        /// order must stay in step with that method. Within a row, the entry whose Method equals
        /// the request method is used; only rows 0 and 1 accept POST.
        /// </summary>
        private static readonly ApiProcessorDispatch[][] processorsArray = new[] {
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.AssetTypeQueryProcessor)),
                new ApiProcessorDispatch("POST", typeof(ElviRa.Web.Api.ApiProcessors.UpdateProcessor))
            },
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.AssetQueryProcessor)),
                new ApiProcessorDispatch("POST", typeof(ElviRa.Web.Api.ApiProcessors.UpdateOrOperationProcessor)) 
            },
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.AttributeQueryProcessor)) 
            },
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.HistoricalAssetTypeQueryProcessor)) 
            },
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.HistoricalAssetQueryProcessor)) 
            },
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.HistoricalAttributeQueryProcessor)) 
            },
            new[] {
                new ApiProcessorDispatch("GET", typeof(ElviRa.Web.Api.ApiProcessors.NewAssetQueryProcessor)) 
            }};

        /// <summary>
        /// These stay null or false when the path leaves out the matching part; ParsePath fills
        /// them and the IDispatchContext members return them.
        /// </summary>
        private IAssetType _assettype;
        private Oid _oid;
        private IAttributeDefinition _attribdef;
        private bool _historical;
        private bool _new;

        public override bool AcceptDelegatedAuth {
            get { return false; }
        }

        class ApiProcessorDispatch {
            public readonly string Method;
            public readonly Type Implementation;
            public ApiProcessorDispatch(string method, Type impl) {
                Method = method;
                Implementation = impl;
            }
        }
        
        /// <summary>
        /// Numbering starts at 1, so the 0 that TryParsePath assigns before parsing matches no
        /// named root.
        /// </summary>
        enum ApiRoot { New = 1, Historical, Current }

        /// <summary>
        /// Splits a resource path such as /Data/Story/1234/Name into its root, asset type,
        /// asset id, optional moment and attribute.
        /// </summary>
        private static bool TryParsePath(string path,
            out ApiRoot root, out string assetType, out int? assetID, out int? moment, out string attrib) {
            // Every out parameter is assigned up front, because several early returns follow.
            root = 0; assetType = null; assetID = null; moment = null; attrib = null;
            var idx = 0;
            var elems = path.Split('/');
            // The path must begin with '/', so that the first element is empty, and must hold at
            // least a root and a type; for example, "/Data/Story" splits into "", "Data", "Story".
            if(elems.Length < 3 || elems[idx++].Length > 0)
                return false;
            var rootname = elems[idx++];
            if(rootname.EqualsIgnoringCase("Data"))
                root = ApiRoot.Current;
            else if(rootname.EqualsIgnoringCase("Hist"))
                root = ApiRoot.Historical;
            else if(rootname.EqualsIgnoringCase("New"))
                root = ApiRoot.New;
            else
                return false;
            // With exactly three elements, as in /Data/Story, no asset id follows, and the result
            // is a type-level path.
            assetType = elems[idx++];
            if(elems.Length == idx)
                return true;

            // The id may carry a leading sign, as in /Data/Story/-5; a non-number such as
            // /Data/Story/abc makes the whole parse fail.
            if(!(assetID = elems[idx++].TryParseInt32(NumberStyles.AllowLeadingSign)).HasValue)
                return false;
            if(elems.Length == idx)
                return true;

            // An unsigned number right after the id is a moment: /Data/Story/1234/7 gives moment 7
            // and no attribute. If that element does not parse as a number, it is treated as the
            // start of the attribute instead.
            if((moment = elems[idx].TryParseInt32(NumberStyles.None)).HasValue)
                if(++idx == elems.Length)
                    return true;
            // One remaining element is the attribute unless it is empty, as with a trailing slash
            // in /Data/Story/1234/. Several remaining elements are joined back with '/', so
            // /Data/Story/1234/Owner/Name gives attribute Owner/Name.
            if(idx + 1 == elems.Length) {
                if(elems[idx].Length == 0)
                    return false;
                attrib = elems[idx];
            }
            else
                attrib = elems.Skip(idx).Join("/");
            return true;
        }

        protected override void InternalInitialize() {
            // When a cachekey query value is present, the response is marked private and cacheable
            // for 365 days; when it is absent, the response is not cached.
            var cacheQuery = Request.QueryString["cachekey"];
            if(string.IsNullOrEmpty(cacheQuery)) {
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
            } else {
                Response.Cache.SetCacheability(HttpCacheability.Private);
                Response.Cache.SetMaxAge(TimeSpan.FromDays(365));
            }
        }

        protected override void InternalProcessRequest() {
            var login = Services.LoggedIn.ToString();
            var json = Request.CurrentExecutionFilePath;
            var url = Request.QueryString["query"] ?? Request.RawUrl;
            var logentry = new ApiLogEntry(login, json, url);

            // OnDispose runs the log call as the block exits, so the entry is logged whether
            // parsing and dispatch finish normally or throw.
            using(new OnDispose(() => Log.Info(Json.Serialize(logentry)))) {
                ParsePath();
                DispatchRequest();
            }
        }

        private static readonly log4net.ILog Log = LogManager.GetLogger(typeof(Rest1ApiHandler));

        private void ParsePath() {
            ApiRoot root;
            string assettype;
            int? resId;
            int? moment;
            string attrib;
            var parsed = TryParsePath(Request.PathInfo, out root, out assettype, out resId, out moment, out attrib);
            // Apart from parse failures, Hist paths may not give a moment, and New paths may name
            // only an asset type; each of these cases gets 404 Invalid Url.
            if(!parsed
                || (root == ApiRoot.Historical && moment.HasValue)
                || (root == ApiRoot.New && (resId.HasValue || moment.HasValue || attrib != null)))
                throw new ClientHttpException(HttpStatusCode.NotFound, "Invalid Url");

            _new = root == ApiRoot.New;
            _historical = root == ApiRoot.Historical;

            // When parsing succeeds, assetType is never null, so _assettype is set before the Oid
            // and attribute lookups below use it.
            if(assettype != null) {
                try {
                    _assettype = MetaModel.GetAssetType(assettype);
                } catch(MetaException ex) {
                    throw new ClientHttpException(HttpStatusCode.NotFound, ex);
                }
            }

            if(resId != null)
                _oid = new Oid(_assettype, resId.Value, moment);

            if(attrib != null) {
                try {
                    // An unknown attribute name becomes 404, as an unknown asset type does above.
                    _attribdef = _assettype.GetAttributeDefinition(attrib);
                } catch(MetaException ex) {
                    throw new ClientHttpException(HttpStatusCode.NotFound, ex);
                }
            }
        }

        private void DispatchRequest() {
            Dispatch(processorsArray[SelectProcessors()]);
        }

        private int SelectProcessors() {
            int index;
            // New is checked first, since ParsePath allows no id or attribute for it. For example,
            // /Hist/Story/1234 gives index 1 plus 3, which is 4, the historical asset row.
            if(_new)
                index = 6;
            else if(_oid == null)
                index = 0; //asset type processors
            else if(_attribdef == null)
                index = 1; //asset processors
            else
                index = 2; //attribute processors
            if(_historical)
                index += 3; //historical processors
            return index;
        }

        private void Dispatch(ApiProcessorDispatch[] processors) {
            foreach(var disp in processors) {
                // The method match uses string equality, so it is exact and case-sensitive.
                if(disp.Method == Request.HttpMethod) {
                    var type = disp.Implementation;
                    // Each matching request gets a new processor instance, made through its
                    // parameterless constructor.
                    var obj = Activator.CreateInstance(type);
                    var proc = (IApiProcessor)obj;
                    // For JSONP, the processor's output is wrapped in the callback name and
                    // parentheses.
                    if(IsJSONP)
                        Response.Write(JSONPCallback + "(");
                    // Reading Writer here creates it, and _htmlSource is set at that point when
                    // stylesheet rendering applies.
                    proc.Process(this, Writer);
                    if(IsJSONP)
                        Response.Write(")");

                    // _htmlSource is non-null only for XML with a stylesheet; the buffered XML is
                    // then transformed with SelectedStylesheet.
                    if(_htmlSource != null)
                        WriteTransformedXml(_htmlSource.ToString(), SelectedStylesheet);
                    return;
                }
            }
            // When no entry matches, the error lists the methods the row allows; for example, row
            // 0 gives "GET,POST".
            InvalidMethodErrorResponse(processors
                .Select(dispatch => dispatch.Method).Join(","));
        }

        protected override bool RenderStylesheet {
            get {
                // Stylesheet rendering applies only to GET requests that ask for a stylesheet.
                return Request.HttpMethod == "GET" && HasStylesheetRequest;
            }
        }

        private bool ReplaceIllegalChars {
            get {
                string replaceIllegalChars = Request.QueryString["replaceIllegalChars"];
                // The flag counts as false when the query value is absent.
                return replaceIllegalChars.AsFlag(false);
            }
        }

        private IApiWriter _writer;
        private StringWriter _htmlSource;

        /// <summary>
        /// The writer is created on first use and then reused, so the format is resolved once per
        /// request. XML with stylesheet rendering writes into _htmlSource instead of the response,
        /// and the XML declaration is added only when writing straight to the response. An
        /// unrecognized format yields 406.
        /// </summary>
        private IApiWriter Writer {
            get {
                if (_writer == null) {
                    switch (Format) {
                    case FormatType.XML:
                        if (RenderStylesheet) {
                            _htmlSource = new StringWriter();
                            _writer = new XmlApiWriter(_htmlSource, new ApiPathGenerator(BasePath, ApplicationPath), ReplaceIllegalChars);
                        } else {
                            AddXmlDeclaration();
                            _writer = new XmlApiWriter(Response, new ApiPathGenerator(BasePath, ApplicationPath), ReplaceIllegalChars);
                        }
                        break;
                    case FormatType.JSON:
                        _writer = new JsonApiWriter(Response, new ApiPathGenerator(BasePath, ApplicationPath));
                        break;
                    case FormatType.JSONX:
                        _writer = new JsonApiWriter(Response, new ApiPathGenerator(BasePath, ApplicationPath), true);
                        break;
                    default:
                        throw new ClientHttpException(HttpStatusCode.NotAcceptable);
                    }
                }
                return _writer;
            }
        }

        IAssetType IDispatchContext.AssetType {
            get { return _assettype; }
        }

        Oid IDispatchContext.Oid {
            get { return _oid; }
        }

        IAttributeDefinition IDispatchContext.AttributeDefinition {
            get { return _attribdef; }
        }

        HttpContext IDispatchContext.Context {
            get { return Context; }
        }

        protected override bool IsJsonpAllowed {
            get { return AppSettings.InsecureLegacyRestJsonpEnabled; }
        }
    }
}
