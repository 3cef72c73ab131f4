/*
 * A validator of type "ConfirmPassword" that names its companion control, ControlToCompare, in a
 * controlhookup attribute. The attribute is added before the base method writes the shared
 * validator attributes.
 */
using System.Web.UI;

namespace ElviRa.Web.DomValidators
{
    public class ConfirmPasswordDomValidator : BaseDomValidator
    {
        private string _controltocompare;

        public string ControlToCompare
        {
          get { return _controltocompare; }
          set { _controltocompare = value; }
        }

        public ConfirmPasswordDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }

				protected override string ValidatorType
				{
					get { return "ConfirmPassword"; }
				}

			protected override void PreRenderBeginTag(HtmlTextWriter writer)
			{
				Attributes.Add("controlhookup", ControlToCompare);
			
				base.PreRenderBeginTag(writer);
			}
	}
}
