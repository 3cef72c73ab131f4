
/*
 * A client-side validator that adds nothing beyond the "Content" type string.
 */
namespace ElviRa.Web.DomValidators
{
    public class ContentDomValidator : BaseDomValidator
    {
        public ContentDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }

				protected override string ValidatorType
				{
					get { return "Content"; }
				}
	}
}
