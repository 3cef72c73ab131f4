using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Shared;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets {

	public class ExportHandler : IHttpHandler {
		public void ProcessRequest(HttpContext context) {
			// Without this, IIS may replace the plain-text error body written by ErrorResponse
			// with its own error page.
			context.Response.TrySkipIisCustomErrors = true; // IIS will hijack our Error Responses... and mess with us
			context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			try {
				_ProcessRequest(context);
			}
			catch(ClientHttpException c) {
				ErrorResponse(context.Response, c.StatusCode, c.Message, c.InnerException);
			}
			catch(ThreadAbortException) {
				// Do nothing, allow the transfer to fully abort. ALWAYS SWALLOW since we abort all the time, ok because we expect them to be aborting
			}
			catch(Exception ex) {
				Global.Log(ex);
				ErrorResponse(context.Response, HttpStatusCode.InternalServerError, "Server Error", ex);
			}
		}

		/// <summary>
		/// We want to catch unexpected exceptions elsewhere
		/// </summary>
		/// <param name="context"></param>
		private static void _ProcessRequest(HttpContext context) {
			// Login runs before any request parameter is read, so an anonymous caller gets 403 and
			// nothing is parsed.
			Security.Login();
			if(!Security.IsLoggedIn)
				throw new ClientHttpException(HttpStatusCode.Forbidden);

			// Very rare to get null, but it has happened 
			IRenderable export = null;
			// Every failure while reading Context, FilterMetaContext or type becomes a
			// ClientHttpException, so bad input gets a client error instead of a logged 500.
			try {
				string contextString = context.Request["Context"];
				if(!String.IsNullOrEmpty(contextString)) {
					// Context must be a JSON object; any other JSON shape fails this cast and ends
					// up as a client error.
					IDictionary contextDictionary = (IDictionary)Json.Default.Parse(contextString);
					Global.ContextManager.Configure(contextDictionary);
				}

				string filterContext = context.Request["FilterMetaContext"];
				if(!String.IsNullOrEmpty(filterContext))
					ServiceLocator.Locator.Resolve<IFilterMetaFactory>().WithContext(filterContext);

				var names = context.Request.QueryString;
				// Enum.Parse is case-sensitive here, so only "Excel" or "MPX" succeed; a missing
				// type passes null and throws.
				var type = (ExportType)Enum.Parse(typeof(ExportType), names["type"]);

				foreach(var info in _info)
					if(info.Type == type) {
						// Each processor type needs a public constructor taking one
						// NameValueCollection, or CreateInstance throws.
						export = (IRenderable)Activator.CreateInstance(info.Processor, new object[] { names });
						break;
					}

			}
			catch(Exception ex) {
				throw new ClientHttpException(ex);
			}

			// Stays null when no _info entry matches the parsed type, and then the response is
			// left empty.
			if(export != null)
				export.Render(new HtmlTextWriter(context.Response.Output));
		}

		private readonly static ExportInfo[] _info = {
			new ExportInfo(ExportType.Excel, typeof(ExcelExportProcessor)),
			new ExportInfo(ExportType.MPX, typeof(MPXExportProcessor)),
		};

		struct ExportInfo {
			public readonly ExportType Type;
			public readonly Type Processor;

			public ExportInfo(ExportType type, Type processor) {
				Type = type;
				Processor = processor;
			}
		}

		private enum ExportType {
			Excel, MPX
		}

		/// <summary>
		/// False because each request builds its own processor state, so ASP.NET must not share one
		/// handler instance.
		/// </summary>
		public bool IsReusable { get { return false; } }

		#region Error Response
		/// <summary>
		/// Only errortext reaches the client; ex is accepted but never written, so exception
		/// details are not exposed.
		/// </summary>
		private static void ErrorResponse(HttpResponse response, HttpStatusCode statuscode, string errortext, Exception ex) {
			response.Clear();
			response.ContentType = "text/plain";
			response.StatusCode = (int)statuscode;
			response.Output.WriteLine(errortext);
		}
		#endregion
	}

	/// <summary>
	/// Ideally we wouldn't have a class for this, but it makes the IRenderable thing easier
	/// </summary>
	internal class MPXExportProcessor : IRenderable {
		private readonly NameValueCollection _parameters;
		private NameValueCollection Parameters { get { return _parameters; } }

		public MPXExportProcessor(NameValueCollection parameters) {
			_parameters = parameters;
		}

		/// <summary>
		/// A missing or invalid Oid renders nothing and gives an empty response instead of an
		/// error.
		/// </summary>
		public void Render(HtmlTextWriter writer) {
			var oid = Helper.ToOid(Parameters["Oid"]);
			if(oid.IsNull)
				return;
			ExportMPXTool export = new ExportMPXTool(oid);
			export.DoExport();
		}
	}

	internal class ExcelExportProcessor : IRenderable {
		private readonly NameValueCollection _parameters;
		private NameValueCollection Parameters { get { return _parameters; } }

		public ExcelExportProcessor(NameValueCollection parameters) {
			_parameters = parameters;
		}

		#region Profiles, Columns, &c.

		IProfile _profile;
		IProfile Profile {
			get {
				if(_profile == null) {
					// Path picks which saved user profile entry is exported; the stacked profile
					// is built once and cached for this instance.
					_profile = new TemplateProfileStacker().CreateProfile(Global.CurrentUserProfile[Parameters["Path"]]);
				}
				return _profile;
			}
		}

		string Type { get { return Parameters["subtype"]; } }

		IList<IColumnManagerColumn> _columns;
		IList<IColumnManagerColumn> Columns {
			get {
				if(_columns == null) {
					_columns = Global.ColumnManager.CreateColumnList(Profile["NewLayout/Columns"].Value);
				}

				return _columns;
			}
		}

		AssetTypeSelection _assettypes;
		AssetTypeSelection AssetTypes {
			get {
				if(_assettypes == null) {
					_assettypes = new AssetTypeSelection(Profile["NewLayout/AssetTypes"].Value, Global.MetaModel);
				}
				return _assettypes;
			}
		}

		ExcelExport _export;
		private ExcelExport Export {
			get {
				if(_export == null) {
					_export = new ExcelExport();
				}
				return _export;
			}
		}
		#endregion

		private void SetTitle() {
			string wraptitle = Profile["WrapperTitle"].Value;

			if(wraptitle != null) {
				Export.Title = Global.Loc.Resolve(wraptitle);
			}
			else {
				string title = Profile["Title"].Value;

				Export.Title = title != null ? Global.Loc.Resolve(title) : "Export";
			}

		}

		private void SetHeaders() {
			DoForVisibleColumns((column, ctb, i) => {
				//HACK: make sure no icon goes first... since we need a dummy column in the top left
				if(i == 0 && ColumnSelection.IsIconColumn(ctb)) {
					return;
				}

				if(column.Heading == null || column.Heading.Length == 0) { // dummy cell
					Export.AddHeader(string.Empty);
				}
				else {
					// HtmlEncoded because the HtmlTemplate output is markup; SetHeadersData writes
					// the same text unencoded.
					Export.AddHeader(HttpUtility.HtmlEncode(Global.Loc.Resolve(column.Heading)));
				}
			});
		}

		private void SetRows() {

			IQuerySettings querysettings = Profile["Query"].As<IQuerySettings>();

			string columns = LicensedColumnTerms.GetAttributeSelection().Token;
			IQuery2 query = QuerySettingsBuilder.BuildQuery(querysettings, columns);


			EnsureNeededAttributes(query);
			// With no ExportMax configured the page size is int.MaxValue, so every matching asset
			// is fetched.
			int max = Configuration.GetInt("ExportMax", int.MaxValue);
			// Needed so TotalAvailable can be compared with max to decide on the capped footer.
			query.NeedTotal = true;
			query.Paging = new Paging(0, max);

			QueryResult result = Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
			Export.TreeDepth = result.Assets.Depth;

			// We need to display the first order term used when retrieving asset list
			// in the Excel export results.  This term of an AssetList is where AssetPath gets 
			// the corresponding sorting indicator value set.
			OrderBase.OrderTerm firstOrderTerm = query.OrderBy.Count > 0 ? query.OrderBy[0] : null;

			result.Assets.ForEach((child, index) => {
				SetChildRow(result.Assets, child, index, 1, firstOrderTerm);
			});

			if(result.TotalAvailable > max) {
				// Resource key with both numbers appended; e.g. max 500 and 620 available gives
				// ExportCapped'500'120.
				Export.Footer = HttpUtility.HtmlEncode(Global.Loc.Resolve("ExportCapped'" + max + "'" + (result.TotalAvailable - max)));
			}
		}

		ColumnSelection _licensedterms;
		ColumnSelection LicensedColumnTerms {
			get {
				if(_licensedterms == null) {
					// Each column contributes its term for the selected asset types; after
					// flattening, only globally visible terms are kept for both selection and
					// values.
					ColumnSelection allterms = new ColumnSelection();

					for(int i = 0; i < Columns.Count; i++) {
						allterms.Add(Columns[i][AssetTypes]);
					}
					_licensedterms = new ColumnSelection();
					foreach(ColumnTerm term in allterms.Flatten()) { //do fancy filtering
						if(term.IsVisible(Ambit.Global))
							_licensedterms.Add(term);
					}
				}
				return _licensedterms;
			}
		}

		private void EnsureNeededAttributes(IQuery2 q) {
			// Walks the SubQuery chain so every nested level selects the scope relation and the
			// column attributes too.
			for(IQuery2 curq = q; curq != null; curq = curq.SubQuery) {
				SelectNeededAttributes(curq);
			}
		}

		private void SelectNeededAttributes(IQuery2 query) {
			//select scope name
			query.Selection.Add(query.AssetType.ScopeRelation);

			// Columns to display
			SelectNeededAttributesForControls(query);

		}

		private void SelectNeededAttributesForControls(IQuery2 q) {
			foreach(ColumnTerm term in LicensedColumnTerms) {
				q.Selection.Add(term.GetNeededAttributes(Global.ControlManager));
			}
		}

		IList<VisibleColumn> _visibleColumns;
		IList<VisibleColumn> VisibleColumns {
			// Materialized once so headers and every row go through the same columns in the same
			// order.
			get { return _visibleColumns ?? (_visibleColumns = GetVisibleColumns().ToList()); }
		}

		protected class VisibleColumn {
			public IColumnManagerColumn Column;
			public ColumnTerm ColumnTerm;
			public int Index;
		}

		private IEnumerable<VisibleColumn> GetVisibleColumns() {
			for(int Index = 0; Index < Columns.Count; Index++) {
				IColumnManagerColumn column = Columns[Index];
				if(column.IsVisible(Ambit.Global)) {
					ColumnTerm ctb = column[AssetTypes];
					if(ctb.IsVisible(Ambit.Global)) {
						yield return new VisibleColumn() { Column = column, ColumnTerm = ctb, Index = Index };
					}
				}
			}
		}

		protected void DoForVisibleColumns(Action<IColumnManagerColumn, ColumnTerm, int> action) {
			VisibleColumns.ForEach(vc => action(vc.Column, vc.ColumnTerm, vc.Index));
		}

		private void SetChildRow(AssetList assets, Asset asset, int index, int level, OrderBase.OrderTerm orderTerm) {
			Export.AddRow(level);
			int exportcolnum = 0;
			AssetAmbit ambit = new AssetAmbit(asset);

			DoForVisibleColumns((column, ctb, i) => {
				//HACK: Since Column 0 is icons, and we need a dummy column to place in the 
				//      top left ... instead of special casing, we skip this column all together
				if(i == 0 && ColumnSelection.IsIconColumn(ctb)) {
					return;
				}
				// Check IsVisible for a given asset
				if(!column.IsVisible(ambit) || 
				   !ctb.IsVisible(ambit)) {
					Export.AddValue(exportcolnum++, string.Empty, typeof(string));
					return;
				}

				// Reached only after ctb.IsVisible was already called, so a null ctb would fail
				// earlier than this check.
				if(ctb == null) {
					Export.AddValue(exportcolnum++, string.Empty, typeof(string));
					return;
				}
				ColumnTerm colTerm = column[asset.AssetType];
				string stringValue = null;
				Type valueType = typeof(string);
				// Visibility is checked against the asset's own type; when false, a null value is
				// still added to keep column positions.
				if(colTerm.IsVisible(ambit)) { //I know it should already be licensed because it was included
					CellArguments args = new CellArguments(assets, asset, index) {
						IsSorted = orderTerm != null && column.Attributes.Contains(orderTerm.AttributeDefinition),
						IsSortedAscending = orderTerm != null && orderTerm.Direction == Order.Ascending
					};
					args.Context.Add(Global.Services.LoggedIn);
					args.Context.Add(Global.ContextManager.AssetContext);
					foreach(Oid oid in Global.ContextManager.Bubble)
						args.Context.Add(oid);
					stringValue = ctb.GetStringValue(args);
					valueType = ctb.GetExportValueType(args);
				}
				Export.AddValue(exportcolnum++, stringValue, valueType);
			});

			if(asset.Children != null && asset.Children.Count != 0) {
				asset.Children.ForEach((child, childIndex) => {
					// Children go one level deeper for tree indentation, and get a null order term
					// because sorting applies to the top level only.
					SetChildRow(asset.Children, child, childIndex, level + 1, null);
				});
			}
		}			
		#region SetChildRowData, same as SetChildRow but uses the data retriever and raw cell values

		private void SetHeadersData() {
			DoForVisibleColumns((column, ctb, i) => {
				//HACK: make sure no icon goes first... since we need a dummy column in the top left
				if (i == 0 && ColumnSelection.IsIconColumn(ctb)) {
					return;
				}

				if (column.Heading == null || column.Heading.Length == 0) { // dummy cell
					Export.AddHeader(string.Empty);
				}
				else {
					Export.AddHeader(Global.Loc.Resolve(column.Heading));
				} 
			});
		}

		private void SetRowsData() {
			IQuerySettings querysettings = Profile["Query"].As<IQuerySettings>();

			string columns = LicensedColumnTerms.GetAttributeSelection().Token;
			IQuery2 query = QuerySettingsBuilder.BuildQuery(querysettings, columns);
			EnsureNeededAttributes(query);

			int max = Configuration.GetInt("ExportMax", int.MaxValue);
			// NeedTotal is not set here, unlike SetRows, so the capped footer depends on what the
			// retriever fills in.
			query.Paging = new Paging(0, max);

			IDataRetriever retriever = ServiceLocator.Locator.Resolve<IDataRetriever>();

			QueryResult result = retriever.Retrieve(query);

			Export.TreeDepth = result.Assets.Depth;

			// We need to display the first order term used when retrieving asset list
			// in the Excel export results.  This term of an AssetList is where AssetPath gets 
			// the corresponding sorting indicator value set.
			OrderBase.OrderTerm firstOrderTerm = query.OrderBy.Count > 0 ? query.OrderBy[0] : null;

			result.Assets.ForEach((child, index) => {
				SetChildRowData(result.Assets, child, index, 1, firstOrderTerm);
			});

			if(result.TotalAvailable > max) {
				Export.Footer = Global.Loc.Resolve("ExportCapped'" + max + "'" + (result.TotalAvailable - max));
			}
		}

		private void SetChildRowData(AssetList assets, Asset asset, int index, int level, OrderBase.OrderTerm orderTerm) {
			Export.AddRow(level);
			int exportcolnum = 0;

			AssetAmbit ambit = new AssetAmbit(asset);

			DoForVisibleColumns((column, ctb, i) => {
				//HACK: Since Column 0 is icons, and we need a dummy column to place in the 
				//      top left ... instead of special casing, we skip this column all together
				if(i == 0 && ColumnSelection.IsIconColumn(ctb)) {
					return;
				}
				// Check IsVisible for a given asset
				if(!column.IsVisible(ambit) || 
				   !ctb.IsVisible(ambit)) {
					Export.AddValue(exportcolnum++, string.Empty, typeof(string));
					return;
				}

				if(ctb == null) {
					Export.AddValue(exportcolnum++, string.Empty, typeof(string));
					return;
				}
				ColumnTerm colTerm = column[asset.AssetType];
				object data = null;
				Type valueType = typeof(string);
				if(colTerm.IsVisible(ambit)) { //I know it should already be licensed because it was included
					CellArguments args = new CellArguments(assets, asset, index) {
						IsSorted = orderTerm != null && column.Attributes.Contains(orderTerm.AttributeDefinition),
						IsSortedAscending = orderTerm != null && orderTerm.Direction == Order.Ascending
					};
					args.Context.Add(Global.Services.LoggedIn);
					args.Context.Add(Global.ContextManager.AssetContext);
					foreach(Oid oid in Global.ContextManager.Bubble)
						args.Context.Add(oid);
					data = ctb.GetExportValue(args);
					valueType = ctb.GetExportValueType(args);
				}
				// Raw values plus types go to AddCellValue so the spreadsheet can keep numbers and
				// dates as typed cells instead of text.
				Export.AddCellValue(exportcolnum++, data, valueType);
			});

			if(asset.Children != null && asset.Children.Count != 0) {
				asset.Children.ForEach((child, childIndex) => {
					SetChildRowData(asset.Children, child, childIndex, level + 1, null);
				});
			}
		}
		#endregion

		public void Render(HtmlTextWriter writer) {
			SetTitle();

			// Only the exact subtype "HtmlTemplate" uses the encoded string path; every other or
			// missing subtype uses the raw data path.
			if(Type == "HtmlTemplate") {
				SetHeaders();
				SetRows();
			}
			else {
				SetHeadersData();
				SetRowsData();
			}
			// Uses the field directly; it is already set because SetTitle went through the Export
			// property.
			_export.Type = Type;

			_export.Export(writer);
		}
	}
}
