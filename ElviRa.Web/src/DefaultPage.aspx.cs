/*
 * Handles the main page request: on init it turns off caching, registers hidden fields that the
 * client script uses to carry grid edits, and logs the user in. It then either redirects to the
 * landing page or the login page, or saves posted edits, applies posted context values to the
 * context manager, and builds the control tree from a stored page entity or a title widget. Posted
 * edits arrive as JSON mapping grid token to asset token to attribute name to value. Assets whose
 * save fails are copied into a pending-updates map, which Render sends back to the browser so
 * those edits are not lost. When the Page parameter is "$Error", init stops early and Render
 * writes an error view built from the server's last exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using ElviRa.Data;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.SavedViews;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Web.Helpers;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using Page = ElviRa.Web.UIMeta.Page;
using ElviRa.Web.Models;

namespace ElviRa.Web  {
	public class DefaultPage : BasePage, INeedPredicateEvaluator, INeedVisibilityManager, INeedContextManager {
		protected PlaceHolder FormPlaceHolder;
		protected HtmlForm theForm;
		protected HtmlGenericControl Debug;
		/// <summary>
		/// Created only on the logged-in, non-redirected path of OnInit with ID "ThePage"; it stays
		/// null when init returns early.
		/// </summary>
		protected PagePostBackHandler _handler;

		internal HtmlGenericControl Debugger { get { return Debug; } }

		private static ElviRa.Services Services { get { return Global.Services; } }

		private static IMetaModel Meta { get { return Global.MetaModel; } }

		/// <summary>
		/// True whenever the query string has a Debug key with any value, so "?Debug=" counts as
		/// well as "?Debug=1".
		/// </summary>
		public bool ShowDebug { get { return Request.QueryString["Debug"] != null; } }
		public IContextManager ContextManager { private get; set; }
		/// <summary>
		/// Resolved from the locator on every access rather than cached in a field.
		/// </summary>
		protected IApplicationSettings ApplicationSettings { get { return Locator.Resolve<IApplicationSettings>(); } }

		/// <summary>
		/// Echoes any posted form value back as a hidden field so the next post carries it again.
		/// The return value comes from Request, which also looks beyond the form; it is used only
		/// when present and different from old. Example: old "A" and request "B" returns "B", while
		/// a missing value returns "A".
		/// </summary>
		private string ProcessContext(string context, string old) {
			string form = Request.Form[context];
			if(form != null) {
				ClientScript.RegisterHiddenField(context, form);
			}

			string val = Request[context];
			return val != null && old != val ? val : old;
		}

		protected string SvgBundlePath {
			get { return Global.Skin.ResolveSvgBundle(); }
		}

		/// <summary>
		/// Round-trips the context through its token. Any exception while reading or parsing the
		/// request value keeps the current oid, so a bad token posted by the client falls back to
		/// the existing context.
		/// </summary>
		private string ProcessContext(string context, Oid oid) {
			Oid newOid;
			try {
				newOid = ProcessContext(context, oid.Token).ToOid();
			} catch {
				newOid = oid;
			}

			return newOid.ToString();
		}

		/// <summary>
		/// Collections are compared and passed on by token, so the context manager receives a
		/// string rather than the collection.
		/// </summary>
		private string ProcessContext(string context, OidCollection oids) {
			return ProcessContext(context, oids.Token);
		}

		/// <summary>
		/// Filter values are serialized to JSON, so a change is detected by comparing the
		/// serialized text with the request value.
		/// </summary>
		private string ProcessContext(string context, HybridDictionary filterAttributeValues) {
			return ProcessContext(context, JsonConvert.SerializeObject(filterAttributeValues));
		}

		/// <summary>
		/// The room is switched first and is taken only from the request, because its default is
		/// null. The remaining contexts are gathered as strings keyed by context name and handed to
		/// Configure together.
		/// </summary>
		private void ProcessContext() {
			Locator.Resolve<IRoom>().ChangeRoom(ProcessContext("RoomContext", (string)null));

			var contexts = new Dictionary<string, dynamic> {
				{ "Bubble", ProcessContext("Bubble", ContextManager.Bubble) },
				{ "PrimaryScopeContext", ProcessContext("PrimaryScopeContext", ContextManager.PrimaryScopeContext) },
				{ "AssetContext", ProcessContext("AssetContext", ContextManager.AssetContext) },
				{ "AssetListContext", ProcessContext("AssetListContext", ContextManager.AssetListContext) },
				{ "FilterAttributeValues", ProcessContext("FilterAttributeValues", ContextManager.FilterAttributeValues) }
			};

			ContextManager.Configure(contexts);
		}

		#region Event Handlers
		protected override void OnInit(EventArgs e) {
			Response.CacheControl = "no-cache";
			Response.Buffer = true;

			string pagename = Request["Page"];
			// Stored in Context.Items so Render can recognise the "$Error" page even though OnInit
			// returns early for it.
			Context.Items["Request_Page"] = pagename;

			base.OnInit(e);

			// These fields are registered empty on every request so the client script always finds
			// them; only the updater state is carried over from the previous post.
			ClientScript.RegisterHiddenField("__V1_UPDATES", string.Empty);
			ClientScript.RegisterHiddenField("__V1_UPDATES_REMOVE", string.Empty);
			ClientScript.RegisterHiddenField("__V1_UPDATES_PENDING", string.Empty);
			ClientScript.RegisterHiddenField("__V1_UPDATES_REMOVE_PENDING", string.Empty);
			ClientScript.RegisterHiddenField("__V1_UPDATERSTATE", Request.Form["__V1_UPDATERSTATE"]);

			ScriptSite.Uses("V1.Widgets");

			// The following line is required to have the RunAJAX javascript function emitted
			// on demand, but scriptsite will allow the same type to be registered more than once.
			// without a call to GetPostBackEventReference, scriptsite.Uses doesn't work.
			Page.ClientScript.GetPostBackEventReference(this, "");

			// The error page renders without login or saving, and Render then draws the error view
			// from Request_Page.
			if(pagename == "$Error") {
				return;
			}

			Security.Login();
			Locator.Resolve<ClientInstrumentationService>().Instrument(ScriptSite);

			// For the landing page, a user who is not logged in is signed in with the configured
			// default credentials before the route redirect. A SecurityException sends the user to
			// the login URL instead.
			if(LandingPageProcessor.ShowLandingPage) {
				try {
					if(!Security.IsLoggedIn) {
						Security.Login(LicensingSettings.GetConfigurationValue(ConfigurationKey.DefaultUserName), LicensingSettings.GetConfigurationValue(ConfigurationKey.Password), false);
					}
					Response.RedirectToRoute("default-action", new { location = "LandingPage" });
				} catch(SecurityException) {
					Response.Redirect(AccountController.GetLoginUrl(), true);
				}
			} else {
				// A session that is not logged in never reaches saving or page building. Windowed
				// clients get their window closed rather than a redirect.
				if(!Security.IsLoggedIn) {
					//If the client is popped up out of V1 and their session has expired, closewindow won't be able to close the window
					//when the Save call comes from javascript in the pop-up window. It'll throw an exception which throws them out of V1.
					if(IsWindowed) {
						CloseWindow(true);
						return;
					}

					Response.Redirect(AccountController.GetLoginUrl(), true);
					return;
				}

				var url = new V1Url(Request.Url);

				// Posted edits are saved before the context is applied and before any controls are
				// built. Any rollbacks therefore fill the pending-updates map before Render reads
				// it.
				SaveUpdates();
				ProcessContext();

				string tabmenu = url.Parameters["tabmenu"];
				if(!string.IsNullOrEmpty(tabmenu)) {
					MenuManager.Decompile(Global.CurrentUserProfile["Menu"], Global.CurrentUserProfile, tabmenu);
				}

				// Collaborator members are redirected to the Lite conversation view, with the
				// stream taken from the URL.
				if(ShouldUsePermalinkInstead(pagename)) {
					if(Security.LoggedInMemberIsCollaborator) {
						Response.Redirect(Locator.Resolve<IUrlHelper>().Action("Lite", "Conversation", new {
							member = Security.LoggedInUser.Token,
							stream = url.Parameters["stream"]
						}));
					}
					// If the URL carries loadable shared-view parameters, they are applied and the
					// browser is redirected to the plain permalink for the same page id. Otherwise
					// the page is rendered. Any exception is shown inline as an exception gadget
					// rather than failing the request.
					try {
						string pageId = PermaLinkHelper.GetID(Request.Url);
						SharedViewRequest savedViewParameters = new SharedViewRequest(Request.Url);
						if (savedViewParameters.IsLoadable()) {
							Locator.Resolve<ISavedViewsService>().Apply(savedViewParameters);
							Response.Redirect(PermaLinkHelper.GetV1Url(pageId).ToString());
						}
						TryUsePermalink(pageId);
					} catch(Exception exception) {
						FormPlaceHolder.Controls.Add(new V1RenderableWebControl(ExceptionGadget.CreateException(exception, null)));
					}
				} else {
					FormPlaceHolder.Controls.Add(new PageTitleWidget());
				}

				// The handler is added after the page content. EnsureChildControls builds the tree
				// now, during init, so later stages find the controls present.
				_handler = new PagePostBackHandler();
				_handler.ID = "ThePage";
				FormPlaceHolder.Controls.Add(_handler);

				//This causes the control tree to be created in exactly the same fashion that the
				//usual Page life cycle does... (see MSDN for System.Web.UI.Control.ChildControlsCreated for details)
				EnsureChildControls();
			}
		}

		/// <summary>
		/// An empty name, a name ending in "StdPage" (e.g. "ProjectStdPage"), or exactly "$Logout"
		/// is served by permalink; a name such as "Foo" is not.
		/// </summary>
		private static bool ShouldUsePermalinkInstead(string pagename) {
			return string.IsNullOrEmpty(pagename) || pagename.EndsWithOrdinal("StdPage") || pagename.Equals("$Logout");
		}

		/// <summary>
		/// An unknown page id redirects to the reliable saved permalink. RedirectHelper then uses
		/// the injected predicate evaluator and visibility manager to pick a possible redirection
		/// target. A permanent redirection is sent as a 301 with a Location header and the response
		/// is ended; any other redirection uses a normal redirect.
		/// </summary>
		private void TryUsePermalink(string pageId) {
			if(!Global.SystemEntitySpace.Exists<Page>(pageId)) {
				Response.Redirect(PermaLinkHelper.GetURL(PermaLinkHelper.ReliableSavedPermalink), true);
			}

			Page page = Global.SystemEntitySpace.Get<Page>(pageId);
			bool isPerma;
			Page redirection = RedirectHelper.GetRedirection(page, _predicateEvaluator, _visiblityManager, out isPerma);
			if(redirection != null) {
				string redirectionUrl = PermaLinkHelper.GetURL(redirection.ID);

				if(!isPerma) {
					Response.Redirect(redirectionUrl, true);
				} else {
					Response.StatusCode = 301;
					Response.RedirectLocation = redirectionUrl;
					Response.End();
				}
			}

			// Changes are processed before the entity is turned into a renderer. The renderer
			// supplies both the top control added to the form and the page title.
			UIFactory.Default.ProcessChanges(page, null);
			IPageRenderer renderer = (IPageRenderer)UIFactory.Default.ProcessEntity(page);

			Control topLevelElement = renderer.TopLevelElement;

			FormPlaceHolder.Controls.Add(topLevelElement);

			PageTitle = renderer.PageTitle;
		}

		protected override void OnPreRender(EventArgs e) {
			// Posting back to the current path and query keeps parameters such as Page and the
			// context values on the next request.
			theForm.Action = Request.Url.PathAndQuery;
			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter writer) {
			// For the error page, the error markup is written first and the normal page output
			// follows it.
			if("$Error".Equals(Context.Items["Request_Page"])) {
				RenderError(writer);
			}

			// Edits that failed to save are handed to the client script as JSON so the grids can
			// show them as still pending.
			if(LegacyPendingUpdates.Count > 0) {
				ScriptSite.RegisterScript("V1.Widgets.SetUpdates(#)", LegacyPendingUpdates);
			}

			base.Render(writer);
		}

		/// <summary>
		/// Built lazily on first use, then shared. RollbackUpdate adds to it during SaveUpdates and
		/// Render reads it afterwards.
		/// </summary>
		private IDictionary<string, Dictionary<string, Dictionary<string, string>>> _pending_updates;

		private IDictionary<string, Dictionary<string, Dictionary<string, string>>> LegacyPendingUpdates {
			get {
				if(_pending_updates == null) {
					// Only a POST can carry pending edits from the previous round; a GET always
					// starts with an empty map.
					if(Request.HttpMethod == "POST") {
						_pending_updates = ParsePendingUpdates(Request.Form["__V1_UPDATES_PENDING"]);
					} else {
						_pending_updates = EmptyPendingUpdates();
					}
				}
				return _pending_updates;
			}
		}

		/// <summary>
		/// A missing field, or the JSON literal "null" (which deserializes to null), both give an
		/// empty map, so callers never receive null.
		/// </summary>
		private static IDictionary<string, Dictionary<string, Dictionary<string, string>>> ParsePendingUpdates(string pending) {
			if(pending == null) {
				return EmptyPendingUpdates();
			}
			var result = JsonConvert
				.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(pending);
			return result ?? EmptyPendingUpdates();
		}

		private static IDictionary<string, Dictionary<string, Dictionary<string, string>>> EmptyPendingUpdates() {
			return new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
		}

		private IPredicateEvaluator _predicateEvaluator;

		/// <summary>
		/// Write-only and filled by injection; read only by TryUsePermalink when resolving
		/// redirections.
		/// </summary>
		public IPredicateEvaluator PredicateEvaluator {
			set { _predicateEvaluator = value; }
		}

		private IVisibilityManager _visiblityManager;

		public IVisibilityManager VisibilityManager {
			set { _visiblityManager = value; }
		}


		/// <summary>
		/// Html Encodes and renders an exception to the specified writer (an example is to Response.Output)
		/// </summary>
		/// <param name="writer">what the html will be rendered to (ie. Response.Output or a text stream)</param>
		/// <param name="ex">Exception to html encode</param>
		private static void RenderException(HtmlTextWriter writer, Exception ex) {
			// Writes one Body block for this exception, then recurses into the inner exception. An
			// outer exception wrapping one inner exception therefore produces two blocks, outer
			// first.
			if(ex == null) {
				return;
			}
			writer.Write("<div class=\"Body\">\n");
			writer.Write("Error Message<BR />\n");
			writer.Write("<div class=\"Title\">\n");

			HttpUtility.HtmlEncode(ex.Message, writer);

			writer.Write("\n");

			writer.Write("</div><BR />\n");
			writer.Write("Stack Trace<BR />\n");
			writer.Write("<div class=\"Msg\">\n");

			// CRLF pairs in the target site and stack trace become BR tags so each frame appears
			// on its own line.
			string content = string.Format("{0}\r\n{1}\r\n", ex.TargetSite, ex.StackTrace);
			content = content.Replace("\r\n", "<BR />\n");
			writer.Write(content);

			writer.Write("</div><BR />\n");
			writer.Write("</div>\n");

			RenderException(writer, ex.InnerException);
		}

		
		private void RenderError(HtmlTextWriter writer) {
			// An HttpException gets the table view from HandleErrror. Any other exception gets a
			// generic header, the full exception chain and a single link.
			Exception ex = Server.GetLastError();
			if(HandleErrror(writer, ex)) {
				return;
			}
			writer.Write("<div class=\"PageHeader\">Application Error</div><BR />\n");
			writer.Write("<div id=\"Exception\">\n");
			writer.Write("An unexpected error has occurred in the application.<BR /><BR />\n");
			RenderException(writer, ex);
			writer.Write("</div>\n");
			// Windowed clients get a link that closes the window; other clients get a link to the
			// application's home URL.
			if(IsWindowed) {
				writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:window.close()");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(Global.Loc.Resolve("Link'CloseWindow"));
				writer.RenderEndTag();
			} else {
				var url = new V1Url();
				writer.AddAttribute(HtmlTextWriterAttribute.Href, url.ToString());
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(Global.Loc.Resolve("Link'ReturnHome"));
				writer.RenderEndTag();
			}
		}

		/// <summary>
		/// Builds a full-size table with a bar row and a padded area holding a title, a back link
		/// and an error pane. The pane shows the inner exception's message when there is one,
		/// otherwise the exception's own message. It returns true only for HttpException, so the
		/// caller skips its generic output.
		/// </summary>
		private static bool HandleErrror(HtmlTextWriter writer, Exception ex) {
			if(ex is HttpException) {
				var gridTable = new GridTable();
				gridTable.Attributes.Add("cellspacing", "0");
				gridTable.Attributes.Add("cellpadding", "0");
				gridTable.Attributes.Add("style", "width: 100%; height: 100%;");

				GridRow row;
				GridCell cell;

				row = gridTable.NewRowInDefaultBody();
				row.AddClass("BarOuter");
				cell = row.NewCell();

				var barTab = new V1Div { ID = "BarTabDiv" };
				barTab.Attributes.Add("style", "width: 100%, height: 100%;");
				cell.AddControl(barTab);

				row = gridTable.NewRowInDefaultBody();
				row.Attributes.Add("style", "height: 100%;");
				cell = row.NewCell();
				cell.Attributes.Add("style", "padding: 8px;");

				var paddingTable = new GridTable();
				paddingTable.Attributes.Add("cellspacing", "0");
				paddingTable.Attributes.Add("cellpadding", "0");
				paddingTable.Attributes.Add("style", "width: 100%; height: 100%;");
				cell.AddControl(paddingTable);

				row = paddingTable.NewRowInDefaultBody();

				cell = row.NewCell();
				cell.Attributes.Add("height", "1");
				cell.AddControl(Global.Loc.Resolve("Title'Unhandled Exception"));

				cell = row.NewCell("right");
				cell.Attributes.Add("height", "1");
				var v1Link = new V1Link { Text = Global.Loc.Resolve("Link'Back") };
				v1Link.Attributes.Add("onclick", "window.back();");
				cell.AddControl(v1Link);

				row = paddingTable.NewRowInDefaultBody();
				cell = row.NewCell();
				cell.Attributes.Add("colspan", "2");

				var errorsTable = new GridTable();
				errorsTable.AddClass("pane");
				errorsTable.Attributes.Add("cellpadding", "0");
				errorsTable.Attributes.Add("cellspacing", "0");
				errorsTable.Attributes.Add("width", "100%");
				cell.AddControl(errorsTable);

				row = errorsTable.NewRowInDefaultBody();
				cell = row.NewCell();
				cell.AddControl(HttpUtility.HtmlEncode((ex.InnerException ?? ex).Message));

				row = errorsTable.NewRowInDefaultBody();
				cell = row.NewCell("right");
				cell.Attributes.Add("colspan", "2");
				var submit = new Button { CssClass = "submit", Text = Global.Loc.Resolve("Link'Back") };
				submit.Attributes.Add("onclick", "window.back();");
				cell.AddControl(submit);

				gridTable.Render(writer);

				return true;
			}

			return false;
		}

		private void SaveUpdates() {
			// Only a POST with a non-blank __V1_UPDATES field triggers saving; the removal set and
			// post-save script are optional companions.
			if(Request.HttpMethod != "POST") {
				return;
			}
			string jstext = Request.Form["__V1_UPDATES"];

			if(jstext.IsBlank()) {
				return;
			}

			string jstextRemove = Request.Form["__V1_UPDATES_REMOVE"];
			string postSaveScript = Request.Form["__V1_POST_SAVE_SCRIPT"];

			SaveUpdates(jstext, jstextRemove, postSaveScript);
		}

		private void SaveUpdates(string jstext, string jstextRemove, string postSaveScript) {
			// Both payloads have the shape grid token, then asset token, then attribute name, then
			// value string.
			var updates = JsonConvert
				.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(jstext);
			var updatesRemove = JsonConvert
				.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(jstextRemove);

			foreach(KeyValuePair<string, Dictionary<string, Dictionary<string, string>>> outer in updates) {
				string gridtoken = outer.Key;
				Dictionary<string, Dictionary<string, string>> gridUpdates = outer.Value;

				// Grids and assets without removal entries use shared empty dictionaries, so the
				// later lookups need no null checks.
				IDictionary<string, Dictionary<string, string>> gridUpdatesRemove = EmptyDictionary<string, Dictionary<string, string>>.Default;

				if(updatesRemove.ContainsKey(gridtoken)) {
					gridUpdatesRemove = updatesRemove[gridtoken];
				}

				foreach(KeyValuePair<string, Dictionary<string, string>> inner in gridUpdates) {
					//There is a dictionary key for each selected asset.
					string assetToken = inner.Key;
					IDictionary<string, string> assetUpdatesRemove;

					if(gridUpdatesRemove.ContainsKey(assetToken)) {
						assetUpdatesRemove = gridUpdatesRemove[assetToken];
					} else {
						assetUpdatesRemove = EmptyDictionary<string, string>.Default;
					}

					IDictionary<string, string> assetUpdates = inner.Value;

					Oid oid;
					Oid context = Oid.Null;
					IAssetType assetType;
					// A token containing a dash splits as "abc-Type" into "abc" and "Type". When
					// the first part yields a null oid, the asset type is looked up by the second
					// part, which leads to a new asset being created below.
					if(assetToken.IndexOf('-') != -1) {
						string[] tokens = assetToken.Split('-');
						string token = tokens[0];
						string type = tokens[1];
						oid = Oid.FromToken(token, Meta);
						if(oid.IsNull) {
							assetType = Services.Meta.GetAssetType(type);
						} else {
							assetType = oid.AssetType;
						}
					} else {
						// Selection keys record grid checkboxes rather than edits. Each value
						// parsing as true adds the key with "Selected_" removed, so "Selected_X"
						// adds "X", and the entry is then skipped without saving.
						if(assetToken.StartsWithOrdinal("Selected")) {
							foreach(var assetUpdate in assetUpdates) {
								if(bool.Parse(assetUpdate.Value)) {
									selectedAssets.Add(assetToken.Replace("Selected_", string.Empty));
								}
							}
							continue;
						}
						oid = Oid.FromToken(assetToken, Meta);
						assetType = oid.AssetType;
					}

					// Ordinal comparison keeps attribute names case-sensitive, so names differing
					// only in case stay separate.
					var realAttributes = new NameValueCollection(StringComparer.Ordinal);
					var realAttributesRemove = new NameValueCollection(StringComparer.Ordinal);
					var fakeAttributes = new NameValueCollection(StringComparer.Ordinal);

					// for handling selected records in a select grid
					string saveComment = null;
					string postSaveOperations = null;

					foreach(KeyValuePair<string, string> fields in assetUpdatesRemove) {
						string name = fields.Key;
						string value = fields.Value;
						realAttributesRemove.Add(name, value);
					}

					// A leading '%' marks a custom-column value and a leading '$' marks a control
					// value (save comment, context or post-save operations). Everything else is a
					// real attribute name.
					foreach(KeyValuePair<string, string> fields in assetUpdates) {
						string name = fields.Key;
						string value = fields.Value;

						// determine whether the attribute is fake or real
						if(name[0] == '%') {
							// if the attribute is fake, add it to the fake collection
							fakeAttributes.Add(name, value);
						} else if(name[0] == '$') {
							if(name.Equals("$SaveComment")) {
								saveComment = value;
							} else if(name.Equals("$Context")) {
								context = Oid.FromToken(value, Meta);
							} else if(name.Equals("$PostSaveOperations")) {
								postSaveOperations = value;
							}
						} else {
							// if the attribute is real, add it to the real collection
							realAttributes.Add(name, value);
						}
					}

					Asset asset;
					// A null oid creates a new asset through the service within the posted
					// context; otherwise the existing asset is addressed by oid and type.
					if(oid.IsNull && context != null) {
						asset = Services.GetNewAsset(assetType, context);
					} else {
						asset = new StandardAsset(assetType, oid);
					}

					// deal with fake attributes
					if(!ProcessFakeAttributes(asset, fakeAttributes, realAttributes)) {
						RollbackUpdate(gridUpdates, gridtoken, assetToken);
					} else {
						// deal with real attributes
						bool shouldSave = false;

						// Saving happens when real values or removals were posted, or when
						// processing fake attributes left any attribute marked as changed.
						if(realAttributes.Count > 0 || assetUpdatesRemove.Count > 0) {
							shouldSave = true;
						} else {
							foreach(IAttribute attrib in asset.Attributes) {
								if(attrib.HasChanged) {
									shouldSave = true;
									break;
								}
							}
						}

						if(shouldSave) {
							List<IRelatedAssetModifier> relatedAssetModifier = new List<IRelatedAssetModifier>();

							foreach(string realAttributeName in realAttributes.AllKeys) {
								IAttributeDefinition def = Services.Meta.GetAttributeDefinition(realAttributeName);

								string realAttributeValue = realAttributes[realAttributeName];

								// Multi-value input is comma separated and trimmed, and empty or
								// "null" items are dropped; "A, null, B" gives "A" and "B". Text
								// values are added as written, while other types must resolve
								// through GetFollowedOid to a non-null oid.
								if(def.IsMultivalue) {
									foreach(string cv in realAttributeValue.Split(',')) {
										string thisValue = cv.Trim();

										if(thisValue != string.Empty && thisValue != "null") {
											if(def.AttributeType == AttributeType.Text || !GetFollowedOid(realAttributes, asset, def, ref thisValue).IsNull) {
												asset.AddAttributeValue(def, thisValue);
												ApplyWriteRules(asset, def, def.Coerce(thisValue), relatedAssetModifier);
											}
										}
									}
								} else {
									// A failing single value rolls back and logs that asset, but
									// the loop continues and the save below is still attempted.
									try {
										asset.SetAttributeValue(def, realAttributeValue);
										ApplyWriteRules(asset, def, def.Coerce(realAttributeValue), relatedAssetModifier);
									} catch(Exception exception) {
										RollbackUpdate(gridUpdates, gridtoken, assetToken);

										LogError(asset.Oid, exception.Message);
									}
								}
							}

							// Removals are applied only to multi-value attributes, using the same
							// splitting and resolving rules as additions.
							foreach(string realAttributeNameRemove in realAttributesRemove.AllKeys) {
								IAttributeDefinition def = Services.Meta.GetAttributeDefinition(realAttributeNameRemove);

								string realAttributeValue = realAttributesRemove[realAttributeNameRemove];

								if(def.IsMultivalue) {
									foreach(string cv in realAttributeValue.Split(',')) {
										string thisValue = cv.Trim();

										if(thisValue != string.Empty && thisValue != "null") {
											if(def.AttributeType == AttributeType.Text || !GetFollowedOid(realAttributes, asset, def, ref thisValue).IsNull) {
												asset.RemoveAttributeValue(def, thisValue);
												ApplyWriteRules(asset, def, def.Coerce(thisValue), relatedAssetModifier);
											}
										}
									}
								}
							}

							try {
								// The save goes through the reconciler together with the
								// related-asset modifiers collected by the write rules. Post-save
								// operations then run on the returned oid, and the post-save
								// script receives its momentless token.
								Oid newOid = DomainServices.RelatedAssetReconciler.SaveAsset(relatedAssetModifier, asset, ElviRa.Services.SaveReason.SaveAsset, saveComment);
								ApplyOperations(newOid, postSaveOperations);
								DataSaved = true;
								if(postSaveScript == DetailWidget.PostSaveScript) {
									ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "postsavescript", string.Format(postSaveScript, newOid.Momentless.Token), true);
								}
							} catch(ElviRa.DataException dataException) {
								LogError(asset.Oid, dataException.Message);
								RollbackUpdate(gridUpdates, gridtoken, assetToken);
							}
							catch (ElviRa.MultipleException multipleException) {
								multipleException.ForEach(x => LogError(asset.Oid, x.Message));
								RollbackUpdate(gridUpdates, gridtoken, assetToken);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// If the value is itself an attribute name, it is replaced by the value posted for that
		/// attribute, or else by the asset's current value of def. The ref parameter passes the
		/// replacement back to the caller. A value that does not parse as an oid yields Oid.Null
		/// instead of throwing.
		/// </summary>
		private Oid GetFollowedOid(NameValueCollection realAttributes, Asset asset, IAttributeDefinition def, ref string cv) {
			IAttributeDefinition followDef = null;
			try {
				followDef = Services.Meta.GetAttributeDefinition(cv);
			} catch(MetaException) {
			}

			if(followDef != null) {
				cv = realAttributes[followDef.Token] ?? asset.GetAttribute(def).Value.ToString();
			}

			Oid oid = Oid.Null;
			try {
				oid = Oid.FromToken(cv, Global.MetaModel);
			} catch(MetaException) {
			}
			return oid;
		}

		/// <summary>
		/// Names are comma separated and run in order, each on the oid returned by the one before;
		/// with "A,B", B runs on A's result.
		/// </summary>
		private void ApplyOperations(Oid o, string operationNames) {
			if(string.IsNullOrEmpty(operationNames)) {
				return;
			}
			string[] operations = operationNames.Split(',');
			foreach(var opName in operations) {
				o = (Oid)Global.MetaModel.GetOperation(opName).Execute(o, Global.Services, null);
			}
		}

		/// <summary>
		/// Copies the asset's posted values into the pending map under its grid and asset tokens,
		/// creating the grid entry if needed, so Render can send them back to the client.
		/// </summary>
		public override void RollbackUpdate(IDictionary<string, Dictionary<string, string>> gridUpdates, string gridtoken, string assettoken) {
			Dictionary<string, string> assetUpdates = gridUpdates[assettoken];

			//re-add the assets to the pending updates
			if(!LegacyPendingUpdates.ContainsKey(gridtoken)) {
				LegacyPendingUpdates[gridtoken] = new Dictionary<string, Dictionary<string, string>>();
			}
			//NOTE: Copy assetUpdates dictionary since assetUpdates still in LegacyPendingUpdates when redirecting
			var pendingUpdates = new Dictionary<string, string>(assetUpdates);
			PurgeBlockedAttribute(pendingUpdates);
			LegacyPendingUpdates[gridtoken][assettoken] = pendingUpdates;
		}

		/// <summary>
		/// The member password is dropped so it is never written back into the page as a pending
		/// value.
		/// </summary>
		private void PurgeBlockedAttribute(IDictionary<string, string> assetUpdates) {
			assetUpdates.Remove("Member.Password");
		}

		/// <summary>
		/// A fake key is split on '%' and its second segment names the custom column, so "%Foo%1"
		/// refers to "Foo". Keys not matching a custom column are ignored. Keys already in the list
		/// are skipped, and the list is also passed to Evaluate. Processing stops at the first
		/// column that rejects the values.
		/// </summary>
		private bool ProcessFakeAttributes(Asset a, NameValueCollection Fake, NameValueCollection Real) {
			var list = new ArrayList();
			foreach(string key in Fake.AllKeys) {
				if(!list.Contains(key)) {
					string[] split = key.Split('%');
					string custom = split[1];
					CustomColumnTerm column = ColumnSelection.GetCustomColumn(custom);
					if(column != null && !column.Evaluate(a, Fake, Real, list)) {
						return false;
					}
					list.Add(key);
				}
			}
			return true;
		}
		#endregion
	}
}
