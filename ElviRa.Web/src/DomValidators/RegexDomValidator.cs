/*
 * A validator of type "RegEx" that writes its ValidationExpression as a validationexpression
 * attribute.
 */
using System.Web.UI;

namespace ElviRa.Web.DomValidators
{
    public class RegexDomValidator : BaseDomValidator
    {
        private string _validationexpr;

        public string ValidationExpression
        {
          get { return _validationexpr; }
          set { _validationexpr = value; }
        }
	      
        public RegexDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }
	      
				protected override string ValidatorType
				{
					get { return "RegEx"; }
				}

      protected override void PreRenderBeginTag(HtmlTextWriter writer)
      {
        // An empty expression writes no attribute. The Length check needs ValidationExpression to
        // be non-null before rendering, or it throws.
        if(ValidationExpression.Length > 0)
        {
          Attributes.Add("validationexpression", ValidationExpression);
        }

        base.PreRenderBeginTag(writer);
      }
	}
}
