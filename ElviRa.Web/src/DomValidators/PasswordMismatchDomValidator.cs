/*
 * A validator of type "PasswordMismatch" that writes ControlToCompare into a controlhookup
 * attribute. It does this before the base method adds the shared attributes and registers the
 * validator.
 */
using System.Web.UI;

namespace ElviRa.Web.DomValidators
{
    public class PasswordMismatchDomValidator : BaseDomValidator
    {
        private string _controltocompare;

        public string ControlToCompare
        {
          get { return _controltocompare; }
          set { _controltocompare = value; }
        }

      public PasswordMismatchDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }
	      
				protected override string ValidatorType
				{
					get { return "PasswordMismatch"; }
				}

	protected override void PreRenderBeginTag(HtmlTextWriter writer)
	{
		Attributes.Add("controlhookup", ControlToCompare);
	
		base.PreRenderBeginTag(writer);
	}
}
}
