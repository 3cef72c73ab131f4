/*
 * A validator of type "Required" that writes InitialValue into an initialvalue attribute.
 */
using System.Web.UI;

namespace ElviRa.Web.DomValidators
{
    public class RequiredDomValidator : BaseDomValidator
    {
        private string _initialvalue;

        public string InitialValue
        {
          get { return _initialvalue; }
          set { _initialvalue = value; }
        }
	      
        public RequiredDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }
	      
				protected override string ValidatorType
				{
					get { return "Required"; }
				}

      protected override void PreRenderBeginTag(HtmlTextWriter writer)
      {
        // Added without any check, so the attribute is present even when InitialValue was never
        // set.
        Attributes.Add("initialvalue", InitialValue);
        
        base.PreRenderBeginTag(writer);
      }
	}
}
