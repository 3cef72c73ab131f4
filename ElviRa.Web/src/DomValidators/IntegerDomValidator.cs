
/*
 * A client-side validator that adds nothing beyond the "Integer" type string.
 */
namespace ElviRa.Web.DomValidators
{
    public class IntegerDomValidator : BaseDomValidator
    {
        public IntegerDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }

		protected override string ValidatorType
		{
		    get { return "Integer"; }
		}
    }
}
