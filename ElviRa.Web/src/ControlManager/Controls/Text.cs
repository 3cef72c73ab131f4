/*
 * Base builder for plain text attribute controls, extended by several controls in this namespace.
 * GetRenderableControl chooses between an HTML-encoded read-only container and an editable text
 * box. The text box is created, registered with the updater site, and wrapped with a
 * ValidatorControl that holds an optional required validator and any extra validators. Subclasses
 * change behavior through virtual hooks such as GetText, IsEditable, RegisterScript,
 * ModifyTextBox, BuildValidators and the text box class and data type.
 */
using System.Collections.Generic;
using System.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;
using System.Web.UI;

namespace ElviRa.Web.ControlManager.Controls
{
	[FieldTypeName("Text")]
	public class Text : IControlBuilder, IRawTextBuilder
	{
		private readonly IScriptSite _scriptSite;
		private readonly ILocalizer _localizer;
		private readonly IUpdaterSite _updaterSite;

		protected IScriptSite ScriptSite { get { return _scriptSite; } }
		protected ILocalizer Localizer { get { return _localizer; } }
		protected IUpdaterSite UpdaterSite { get { return _updaterSite; } }

		public Text(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite)
		{
			_scriptSite = scriptSite;
			_localizer = localizer;
			_updaterSite = updaterSite;
		}

		public virtual AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
			// Requests the asset type's read-only attribute; subclasses add to this selection.
			return new AttributeSelection{dietInfo.AttributeDefinition.AssetType.ReadOnlyAttribute};
		}

		/// <summary>
		/// A hook for subclasses; the base returns the asset's own Oid.
		/// </summary>
		protected virtual Oid GetOid(ControlInfo info) {
			return info.Asset.Oid;
		}


		public V1ControlRenderer GetRenderableControl(ControlInfo info)
		{
			if (!IsEditable(info))
			{
				return CreateReadonlyControl(info);
			}
			return CreateEditableControl(info);
		}

		public virtual bool IsEditable(ControlInfo info)
		{
			return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
		}

		protected virtual V1ControlRenderer CreateReadonlyControl(ControlInfo info)
		{
			string text = GetText(info);
			return string.IsNullOrEmpty(text) ? 
			       new V1Container() :
			       new V1Container{HttpUtility.HtmlEncode(text)};
		}

		protected virtual V1ControlRenderer CreateEditableControl(ControlInfo info)
		{
			var textBox = CreateTextBox(info);
			// The text box ID read next is shared by the updater registration and by every
			// validator.
			RegisterScript(info, textBox);
			string id = textBox.ID;
			var ad = info.AttributeDefinition;
			return new V1Container
				{
					textBox,
					GetValidation(id, BuildRequiredValidator(id, info), BuildValidators(id, ad))
				};
		}

		protected virtual void RegisterScript(ControlInfo info, V1TextBox tb)	{
			_updaterSite.RegisterUpdater(tb.ID, info.AttributeDefinition.Token);
		}

		protected V1TextBox CreateTextBox(ControlInfo info)
		{
			// Each call takes a fresh unique ID from the control manager.
			var textBox = new V1TextBox(TextboxClass)
			{
				Value = GetText(info),
				ID = info.Manager.UniqueID(),
				TabIndex = 50
			};
			textBox.AddClass(info.AttributeDefinition.Name.ToLowerInvariant());
			// The initial value and the data type are stored as element attributes named
			// originalvalue and _v1_dt.
			textBox.Attributes.Add("originalvalue", textBox.Value);
			textBox.Attributes.Add("_v1_dt", TextboxDataType);
			// This runs last, so subclass changes such as MaxLength can override anything set
			// above.
			ModifyTextBox(textBox, info);
			return textBox;
		}

		protected virtual void ModifyTextBox(V1TextBox textBox, ControlInfo info)
		{
		}

		protected virtual string TextboxClass {
			get { return "text"; }
		}

		protected virtual string TextboxDataType {
			get { return "Text"; }
		}


        public virtual string GetExportText(ControlInfo info) {
		    // Export text is HTML-encoded, while GetExportData returns the raw text.
		    return HttpUtility.HtmlEncode(GetText(info));
		}

		public virtual object GetExportData(ControlInfo info) {
		    return GetText(info);
		}


        public static IRenderable GetValidation(string id, BaseDomValidator requiredValidator, IEnumerable<BaseDomValidator> validators) {
            return new ValidatorControl(id, requiredValidator, validators);
        }

		protected virtual bool IsRequired(IAttributeDefinition attributeDefinition)
		{
			return attributeDefinition.IsRequired;
		}

		protected virtual IEnumerable<BaseDomValidator> BuildValidators(string id, IAttributeDefinition attributeDefinition)	{
			yield break;
		}

		/// <summary>
		/// Required takes precedence over required-at-close. When neither applies the result is
		/// null, and that null is passed on to ValidatorControl.
		/// </summary>
		private BaseDomValidator BuildRequiredValidator(string id, ControlInfo info)
		{
			if (IsRequired(info.AttributeDefinition))
			{
				return new RequiredDomValidator(_scriptSite)
					{
						ErrorMessage =
							_localizer.Resolve("Validation'Required'" + info.AttributeDefinition.DisplayName),
						ControlToValidate = id
					};
			}
			if (info.IsControlRequiredAtClose)
			{
				return new RequiredDomValidator(_scriptSite)
					{
						ErrorMessage = _localizer.Resolve("Validation'RequiredAtClose'" + info.AttributeDefinition.DisplayName),
						ControlToValidate = id
					};
			}
            
            return null;
		}

		public virtual string GetText(ControlInfo info) {
			return new DB.Str(info.GetAttributeValue());
		}
	}
}
