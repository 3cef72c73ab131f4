/*
 * Builds the control for a rich-text attribute. In read-only mode it is a container of cleaned
 * markup; otherwise it is a rich textarea registered with the updater site, followed by a
 * required-field validator when needed. Text comes from the attribute value and passes through a
 * RichTextCleaner method inside Clean. If the cleaner throws, Clean logs the exception with the
 * asset and attribute tokens and falls back to the raw text. Export text and export data use the
 * same Clean step, each with its own export cleaner.
 */
using System;
using System.Web;
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.ControlManager.Controls
{
	public class RichTextareaBuilder : IControlBuilder, IRawTextBuilder
	{
		private readonly IScriptSite _scriptSite;
		private readonly IUpdaterSite _updateSite;
		private readonly ILocalizer _localizer;
		private readonly IExceptionLogger _exceptionLogger;
		private readonly IUrlHelper _urlHelper;
		private readonly IMetaModel _metaModel;

		public RichTextareaBuilder(IScriptSite scriptSite, IUpdaterSite updateSite, ILocalizer localizer, IExceptionLogger exceptionLogger, IUrlHelper urlHelper, IMetaModel metaModel)
		{
			_scriptSite = scriptSite;
			_updateSite = updateSite;
			_localizer = localizer;
			_exceptionLogger = exceptionLogger;
			_urlHelper = urlHelper;
			_metaModel = metaModel;
		}

		public V1ControlRenderer GetRenderableControl(ControlInfo info)
		{
			bool cleaned = false;
			// cleaned is set only after CleanForDisplay returns, so it stays false when the
			// cleaner throws and Clean hands back the raw text.
			string result = Clean(info, t => { string r = RichTextCleaner.CleanForDisplay(t); cleaned = true; return r; });

			if(!IsEditable(info)) {
				// Raw fallback text is HTML-encoded so it shows as plain text. Cleaned markup is
				// inserted as it is.
				return CreateReadOnlyControl(cleaned ? result : HttpUtility.HtmlEncode(result));
			}

			// The editable path encodes the cleaned markup so that the textarea receives it as
			// text. The read-only path inserts cleaned markup unencoded so that it renders.
			string resultEncoded = HttpUtility.HtmlEncode(result);

			return CreateEditableControl(info, resultEncoded);
		}	

		private string Clean(ControlInfo info, Func<string, string> theCleaner) 
		{
			string text = GetText(info);
			try
			{
				return theCleaner(text);
			}
			catch (Exception ex)
			{
				// The log message holds the asset token, the attribute token and the text that
				// failed, so the stored value can be traced from the log.
				_exceptionLogger.Log(new V1Exception(info.Asset.Oid.Token + " - " + info.AttributeDefinition.Token + "\n" + text, ex));
				return text;
			}			
		}

		public string GetExportText(ControlInfo info)
		{
			return Clean(info, RichTextCleaner.CleanForExport);
		}

        public object GetExportData(ControlInfo info)
        {
            return Clean(info, RichTextCleaner.CleanForXlsxExport);
        }
        
		/// <summary>
		/// The result comes from DB.Str's conversion to string.
		/// </summary>
		public string GetText(ControlInfo info) {
			return new DB.Str(info.GetAttributeValue());
		}

		public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
		{
			return AttributeSelection.Empty;
		}

		private static V1ControlRenderer CreateReadOnlyControl(string value)
		{
			// Both branches return a container; an empty value gives one with no child.
			return 
				string.IsNullOrEmpty(value) ? new V1Container() :
				new V1Container { value };
		}
		private V1ControlRenderer CreateEditableControl(ControlInfo info, string value)
		{
			V1ControlRenderer richText = CreateRichText(value, info);
			// Links the textarea's ID to the attribute token in the updater site.
			_updateSite.RegisterUpdater(richText.ID, info.AttributeDefinition.Token);
			return new V1Container
				{
					richText,
					BuildValidation(info, richText.ID)
				};
		}
		/// <summary>
		/// Returns a validator span for required attributes, else one for attributes required at
		/// close, else null. When both hold, IsRequired wins and only the Required message is used.
		/// </summary>
		private IRenderable BuildValidation(ControlInfo info, string idToValidate)
		{
			if (info.AttributeDefinition.IsRequired)
			{
				return new V1Span("error")
					{new RichTextRequiredDomValidator(_scriptSite)
						{
							ControlToValidate = idToValidate,
							ErrorMessage = _localizer.Resolve("Label'IsRequired'" + info.AttributeDefinition.DisplayName)
						}};
			}

			if (info.IsControlRequiredAtClose)
			{
				return new V1Span("error")
					{new RichTextRequiredDomValidator(_scriptSite)
						{
							ErrorMessage = _localizer.Resolve("Validation'RequiredAtClose'" + info.AttributeDefinition.DisplayName),
							ControlToValidate = idToValidate
						}};
			}

			return null;
		} 

		private V1ControlRenderer CreateRichText(string value, ControlInfo info)
		{
			return new V1RichTextarea(_scriptSite, _urlHelper, info.Asset.AssetType, info.Asset.Oid, _metaModel) {Text = value};
		}

		public bool IsEditable(ControlInfo info)
		{
			return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
		}

		/// <summary>
		/// A custom validator whose client-side check is the V1.Html.RichText.Validate function.
		/// </summary>
		private class RichTextRequiredDomValidator : CustomDomValidator
		{
			public RichTextRequiredDomValidator(IScriptSite scriptSite) : base(scriptSite) {
				ClientValidationFunction = "V1.Html.RichText.Validate";
			}

			/// <summary>
			/// Declares the RichText script and registers it with the mention search and
			/// threaded-asset URLs, resolved through the service locator. Only then does it render
			/// the validator itself.
			/// </summary>
			public override void Render(HtmlTextWriter writer) {
				IUrlResolver url = ServiceLocator.Locator.Resolve<IUrlResolver>();

				_scriptsite.Uses("V1.Html.RichText");
				_scriptsite.RegisterScript("V1.Html.RichText.Register({mentionSearchUrl: #, mentionThreadedBaseAssetUrl: #});",
				    url.MvcAction("Search", "Mention"), url.MvcAction("ThreadedBaseAsset", "Mention"));

			    base.Render(writer);
			}
		}
	}
}
