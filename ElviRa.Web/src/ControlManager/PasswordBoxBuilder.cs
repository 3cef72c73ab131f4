using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// A control builder that produce a password box control and its validators.
    /// The control builder provide only treatment for the Edit mode.
    /// </summary>
    public class PasswordBoxBuilder : ElviRa.Web.ControlManager.IControlBuilder
    {
        private readonly IScriptSite _scriptSite;
		private readonly IUpdaterSite _updaterSite;
        
		public PasswordBoxBuilder(IScriptSite scriptSite, IUpdaterSite updaterSite)
		{
			_scriptSite = scriptSite;
			_updaterSite = updaterSite;
		}

        /// <summary>
        /// Gets asset attribute selection that is needed for the control.
        /// Does not need any special asset attributes it is just a password box.
        /// </summary>
        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return AttributeSelection.Empty;
        }

        /// <summary>
        /// Controls that update asset attributes should be Edit mode needed.
        /// The Control should be available only when InactiveWidget is editable.
        /// </summary>
        public Web.Controls.V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            if (IsEditable(info))
            {
                // The required flag is false, so no required validator is attached here.
                return new PasswordField(_scriptSite, _updaterSite, info.AttributeDefinition.Token, false);
            }

            // When not editable an empty container is rendered, so no password value is ever
            // shown.
            return new Web.Controls.V1Container();
        }

        /// <summary>
        /// No need to output any data in the export
        /// </summary>
        public string GetExportText(ControlInfo info)
        {
            return string.Empty;
        }

        /// <summary>
        /// No need to output any data in the export
        /// </summary>
        public object GetExportData(ControlInfo info)
        {
            return string.Empty;
        }

		/// <summary>
		/// Determines whether this control builder is allowed to edit the control value.
		/// </summary>
		/// <param name="info"></param>
		public bool IsEditable(ControlInfo info)
		{
			// Editable only when the info says so and the asset is not read-only.
			return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
		}
	}

	/// <summary>
	/// Password control with confirmation field, validation mechanisms for password mismatch and show/hide functionality.
	/// </summary>
	internal class PasswordField : Web.Controls.V1Container
	{
		#region Constructors

		/// <summary>
		/// Creates new instance of the PasswordField class.
		/// </summary>
		public PasswordField(IScriptSite scriptsite, IUpdaterSite updaterSite, string updaterToken, bool isRequired)
		{
			V1PasswordBox password = new V1PasswordBox("text password-primary") {TabIndex = 50};
			V1PasswordBox confirm = new V1PasswordBox("text password-confirm") {TabIndex = 50};
			
			// Only the primary box feeds the update; the confirmation box is compared on the
			// client alone.
			updaterSite.RegisterUpdater(password.ID, updaterToken);
			
			// Set this to differentiate it when
			// the password is non-existent, but not changed.
			password.Attributes.Add("originalvalue", string.Empty);

			// Client script gets both box ids to wire show/hide and comparison.
			scriptsite.RegisterScript("V1Next.Common.Html.Password.Register(#,#)", password.ID, confirm.ID);
			
			ConfirmPasswordDomValidator confirmVal = CreateConfirmationValidator(password, confirm, scriptsite);
			PasswordMismatchDomValidator equalVal = CreateEqualityValidator(password, confirm, scriptsite);

			Web.Controls.GridTable passwordConfirmationGridTable = new Web.Controls.GridTable();
			passwordConfirmationGridTable.NewRowInDefaultBody().NewCell().AddControl(password);
			passwordConfirmationGridTable.NewRowInDefaultBody().NewCell().AddControl(confirm);

			Web.Controls.GridCell cell = passwordConfirmationGridTable.NewRowInDefaultBody().NewCell();
				cell.ID = "passwordbox-validator-container";
				// Both validators sit in one shared cell whose id client styling or script can
				// target.
				cell.AddControl(confirmVal, equalVal);
				if (isRequired) cell.AddControl(CreateRequiredValidator(password, scriptsite));
				// The non-breaking space keeps the cell from collapsing when no message is shown.
				cell.AddControl("&nbsp;");

			AddControl(passwordConfirmationGridTable);
		}

		#endregion

		#region Private Methods
		private DomValidators.RequiredDomValidator CreateRequiredValidator(Web.Controls.V1ControlRenderer password, IScriptSite scriptsite)
		{
			return new DomValidators.RequiredDomValidator(scriptsite)
			{
				ControlToValidate = password.ID,
				ErrorMessage = "* Please Enter Password",
				ID = "SpanPasswordRequired"
			};
		}


		private PasswordMismatchDomValidator CreateEqualityValidator(Web.Controls.V1ControlRenderer password, Web.Controls.V1ControlRenderer confirm, IScriptSite scriptsite)
		{
			return new PasswordMismatchDomValidator(scriptsite)
			{
				ControlToValidate = confirm.ID,
				ControlToCompare = password.ID,
				ErrorMessage = "* Password and Confirmation Do Not Match",
				ID = "SpanPasswordMisMatch"
			};
		}

		private ConfirmPasswordDomValidator CreateConfirmationValidator(V1PasswordBox password, V1PasswordBox confirm, IScriptSite scriptsite)
		{
			return new ConfirmPasswordDomValidator(scriptsite)
			{
				ControlToValidate = password.ID,
				ControlToCompare = confirm.ID,
				ErrorMessage = "* Please Confirm Password",
				ID = "SpanPasswordConfirm"
			};
		}

		#endregion
	}

}
