/*
 * A validator of type "Custom" that writes ClientValidationFunction into a
 * clientvalidationfunction attribute. The lookup validators set it to
 * V1.AssetLookup.ValidateRequired.
 */
using System.Web.UI;

namespace ElviRa.Web.DomValidators
{
    public class CustomDomValidator : BaseDomValidator
    {
        public string ClientValidationFunction { get; set; }

        public CustomDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }

        protected override string ValidatorType
        {
            get { return "Custom"; }
        }

        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            Attributes.Add("clientvalidationfunction", ClientValidationFunction);
            base.PreRenderBeginTag(writer);
        }
    }
}
