
/*
 * A client-side validator whose only specialization is the "Attachment" type written into its
 * markup.
 */
namespace ElviRa.Web.DomValidators
{
    public class AttachmentDomValidator : BaseDomValidator
    {
        public AttachmentDomValidator(IScriptSite scriptsite)
            : base(scriptsite)
        { }

		protected override string ValidatorType
		{
		    get { return "Attachment"; }
		}
    }
}
