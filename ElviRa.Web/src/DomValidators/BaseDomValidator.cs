/*
 * Base class for client-side validators rendered as hidden error spans. Before its begin tag, each
 * validator registers itself with V1.Html.Validate under its ID and writes its type, target
 * control and error message as attributes. Subclasses add their own attributes first and then call
 * this base method, which also adds the message text as content.
 */
using System.Web.UI;
using ElviRa.Web.Controls;

namespace ElviRa.Web.DomValidators
{
    public abstract class BaseDomValidator : V1Span
    {
        protected readonly IScriptSite _scriptsite;

        protected BaseDomValidator(IScriptSite scriptsite) : base("error")
        {
            // Starts empty, so unless a message is set no errormessage attribute is written and
            // the added content is an empty string.
            ErrorMessage = string.Empty;
            _scriptsite = scriptsite;
        }

        protected abstract string ValidatorType { get; }

        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            _scriptsite.Uses("V1.Html.Validate");
            _scriptsite.RegisterArray("BaseDomValidator V1.Html.Validate.Register", ID, "V1.Html.Validate.Register(#)");
            
            // An empty target writes no controltovalidate attribute.
            if(!string.IsNullOrEmpty(ControlToValidate))
            {
                Attributes.Add("controltovalidate", ControlToValidate);
            }

            Attributes.Add("display", "Dynamic");
            Attributes.Add("style", "display: none");

            if(!string.IsNullOrEmpty(ErrorMessage))
            {
                Attributes.Add("errormessage", ErrorMessage);
            }

            Attributes.Add("validatortype", ValidatorType);
            AddControl(ErrorMessage);
            base.PreRenderBeginTag(writer);
        }

        public string ErrorMessage { get; set; }
        public string ControlToValidate { get; set; }
    }
}
