/*
 * Builds a date field: a DatePicker with validators when editable, otherwise plain text, plus
 * export text and export data. Every read of the value goes through the virtual GetDateTime, so a
 * subclass that shifts the date changes the display, picker value, pending update and exports
 * together. On the editable path the picker is built first. Its ID feeds the required and content
 * validators, and it is registered with the updater site against the attribute token. Building the
 * picker also writes a non-null date into PendingUpdates when that dictionary is present.
 */
using System;
using System.Web;
using static ElviRa.DB;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;
using DateTime = ElviRa.DB.DateTime;


namespace ElviRa.Web.ControlManager.Controls
{
    public class DateField : IControlBuilder, IRawTextBuilder
    {
        private readonly IScriptSite _scriptSite;
        private readonly IUpdaterSite _updaterSite;
        /// <summary>
        /// Resolves the validator error messages from their localization keys.
        /// </summary>
        private readonly ILocalizer _localizer;


        public DateField(IScriptSite scriptSite, IUpdaterSite updaterSite, ILocalizer localizer)
        {
            _scriptSite = scriptSite;
            _updaterSite = updaterSite;
            _localizer = localizer;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return (IsEditable(info)) ? CreateEditableControl(info) : CreateReadOnlyControl(info);
        }

        private V1ControlRenderer CreateReadOnlyControl(ControlInfo info)
        {
            // If the text is null or empty, an empty container is returned instead of one holding
            // a text node.
            string date = GetText(info);
            if (!string.IsNullOrEmpty(date))
            {
                return new V1Container {date};
            }
            return new V1Container();
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            // Validators are tied to the picker by its ID, so the picker must be created first.
            V1ControlRenderer datepicker = CreateDatePicker(info);
            return new V1Container
                       {
                           datepicker, 
                           RequiredValidation(info, datepicker.ID), 
                           ContentValidation(datepicker.ID)
                       };
        }

        private IRenderable ContentValidation(string id)
        {
            // Registers the V1.Html.Validate script with the script site before the content
            // validator is created.
            _scriptSite.Uses("V1.Html.Validate");
            return new ContentDomValidator(_scriptSite)
                       {
                           ErrorMessage = _localizer.Resolve("FormatError'InvalidDate"),
                           ControlToValidate = id
                       };
        }

        private IRenderable RequiredValidation(ControlInfo info, string id)
        {
            // Required takes precedence: when both flags hold, only the IsRequired message is
            // used.
            if (info.AttributeDefinition.IsRequired)
            {
                RequiredDomValidator validator = new RequiredDomValidator(_scriptSite)
                                    {
                                        ControlToValidate = id,
                                        ErrorMessage =
                                            _localizer.Resolve("Label'IsRequired'" + info.AttributeDefinition.DisplayName)
                                    };
                // The validator is wrapped in a span with the class "error", the same wrapper used
                // in the at-close branch.
                return new V1Span("error") {validator};
            }
            else if (info.IsControlRequiredAtClose)
            {
                RequiredDomValidator validator = new RequiredDomValidator(_scriptSite)
                                    {
                                        ControlToValidate = id,
                                        ErrorMessage =
                                            _localizer.Resolve("Label'IsRequiredAtClose'" + info.AttributeDefinition.DisplayName)
                                    };
                return new V1Span("error") {validator};
            }
            // When the attribute is neither required nor required at close, no required validator
            // is built and the container receives null in that slot.
            return null;
        }

		private V1ControlRenderer CreateDatePicker(ControlInfo info)
		{
			DateTime dateTime = GetDateTime(info);
			// A non-null date is written to the pending updates, so it is carried into the update
			// as its normalized string.
			if (!dateTime.IsNull && info.PendingUpdates != null)
			{
				info.PendingUpdates[info.AttributeDefinition.Token] = dateTime.ToString();
			}

			// A null date leaves the picker value null; otherwise the value is the ISO string of
			// the date.
			DatePicker control = new DatePicker
			                         {
			                         	TabIndex = 50,
										Value = dateTime.IsNull ? null : dateTime.ToDateTime().ToIsoString(),
			                         };
			control.Attributes.Add("dragsource", "false");
			// Stores the initial ISO value so the client can tell whether the date changed.
			control.Attributes.Add("originalvalue", control.Value);
			// Maps the picker ID to the attribute token so the submitted date updates this
			// attribute.
			_updaterSite.RegisterUpdater(control.ID, info.AttributeDefinition.Token);
			return control;
		}

        /// <summary>
        /// EndDateField overrides this to move a non-null stored date back one day. Every other
        /// method here reads the date through this method.
        /// </summary>
        protected virtual DateTime GetDateTime(ControlInfo info)
        {
            return new DateTime(info.GetAttributeValue());
        }

        public string GetExportText(ControlInfo info)
        {
            string result = string.Empty;
            DateTime datetime = GetDateTime(info);
            if (!datetime.IsNull)
            {
                System.DateTime datetimevalue = datetime.ToDateTime();
                // A date at midnight exports as date only, e.g. 2020-03-05; any other time exports
                // as "2020-03-05 14:30:00".
                result = datetimevalue.TimeOfDay == TimeSpan.Zero
                             ? XlsDateString(datetimevalue)
                             : XlsDateTimeString(datetimevalue);
            }
            // The result is HTML-encoded. An empty date skips the formatting and exports as an
            // empty string.
            return HttpUtility.HtmlEncode(result);
        }

        private static string XlsDateString(System.DateTime datetimevalue)
        {
            return datetimevalue.ToIsoDateString();
        }

        private static string XlsDateTimeString(System.DateTime datetimevalue)
        {
            // Literal quoted colons stop the culture time separator from being used.
            return datetimevalue.ToString("yyyy-MM-dd HH':'mm':'ss");
        }

        public object GetExportData(ControlInfo info)
        {
            DateTime datetime = GetDateTime(info);
            if (!datetime.IsNull)
            {
                // The export data is a System.DateTime rather than a formatted string, so the time
                // of day is kept even when the text export shows only the date.
                return datetime.ToDateTime();
            }
            // An empty date gives null export data, but an empty string as export text.
            return null;
        }

        public string GetText(ControlInfo info)
        {
            // Uses the DB DateTime's own ToString, the same form written to PendingUpdates, not
            // the export formats.
            return GetDateTime(info).ToString();
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return AttributeSelection.Empty;
        }

        public bool IsEditable(ControlInfo info)
        {
            // Uses Helper.IsReadOnly, not the IsAssetReadOnly check used by the checkbox builder.
            return info.IsEditable && !Helper.IsReadOnly(info.Asset);
        }
    }
}
